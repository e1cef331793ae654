// Stand-in for Mono.Android's Android.Views.KeyEvent: passed (as null) with editor actions.
namespace Android.Views
{
    public class KeyEvent : Java.Lang.Object
    {
        internal KeyEvent()
        {
        }
    }
}
