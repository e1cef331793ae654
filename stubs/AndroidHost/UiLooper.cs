// Stand-in for the Android device's UI thread (main looper): a message loop with its SynchronizationContext, so that
// RunOnUiThread, posted work and awaited continuations of the app run here one at a time, and the host can tell when
// the app has gone idle.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace AndroidHost
{
    internal sealed class UiLooper : SynchronizationContext, IDisposable
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;
        private readonly Action<Exception> crashed;
        private readonly int baselineBusyThreads;
        private long posted;
        private long done;
        private int operations;

        internal UiLooper(Action<Exception> crashed)
        {
            this.crashed = crashed;
            baselineBusyThreads = BaselineBusyThreads();
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        internal bool IsUiThread => Thread.CurrentThread == thread;

        /// <summary>Async void methods of the app that started on the UI thread and have not finished.</summary>
        internal int Operations => Volatile.Read(ref operations);

        public override void Post(SendOrPostCallback d, object state)
        {
            Enqueue(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread)
            {
                d(state);
            }
            else
            {
                Run(() => d(state));
            }
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>Queues work for the UI thread; once the device is shut down, work (say from an app timer) is dropped.</summary>
        internal void Enqueue(Action action)
        {
            lock (queue)
            {
                if (!queue.IsAddingCompleted)
                {
                    Interlocked.Increment(ref posted);
                    queue.Add(action);
                }
            }
        }

        /// <summary>Runs on the UI thread and waits; exceptions come back to the caller.</summary>
        internal T Run<T>(Func<T> function)
        {
            if (IsUiThread)
            {
                return function();
            }
            if (queue.IsAddingCompleted)
            {
                throw new ObjectDisposedException("The device is shut down");
            }
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Enqueue(() =>
            {
                try
                {
                    result.SetResult(function());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            });
            return result.Task.GetAwaiter().GetResult();
        }

        internal void Run(Action action)
        {
            Run(() =>
            {
                action();
                return true;
            });
        }

        /// <summary>
        /// Waits until the UI thread has nothing queued or running, no thread-pool thread runs or waits for work beyond
        /// those busy when the device started, and no async void method of the app is still under way (unless the app
        /// waits for the user); the state must hold over several checks in a row.
        /// </summary>
        internal void WaitIdle(Func<bool> waitingForUser, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            var quietChecks = 0;
            var lastPosted = -1L;
            while (quietChecks < 4)
            {
                if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException($"The app did not become idle within {timeout.TotalSeconds} s");
                }
                Thread.Sleep(10);
                var count = Interlocked.Read(ref posted);
                var quiet = count == Interlocked.Read(ref done)
                    && count == lastPosted
                    && BusyThreads() <= baselineBusyThreads
                    && (Operations == 0 || waitingForUser());
                quietChecks = quiet ? quietChecks + 1 : 0;
                lastPosted = count;
            }
        }

        public void Dispose()
        {
            lock (queue)
            {
                queue.CompleteAdding();
            }
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    crashed(e);
                }
                finally
                {
                    Interlocked.Increment(ref done);
                }
            }
        }

        private static int BusyThreads()
        {
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            return max - available + (int)ThreadPool.PendingWorkItemCount;
        }

        private static int BaselineBusyThreads()
        {
            var least = int.MaxValue;
            for (var i = 0; i < 5; i++)
            {
                least = Math.Min(least, BusyThreads());
                Thread.Sleep(2);
            }
            return least;
        }
    }
}
