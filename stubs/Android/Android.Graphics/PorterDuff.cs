// Stand-in for Mono.Android's Android.Graphics.PorterDuff.
namespace Android.Graphics
{
    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            SrcAtop = 9
        }
    }
}
