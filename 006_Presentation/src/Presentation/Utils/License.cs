using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.SystemSettings;

namespace Presentation.Utils
{
    /// <summary>
    /// The trial licence the app runs on while the device has no licence of its own.
    /// </summary>
    public static class License
    {
        /// <summary>
        /// Each call creates a new repository; nothing is cached here, so every check reads the
        /// stored settings again.
        /// </summary>
        public static bool IsValidTrialLicense()
        {
            return new SystemSettingsRepository().IsValidTrialLicense();
        }

        public static int TrialPeriodDaysLeft()
        {
            return new SystemSettingsRepository().TrialLicenseDaysLeft();
        }
    }
}
