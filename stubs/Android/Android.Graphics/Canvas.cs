// Stand-in for Mono.Android's Android.Graphics.Canvas: nothing is drawn.
namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        public void DrawOval(RectF oval, Paint paint)
        {
        }
    }
}
