// Stand-in for Mono.Android's Android.Graphics.PorterDuffColorFilter.
namespace Android.Graphics
{
    public class PorterDuffColorFilter : ColorFilter
    {
        /// <summary>
        /// Ignores colour and mode; Android's filter tints with them.
        /// </summary>
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }
}
