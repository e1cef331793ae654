// Stand-in for the DordaVia back-office service client library: where the client keeps the service address it was given.
// The back office answers in-process, so the address is only recorded.
namespace DordaViaServicePCL
{
    public static class ServiceSettings
    {
        public static string DeviceId { get; private set; }
        public static string Url { get; private set; }
        public static int Timeout { get; private set; }

        public static void InitWebService(string deviceId, string url, int timeout)
        {
            DeviceId = deviceId;
            Url = url;
            Timeout = timeout;
        }
    }
}
