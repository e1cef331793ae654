namespace MelriVik.Mobile.POS.Core.Domain.DTO.Domain
{
    /// <summary>
    /// A warning the back office returned with an otherwise successful answer.
    /// </summary>
    public class WarningMessage
    {
        private string message;

        public WarningMessage(string message)
        {
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }
    }
}
