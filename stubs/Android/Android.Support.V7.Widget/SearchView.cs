// Stand-in for Xamarin.Android.Support.v7.AppCompat's Android.Support.V7.Widget.SearchView: holds the typed query;
// submitting it calls the query-text listener.
using Android.Content;
using Android.Util;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public class SearchView : LinearLayout
    {
        private string query = "";
        private IOnQueryTextListener queryTextListener;

        public SearchView(Context context) : base(context)
        {
        }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public interface IOnQueryTextListener
        {
            bool OnQueryTextChange(string newText);

            bool OnQueryTextSubmit(string query);
        }

        public string Query => query;

        public void SetIconifiedByDefault(bool iconified)
        {
        }

        public void SetOnQueryTextListener(IOnQueryTextListener listener)
        {
            queryTextListener = listener;
        }

        internal void Type(string text)
        {
            query = text ?? "";
            queryTextListener?.OnQueryTextChange(query);
        }

        internal void Submit()
        {
            // Unlike Android, a blank query is submitted too, and a false answer from the listener
            // starts no search.
            queryTextListener?.OnQueryTextSubmit(query);
        }
    }
}
