using System;

namespace MelriVik.Mobile.POS.Core.Domain.DTO
{
    /// <summary>
    /// An error to be shown to the user, with the code that picks its message.
    /// </summary>
    public class UIException : Exception
    {
        public UIErrorMsgCode ErrorMsgCode { get; private set; }

        public UIException(UIErrorMsgCode errorMsgCode, Exception innerException = null)
            : base(string.Format("UIException, UI error message code {0}", errorMsgCode), innerException)
        {
            ErrorMsgCode = errorMsgCode;
        }
    }
}
