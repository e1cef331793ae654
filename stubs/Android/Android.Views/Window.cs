// Stand-in for Mono.Android's Android.Views.Window: an activity's window flags.
namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window()
        {
        }

        internal WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }
    }
}
