// Stand-in for Mono.Android's Android.Graphics.Drawables.Drawable: the base the app's CircleDrawable derives from.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public abstract int Opacity { get; }

        public abstract void Draw(Canvas canvas);

        public abstract void SetAlpha(int alpha);

        public abstract void SetColorFilter(ColorFilter colorFilter);

        public void SetCallback(object callback)
        {
        }

        /// <summary>
        /// Does nothing here; on Android it asks the registered callback to redraw.
        /// </summary>
        public void InvalidateSelf()
        {
        }

        protected virtual void OnBoundsChange(Rect bounds)
        {
        }
    }
}
