// Stand-in for Mono.Android's Android.Graphics.BitmapShader.
namespace Android.Graphics
{
    public class BitmapShader : Shader
    {
        /// <summary>
        /// Ignores its arguments; Android's shader draws the bitmap.
        /// </summary>
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY)
        {
        }
    }
}
