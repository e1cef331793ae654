/*
 * Keeps kitchen status codes in two forms, string codes and integer codes. From a string code it
 * decides whether a send-to-kitchen prompt is due.
 */
namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public static class KitchenStatus
    {
        /// <summary>
        /// The string codes are compared by value, both in ShouldPromptSendToKitchen and in
        /// HospStandardText.
        /// </summary>
        public const string NOT_ROUTED = "0";       //Not routed
        public const string NOT_SENT = "1";         //Not sent
        public const string SENT = "2";
        public const string PARTIALLY_SENT = "3";   
        public const string VOIDED = "4";

        public const int NotSent = 0;
        public const int NASError = 1;
        public const int KDSError = 2;
        public const int Sent = 3;
        public const int Started = 4;
        public const int Finished = 5;
        public const int Served = 6;
        public const int Posted = 7;
        public const int Voided = 8;
        public const int Unknown = 99;

        /// <summary>
        /// Only NOT_SENT ("1") and PARTIALLY_SENT ("3") return true. Null, "", "2" or any other
        /// string return false.
        /// </summary>
        public static bool ShouldPromptSendToKitchen(string kitchenStatus)
        {
            switch(kitchenStatus)
            {
                case NOT_SENT:
                case PARTIALLY_SENT:
                    return true;
                default:
                    return false;
            }
        }
    }
}
