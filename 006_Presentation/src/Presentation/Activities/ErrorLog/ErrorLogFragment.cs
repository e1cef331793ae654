/*
 * Loads the logged exceptions through ExceptionModel and lists them in a RecyclerView. Tapping an
 * entry opens a dialog titled with its user message, or with its type when that message is empty,
 * and showing the full exception text. If loading fails, the hosting activity is closed.
 */
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Presentation.Activities.Base;
using Presentation.Adapters;
using Presentation.Models;
using static Presentation.Utils.Utils;

namespace Presentation.Activities.ErrorLog
{
    /// <summary>
    /// The latest errors the app handled, by date; an entry shows the message the user saw and the error itself.
    /// </summary>
    public class ErrorLogFragment : PosFragment
    {
        private ExceptionModel exceptionModel;
        private ErrorLogAdapter adapter;

        public static ErrorLogFragment NewInstance()
        {
            return new ErrorLogFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A new model is created each time the view is created, bound to the current activity.
            exceptionModel = new ExceptionModel(Activity);

            View view = ViewUtils.Inflate(inflater, Resource.Layout.ErrorLogScreen, null, true);

            adapter = new ErrorLogAdapter(exception =>
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
                // Example: an entry with an empty UserMessage is titled with its Type instead.
                builder.SetTitle(string.IsNullOrEmpty(exception.UserMessage) ? exception.Type : exception.UserMessage);
                builder.SetMessage(exception.AsString);
                // The OK handler is empty; the button only closes the dialog.
                builder.SetPositiveButton(Resource.String.OK, (sender, args) => { });
                builder.Show();
            });

            RecyclerView list = view.FindViewById<RecyclerView>(Resource.Id.ErrorLogList);
            list.HasFixedSize = true;
            list.SetLayoutManager(new LinearLayoutManager(Activity));
            list.AddItemDecoration(new DefaultItemDecoration(Resources.GetDimensionPixelSize(Resource.Dimension.dimen_xxsmall)));
            list.SetAdapter(adapter);

            // The first callback fills the adapter with the loaded list. The second, run on
            // failure, finishes the whole activity, not just this fragment.
            exceptionModel.GetExcetions(exceptions => adapter.SetItems(exceptions), () => Activity.Finish());

            return view;
        }
    }
}
