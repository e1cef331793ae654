namespace Infrastructure.Data.WS.Utils
{
    public static class Utils
    {
        /// <summary>
        /// Points the service client at the back office: the device's id, the service's URL and its timeout.
        /// </summary>
        public static void InitWebService(string deviceId, string url, int timeout)
        {
            DordaViaServicePCL.ServiceSettings.InitWebService(deviceId, url, timeout);
        }

        /// <summary>
        /// A flag the service sends as text: "true"/"false" or "1"/"0".
        /// </summary>
        public static bool ToBool(string value)
        {
            bool result;
            if (bool.TryParse(value, out result))
            {
                return result;
            }
            return value == "1";
        }
    }
}
