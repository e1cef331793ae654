// Stand-in for Mono.Android's Android.Views.ViewGroup: a view holding child views.
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount => children.Count;

        internal IReadOnlyList<View> Children => children;

        public View GetChildAt(int index)
        {
            // A negative index throws ArgumentOutOfRangeException here, while Android returns
            // null.
            return index < children.Count ? children[index] : null;
        }

        public virtual void AddView(View child)
        {
            // This moves a child that already has a parent, while Android throws
            // IllegalStateException for it.
            child.ParentView?.RemoveView(child);
            children.Add(child);
            child.ParentView = this;
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.ParentView = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            children.ForEach(child => child.ParentView = null);
            children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var child in children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Margins are ignored here.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }
    }
}
