// Stand-in for Mono.Android's Android.Views.View: a plain object holding the view's state (id, visibility, enabled,
// tag, click listener); nothing is drawn.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        private IOnClickListener clickListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public event EventHandler Click;

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public Context Context { get; }

        public int Id { get; set; } = -1;

        public ViewStates Visibility { get; set; } = ViewStates.Visible;

        public virtual bool Enabled { get; set; } = true;

        public object Tag { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        /// <summary>
        /// Always 0 here because no layout happens, while Android reports the laid-out width.
        /// </summary>
        public int Width => 0;

        public int Height => 0;

        public float Alpha { get; set; } = 1f;

        public float TranslationX { get; set; }

        public float ScaleX { get; set; } = 1f;

        public float ScaleY { get; set; } = 1f;

        public float Elevation { get; set; }

        internal ViewGroup ParentView { get; set; }

        internal int BackgroundResource { get; private set; }

        /// <summary>The XML layout_gravity (a DrawerLayout child with start/left/end/right is a drawer).</summary>
        internal string LayoutGravity { get; set; }

        internal bool Clickable => clickListener != null || Click != null;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
        }

        public void SetBackgroundResource(int resid)
        {
            BackgroundResource = resid;
        }

        public bool RequestFocus()
        {
            return true;
        }

        public void ClearFocus()
        {
        }

        public void Invalidate()
        {
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Cast<T>(FindViewById(id), id);
        }

        internal static T Cast<T>(View view, int id) where T : View
        {
            if (view == null || view is T)
            {
                return (T)view;
            }
            throw new InvalidCastException($"View {Device.Table.Name("Id", id) ?? id.ToString()} is a {view.GetType().FullName}, not a {typeof(T).FullName}");
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        internal virtual void PerformClick()
        {
            // Both the listener and the Click handlers run here; in Xamarin, Click is itself set
            // through SetOnClickListener, so whichever is set later replaces the other.
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
