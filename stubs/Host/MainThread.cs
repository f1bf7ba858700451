// Part of the stand-in for a Xamarin.Forms platform head: the app's one main thread. Posted work
// is queued and run in order; async void operations are counted, so the host can wait until the
// app is idle.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Errezetak.Host
{
    class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Thread _thread = Thread.CurrentThread;
        private int _operations;

        public bool IsInvokeRequired => Thread.CurrentThread != _thread;

        /// <summary>Runs after each piece of work, on the main thread.</summary>
        public Action AfterWork { get; set; }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        /// <summary>
        /// Runs queued work until nothing is queued and no async void operation is pending; with
        /// settle, also until nothing more arrives for that long (work the app did not await).
        /// </summary>
        public void RunUntilIdle(TimeSpan settle = default)
        {
            while (true)
            {
                var wait = Volatile.Read(ref _operations) > 0 ? TimeSpan.FromSeconds(60) : settle;
                if (_queue.TryTake(out var work, wait))
                {
                    work.Item1(work.Item2);
                    AfterWork?.Invoke();
                }
                else if (Volatile.Read(ref _operations) == 0)
                    return;
                else
                    throw new TimeoutException("the app did not become idle");
            }
        }
    }
}
