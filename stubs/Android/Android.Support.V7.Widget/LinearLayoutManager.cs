// Stand-in for Xamarin.Android.Support.v7.RecyclerView's Android.Support.V7.Widget.LinearLayoutManager.
using Android.Content;

namespace Android.Support.V7.Widget
{
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        /// <summary>
        /// Does no layout, unlike Android's.
        /// </summary>
        public LinearLayoutManager(Context context)
        {
        }
    }
}
