using Android.Content;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Utils;
using Presentation.Models;
using static Presentation.Utils.Utils;

namespace Presentation.Utils
{
    /// <summary>
    /// What the app's screens share while it runs: the terminal and its logged-in staff member, the open
    /// transaction, the task pools and the image cache.
    /// </summary>
    public static class AppData
    {
        public static RetailTransaction Transaction { get; set; }

        public static Terminal Terminal { get; set; }

        public static bool InitialReplicationDone { get; set; }

        /// <summary>
        /// Data one screen hands to the next one it starts.
        /// </summary>
        public static object ActivityData { get; set; }

        public static TaskPool TaskPool { get; } = new TaskPool();

        public static TaskPool ImageTaskPool { get; } = new TaskPool();

        public static ImageCache ImageCache { get; } = new ImageCache();

        /// <summary>
        /// The terminal of the settings' TerminalId, loaded from the database when not loaded yet.
        /// </summary>
        public static Terminal TerminalGetCurrent(Context context)
        {
            // Loaded once and then kept, so a later change of the TerminalId setting has no effect
            // until Terminal is set back to null. If GetTerminal returns null, Terminal stays null
            // and the next call queries again.
            if (Terminal == null)
            {
                Terminal = new TerminalModel(context).GetTerminal(PreferenceUtils.GetString(context, PreferenceUtils.TerminalId));
            }
            return Terminal;
        }
    }
}
