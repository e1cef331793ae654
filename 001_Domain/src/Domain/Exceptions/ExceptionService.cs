using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.Exceptions
{
    /// <summary>
    /// Writes handled exceptions to the error log repository and reads the latest entries back
    /// through a TaskPool.
    /// </summary>
    public class ExceptionService : IExceptionService
    {
        /// <summary>
        /// Every read and write goes through this repository; the service keeps no state of its
        /// own.
        /// </summary>
        private IExceptionRepository iExceptionRepository;

        public ExceptionService(IExceptionRepository iExceptionRepository)
        {
            this.iExceptionRepository = iExceptionRepository;
        }

        /// <summary>
        /// Writes the exception to the error log, with the message the user was shown.
        /// </summary>
        public void Log(Exception exception, string userMessage = null)
        {
            // Time is taken with DateTime.Now, so local time. Type is the full type name, and
            // ToString gives the text with stack trace and inner exceptions. A null exception
            // throws at GetType.
            iExceptionRepository.Save(new ExceptionForDisplay
            {
                Date = DateTime.Now,
                Type = exception.GetType().FullName,
                UserMessage = userMessage,
                Message = exception.Message,
                AsString = exception.ToString()
            });
        }

        /// <summary>
        /// Passes count on unchanged, so how many entries come back and in what order is up to the
        /// repository.
        /// </summary>
        public void GetNLatestExceptionsAsync(int count, TaskPool taskPool, Action<List<ExceptionForDisplay>> onSuccess, Action<Exception> onError)
        {
            // The repository read runs through taskPool.RunInSeparateThread, which receives both
            // callbacks.
            taskPool.RunInSeparateThread(() => iExceptionRepository.GetNLatestExceptions(count), onSuccess, onError);
        }
    }
}
