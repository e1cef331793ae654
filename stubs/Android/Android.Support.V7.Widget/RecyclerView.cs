// Stand-in for Xamarin.Android.Support.v7.RecyclerView's Android.Support.V7.Widget.RecyclerView: holds its adapter;
// the device host creates a view holder for every item and binds it (its children are the items' views).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;

        private Adapter adapter;

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool HasFixedSize { get; set; }

        /// <summary>The view holders of the items, by position, as the device host last bound them.</summary>
        internal List<ViewHolder> Holders { get; } = new List<ViewHolder>();

        internal bool NeedsLayout { get; set; }

        internal Adapter CurrentAdapter => adapter;

        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.RecyclerViews.Remove(this);
            this.adapter = adapter;
            adapter?.RecyclerViews.Add(this);
            NeedsLayout = true;
            Device.Host.RequestLayout();
        }

        /// <summary>
        /// Ignores the manager, whereas Android's RecyclerView stores it and lays nothing out
        /// without one.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout)
        {
        }

        /// <summary>
        /// Ignores the decoration; Android keeps it and applies its offsets to every item.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor)
        {
        }

        public int GetChildAdapterPosition(View child)
        {
            return Holders.FindIndex(holder => holder.ItemView == child);
        }

        public abstract class Adapter : Java.Lang.Object
        {
            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            internal List<RecyclerView> RecyclerViews { get; } = new List<RecyclerView>();

            public virtual int GetItemViewType(int position)
            {
                return 0;
            }

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public void NotifyDataSetChanged()
            {
                RecyclerViews.ForEach(view => view.NeedsLayout = true);
                Device.Host.RequestLayout();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }

            public int AdapterPosition { get; internal set; } = NoPosition;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
            }
        }

        public class State : Java.Lang.Object
        {
            internal State()
            {
            }
        }
    }
}
