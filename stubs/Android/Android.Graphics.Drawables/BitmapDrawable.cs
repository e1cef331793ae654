// Stand-in for Mono.Android's Android.Graphics.Drawables.BitmapDrawable.
namespace Android.Graphics.Drawables
{
    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override int Opacity => -3;

        /// <summary>
        /// Draws nothing, unlike Android, which paints the bitmap on the canvas.
        /// </summary>
        public override void Draw(Canvas canvas)
        {
        }

        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }
    }
}
