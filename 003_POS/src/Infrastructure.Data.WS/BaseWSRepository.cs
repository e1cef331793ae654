using System;
using DordaVia.Contracts.Data;
using DordaViaServicePCL;
using MelriVik.Mobile.POS.Core.Domain.DTO;
using MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.WebService;

namespace Infrastructure.Data.WS
{
    public abstract class BaseWSRepository
    {
        /// <summary>
        /// The exception to show for a failed service call: a network error as NetworkCommunicationException, any other
        /// error as UIException, both with the message code of the call.
        /// </summary>
        protected Exception ProcessException(Exception exception, UIErrorMsgCode errorMsgCode)
        {
            var dordaViaException = exception as DordaViaException;
            if (dordaViaException != null && dordaViaException.StatusCode == StatusCode.NetworkError)
            {
                return new NetworkCommunicationException(errorMsgCode, exception);
            }
            return new UIException(errorMsgCode, exception);
        }
    }
}
