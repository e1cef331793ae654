/*
 * The contract for writing exceptions to the error log and reading the latest entries back through
 * a TaskPool.
 */
using System;
using System.Collections.Generic;
using MelriVik.Mobile.POS.Core.Domain.Utils;

namespace MelriVik.Mobile.POS.Core.Domain.Exceptions
{
    public interface IExceptionService
    {
        void Log(Exception exception, string userMessage = null);
        void GetNLatestExceptionsAsync(int count, TaskPool taskPool, Action<List<ExceptionForDisplay>> onSuccess, Action<Exception> onError);
    }
}
