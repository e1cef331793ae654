using Infrastructure.Data.WS.Contacts;
using MelriVik.Mobile.POS.Core.Domain.Utils;

using Plugin.Settings;

using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Utils
{
    public class Licence
    {
        /// <summary>
        /// Valid, WrongDatabase and InValid are aliases with the same values as the three members
        /// above them. Either name compares equal, and a switch cannot list both names of a pair as
        /// separate cases.
        /// </summary>
        public enum LicenceStatus
        {
            Unknown,
            NoLicence,
            LicenceOnDevice,
            LicenceOnAnotherDevice,
            LicenceBroken,
            Valid = LicenceOnDevice,
            WrongDatabase = LicenceOnAnotherDevice,
            InValid = LicenceBroken
        }
        private const string LicenseSettingsKey = "LicenceKey";

        /// <summary>
        /// Registers a Device ID
        /// - Makes a web service call and stores the returned licence key
        /// </summary>
        /// <param name="terminalId">The terminalId</param>
        /// <param name="uniqueDeviceId">The unique Device ID</param>
        public static void RegisterDevice(string terminalId, string uniqueDeviceId)
        {
            // The key returned by the registration is stored in settings, not given back to the
            // caller. Call IsValidLicense afterwards to learn the outcome.
            RegistrationEx(terminalId, "POS", uniqueDeviceId);
        }

        public static LicenceStatus IsValidLicense(string uniqueDeviceId)
        {
            // Null when no key was ever stored or when the last registration removed it.
            string code = CrossSettings.Current.GetValueOrDefault<string>(LicenseSettingsKey, null);

            if (string.IsNullOrEmpty(code))
            {
                return LicenceStatus.NoLicence;
            }

            // Any exception from the hash check, such as a stored key it cannot parse, is reported
            // as LicenceBroken instead of being thrown.
            try
            {
                if (Encryption.VerifyHash(uniqueDeviceId, code))
                {
                    return LicenceStatus.LicenceOnDevice;
                }
                else
                {
                    return LicenceStatus.LicenceOnAnotherDevice;
                }
            }
            catch (Exception)
            {
                return LicenceStatus.LicenceBroken;
            }
        }

        /// <summary>
        /// Registers a licence key on a particular device
        /// </summary>
        /// <param name="terminalId">The terminalId</param>
        /// <param name="appID">POS because this is a Point of Sale App</param>
        /// <param name="uniqueDeviceId">The unique Device ID of the device performing the registration</param>
        /// <returns>The licence key</returns>
        private static string RegistrationEx(string terminalId, string appID, string uniqueDeviceId)
        {
            ContactRepository contactRepository = new ContactRepository();
            string code = contactRepository.RegistrationEx(terminalId, appID, uniqueDeviceId);

            // A blank or whitespace result removes any earlier key, so IsValidLicense then returns
            // NoLicence instead of checking the old key.
            if (!string.IsNullOrWhiteSpace(code))
            {
                CrossSettings.Current.AddOrUpdateValue(LicenseSettingsKey, code);
            }
            else
            {
                CrossSettings.Current.Remove(LicenseSettingsKey);
            }

            return code;
        }
    }
}
