/*
 * Drives the app from launch on a fresh HOME folder through first start, replication, the licence
 * check and login, reading state from the device host's activities and screen text. Each test gets
 * its own device from AppStart.Launch. FirstStart and LogIn wrap the host's scripted steps and
 * return the screen text they end on. Tests that change back-office data or the trial key do so
 * before FirstStart, the point where the app reads them.
 */
using System;
using System.Linq;
using AndroidHost;
using DordaViaServicePCL;
using DordaViaServicePCL.BackOffice;
using MelriVik.Mobile.POS.Core.Domain.Terminals.SpecialCase;
using MelriVik.Mobile.POS.Core.Domain.Users.SpecialCase;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Items;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.SystemSettings;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.Users;
using Plugin.Settings;
using Presentation.Activities.Base;
using Presentation.Activities.Login;
using Presentation.Activities.RetailHome;
using Presentation.Activities.Settings;
using Presentation.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The app's start through login (J1-J5), driven through the device host from launch on a fresh data folder.
    /// </summary>
    public class StartTests : TestHome, IDisposable
    {
        private readonly AndroidDevice device;

        public StartTests()
        {
            // Launched after TestHome has pointed HOME at this test's folder.
            device = AppStart.Launch();
        }

        /// <summary>
        /// Hides TestHome.Dispose. Because the class lists IDisposable again, xUnit's call through
        /// the interface reaches this method. The device is disposed before the base restores HOME
        /// and deletes the folder.
        /// </summary>
        public new void Dispose()
        {
            device.Dispose();
            base.Dispose();
        }

        private string FirstStart(string terminalId = "P0001")
        {
            return AppStart.FirstStart(device, terminalId);
        }

        private string LogIn(string staffId, string password)
        {
            return AppStart.LogIn(device, staffId, password);
        }

        [Fact]
        public void SplashOpensTheLoginScreen()
        {
            FirstStart();

            Assert.IsType<LoginActivity>(device.TopActivity);
            Assert.Contains("LoginButton: Log in", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void FirstStartOpensSettingsWhoseValuesAreSavedAndUsed()
        {
            // Before any start the app sits on the settings screen, so FirstStart saves the values
            // typed here.
            Assert.IsType<SettingsActivity>(device.TopActivity);
            device.Type("SettingsScreenUrl", "http://back-office.example/pos.svc");
            device.Type("SettingsScreenTimeout", "45");
            FirstStart("P0002");

            Assert.Equal(("http://back-office.example/pos.svc", 45), (ServiceSettings.Url, ServiceSettings.Timeout));
            Assert.Equal("P0002", AppData.Terminal.Id);
            // Reopening settings from the login menu shows the saved terminal id and timeout.
            device.Menu("login_settings");
            Assert.Contains("SettingsScreenTerminalId: P0002", device.Screen());
            Assert.Contains("SettingsScreenTimeout: 45", device.Screen());
        }

        [Fact]
        public void TerminalOfAStoreMissingFromTheDatabaseHasTheUnknownStore()
        {
            // The store is marked deleted before first start, so the replicated terminal's store
            // comes back as UnknownStore.
            BackOfficeStore.Change(d => d.Stores.Single(s => s.Id == "S0001").Del = true);
            FirstStart();

            Assert.IsType<UnknownStore>(AppData.Terminal.Store);
        }

        [Fact]
        public void LoginScreenReplicatesTheBackOfficeWithProgress()
        {
            var screen = FirstStart();

            Assert.Contains("progress: Preparing login…", screen);
            Assert.Contains("progress: Checking licence…", screen);
            // Every item not deleted in the back office must be in the local database after the
            // login screen's replication.
            Assert.Equal(BackOfficeStore.Read(d => d.Items.Count(i => !i.Del)), new ItemRepository().GetRetailItems(false).Count);
            Assert.IsNotType<UnknownUser>(new UserRepository().GetUser("101"));
        }

        [Fact]
        public void RefusedRegistrationLeavesTheTrialWithItsDaysLeft()
        {
            var screen = FirstStart();

            Assert.Null(CrossSettings.Current.GetValueOrDefault<string>("LicenceKey", null));
            Assert.Contains($"license: Trial version: {License.TrialPeriodDaysLeft()} days left", screen);
            // The trailing newline checks that the button line ends there, with no {disabled}
            // suffix.
            Assert.Contains("LoginButton: Log in\n", screen);
        }

        [Fact]
        public void ExpiredTrialBlocksLogin()
        {
            DB.CreateTables("S0001");
            // The trial key is written before first start with a start 31 days back, so the login
            // screen finds the trial expired.
            new SystemSettingsRepository().Save(SystemSettingsRepository.TrialLicenseKey, DateTime.Now.AddDays(-31).Ticks.ToString());

            var screen = FirstStart();

            Assert.Contains("license: The trial period has expired.", screen);
            Assert.Contains("LoginButton: Log in {disabled}", screen);
            device.Type("Username", "101");
            device.Type("Password", "1234");
            // Even after Done on the password field, the login screen stays on top.
            device.Done("Password");
            Assert.IsType<LoginActivity>(device.TopActivity);
        }

        [Fact]
        public void StaffLogsInWithTheRightPasswordAndIsLoggedOffAfterTheTerminalsMinutes()
        {
            // ALogOff is set to 1 before first start, so the terminal replicated to the app
            // carries it.
            BackOfficeStore.Change(d => d.Terminals.Single(t => t.Id == "P0001").ALogOff = 1);
            FirstStart();

            Assert.Contains("dialog: Wrong staff id or password.", LogIn("101", "9999"));
            device.Button("OK");
            Assert.IsType<LoginActivity>(device.TopActivity);

            LogIn("101", "1234");
            Assert.IsType<RetailHomeActivity>(device.TopActivity);
            device.Tap("RetailHomeScreenLogoff");
            Assert.IsType<LoginActivity>(device.TopActivity);

            LogIn("102", "5678");
            Assert.IsType<RetailHomeActivity>(device.TopActivity);
            // 62 seconds passes the one-minute logoff with a margin. The app returns to login and
            // clears the terminal's user.
            device.Wait(TimeSpan.FromSeconds(62));
            Assert.IsType<LoginActivity>(device.TopActivity);
            Assert.Null(AppData.Terminal.User);
        }
    }
}
