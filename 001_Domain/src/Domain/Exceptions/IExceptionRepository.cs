using System.Collections.Generic;

namespace MelriVik.Mobile.POS.Core.Domain.Exceptions
{
    /// <summary>
    /// The error log.
    /// </summary>
    public interface IExceptionRepository
    {
        void Save(ExceptionForDisplay exception);

        /// <summary>
        /// The <paramref name="count"/> latest entries, latest first.
        /// </summary>
        List<ExceptionForDisplay> GetNLatestExceptions(int count);
    }
}
