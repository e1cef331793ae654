/*
 * Exception for web-service calls that fail for network reasons, carrying a UIErrorMsgCode the UI
 * can show; CustomerRepository throws it with NotConnectedToTheNetwork.
 */
using MelriVik.Mobile.POS.Core.Domain.DTO;
using System;

namespace MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.WebService
{
    public class NetworkCommunicationException : Exception
    {
        public UIErrorMsgCode ErrorMsgCode { get; set; }

        public NetworkCommunicationException()
        {

        }

        /// <summary>
        /// The message embeds the enum name, e.g. NotConnectedToTheNetwork gives
        /// "NetworkCommunicationException, UI error message code NotConnectedToTheNetwork".
        /// </summary>
        public NetworkCommunicationException(UIErrorMsgCode errorMsgCode, Exception innerException = null) : base(string.Format("NetworkCommunicationException, UI error message code {0}", errorMsgCode.ToString()), innerException)
        {
            ErrorMsgCode = errorMsgCode;
        }
    }
}
