namespace MelriVik.Mobile.POS.Core.Domain.Hospitality
{
    public static class KitchenStatus
    {
        public const string NOT_ROUTED = "0";       //Not routed
        public const string NOT_SENT = "1";         //Not sent
        public const string SENT = "2";
        public const string PARTIALLY_SENT = "3";   
        public const string VOIDED = "4";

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
