namespace MelriVik.Mobile.POS.Core.Domain.Payments.MobilePayment
{
    /// <summary>
    /// A card payment's <see cref="AuthorizationStatus"/> under the name the mobile payment code gives it;
    /// it converts to and from <see cref="AuthorizationStatus"/>.
    /// </summary>
    public struct CardAuthorizationStatus
    {
        private readonly AuthorizationStatus status;

        private CardAuthorizationStatus(AuthorizationStatus status)
        {
            this.status = status;
        }

        public static explicit operator CardAuthorizationStatus(AuthorizationStatus status)
        {
            return new CardAuthorizationStatus(status);
        }

        public static implicit operator AuthorizationStatus(CardAuthorizationStatus cardAuthorizationStatus)
        {
            return cardAuthorizationStatus.status;
        }
    }
}
