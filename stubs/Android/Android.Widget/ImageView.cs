// Stand-in for Mono.Android's Android.Widget.ImageView: holds the image resource or drawable set on it; nothing is drawn.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Drawable Drawable { get; private set; }

        internal int ImageResource { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
            // Drawable stays null in this stub, unlike Android, which loads the resource's
            // drawable and returns it from Drawable.
            Drawable = null;
        }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
        }

        public void SetColorFilter(ColorFilter cf)
        {
        }

        public void DestroyDrawingCache()
        {
        }

        public void InvalidateDrawable(Drawable drawable)
        {
        }
    }
}
