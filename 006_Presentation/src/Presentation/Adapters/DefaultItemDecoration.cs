/*
 * Adds a fixed top gap, in pixels, to every RecyclerView row except the one at adapter position 0,
 * so spacing appears between rows but not above the list.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace Presentation.Adapters
{
    public class DefaultItemDecoration : RecyclerView.ItemDecoration
    {
        int space;

        public DefaultItemDecoration (int space)
        {
            this.space = space;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);

            if(parent.GetChildAdapterPosition(view) != 0)
            {
                outRect.Top = this.space;
            }
        }
    }
}
