/*
 * Stores system settings as strings, opening and disposing a fresh Connection on each call, and
 * builds a 30-day trial licence on top of them. SaveTrialLicenseKey records the current local time
 * in ticks once. IsValidTrialLicense and TrialLicenseDaysLeft parse that stored start back into a
 * DateTime and compare start plus 30 days with now.
 */
using System;
using MelriVik.Mobile.POS.Core.Domain.SystemSettings;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.SQLite.SystemSettings
{
    public class SystemSettingsRepository : ISystemSettingsRepository
    {
        public const string TrialLicenseKey = "TrialLicense";


        public void SaveTrialLicenseKey()
        {
            // An existing non-blank value keeps the first start time, so repeating the call never
            // extends the trial.
            if (!string.IsNullOrWhiteSpace(GetSystemSettingValueById(TrialLicenseKey))) return;
            try
            {
                Save(TrialLicenseKey, DateTime.Now.Ticks.ToString());
            }
            catch (Exception e)
            {
                throw new Exception("Could not save trial licence key.", e);
            }
        }


        public bool IsValidTrialLicense()
        {
            var ticks = GetSystemSettingValueById(TrialLicenseKey);
            if (string.IsNullOrWhiteSpace(ticks))
            {
                return false;
            }

            // The stored ticks mark the trial's start, not its end; a non-numeric value makes
            // Convert throw here.
            var licenceExpires = new DateTime(Convert.ToInt64(ticks));
            // Start plus 30 days equal to now still counts as valid.
            return licenceExpires.AddDays(30) >= DateTime.Now;
        }

        public int TrialLicenseDaysLeft()
        {
            int daysLeft = 0;
            var ticks = GetSystemSettingValueById(TrialLicenseKey);
            if (string.IsNullOrWhiteSpace(ticks))
            {
                return daysLeft;
            }

            var licenceExpires = new DateTime(Convert.ToInt64(ticks));
            if (licenceExpires.AddDays(30) >= DateTime.Now)
            {
                // TimeSpan.Days truncates: with 29.9 days remaining this gives 29, and in the
                // final 24 hours it gives 0 while the licence is still valid.
                daysLeft = (licenceExpires.AddDays(30) - DateTime.Now).Days;
            }
            return daysLeft;
        }

        public void Save(string id, string value)
        {
            try
            {
                using (var connection = new Connection())
                {
                    var provider = new SystemSettingsProvider();
                    provider.Save(connection, new SystemSetting(id) { Value = value });
                }
            }
            catch (Exception ex)
            {
                // Any connection or provider failure surfaces as a POSSQLException carrying
                // SaveSettingsError.
                throw new POSSQLException(SQLStatusCode.SaveSettingsError, ex);
            }
        }

        public string GetSystemSettingValueById(string id)
        {
            using (var connection = new Connection())
            {
                var provider = new SystemSettingsProvider();
                SystemSetting setting = provider.Get(connection, id);
                // A missing row gives an empty string, which the trial methods treat as no
                // licence.
                return setting != null ? setting.Value : "";
            }
        }
    }
}
