using System;

namespace MelriVik.Mobile.POS.Core.Domain.Exceptions
{
    /// <summary>
    /// An error the app handled, as the error log keeps it.
    /// </summary>
    public class ExceptionForDisplay
    {
        public DateTime Date { get; set; }

        /// <summary>
        /// The exception's type name.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The message the user was shown, if any.
        /// </summary>
        public string UserMessage { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// The exception as text, with its stack trace and inner exceptions.
        /// </summary>
        public string AsString { get; set; }
    }
}
