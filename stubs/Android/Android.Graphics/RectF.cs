// Stand-in for Mono.Android's Android.Graphics.RectF.
namespace Android.Graphics
{
    public class RectF : Java.Lang.Object
    {
        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }

        public void Set(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
