// Stand-in for Mono.Android's Android.Graphics.Bitmap: decoded image bytes; nothing is drawn.
namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(byte[] data)
        {
            Data = data;
        }

        public int Width => 0;

        public int Height => 0;

        internal byte[] Data { get; private set; }

        public void Recycle()
        {
            Data = null;
        }
    }
}
