using AndroidHost;
using Presentation.Activities.Base;
using Presentation.Utils;

namespace Tests
{
    /// <summary>
    /// Starts the app on the device stand-in as a new app process, enters the first-run settings and logs in.
    /// </summary>
    public static class AppStart
    {
        /// <summary>
        /// AppData is static, so values set by an earlier test in the same test process would
        /// otherwise carry into this launch.
        /// </summary>
        public static AndroidDevice Launch()
        {
            // A new app process: nothing is shared with the previous run.
            AppData.InitialReplicationDone = false;
            AppData.Terminal = null;
            AppData.Transaction = null;
            return new AndroidDevice(typeof(PosApplication).Assembly);
        }

        /// <summary>Leaves the first-start settings with the seeded terminal, back to the login screen and its replication.</summary>
        public static string FirstStart(AndroidDevice device, string terminalId = "P0001")
        {
            device.Type("SettingsScreenTerminalId", terminalId);
            device.Type("SettingsScreenUpdateFrequency", "0");
            device.Back();
            return device.Screen();
        }

        public static string LogIn(AndroidDevice device, string staffId = "101", string password = "1234")
        {
            device.Type("Username", staffId);
            device.Type("Password", password);
            // The screen is read after the tap, whether or not the login went through.
            device.Tap("LoginButton");
            return device.Screen();
        }

        /// <summary>A fresh start through the first-run settings (terminal P0001) to staff 101 logged in.</summary>
        public static AndroidDevice LaunchAndLogIn()
        {
            var device = Launch();
            // FirstStart has to come before LogIn: it leaves the settings for the login screen
            // that LogIn types into.
            FirstStart(device);
            LogIn(device);
            return device;
        }
    }
}
