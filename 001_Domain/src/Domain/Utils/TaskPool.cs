using System;
using System.Threading.Tasks;

namespace MelriVik.Mobile.POS.Core.Domain.Utils
{
    /// <summary>
    /// Runs work away from the calling (UI) thread.
    /// </summary>
    public class TaskPool
    {
        public Task<T> RunInSeparateThread<T>(Func<T> func)
        {
            return Task.Run(func);
        }

        /// <summary>
        /// Runs <paramref name="func"/> in a separate thread, then passes its result to <paramref name="onSuccess"/>,
        /// or what it threw to <paramref name="onError"/>, on the caller's synchronization context.
        /// </summary>
        public void RunInSeparateThread<T>(Func<T> func, Action<T> onSuccess, Action<Exception> onError)
        {
            RunInSeparateThread(func).ContinueWith(
                task =>
                {
                    try
                    {
                        if (task.Exception != null)
                            throw task.Exception;

                        onSuccess(task.Result);
                    }
                    catch (Exception error)
                    {
                        onError(error);
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
