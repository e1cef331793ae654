/*
 * Callback contract for objects notified with a received broadcast Intent.
 */
using Android.Content;

namespace Presentation.Utils
{
    public interface IBroadcastObserver
    {
        void BroadcastReceived(Intent intent);
    }
}
