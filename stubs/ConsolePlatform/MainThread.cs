// Stand-in for the phone platform's main (UI) thread: a queue of work that the console host runs,
// with a SynchronizationContext so await continuations and BeginInvokeOnMainThread come back to it.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace ConsolePlatform
{
    public sealed class MainThread : SynchronizationContext
    {
        readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        readonly AutoResetEvent workArrived = new AutoResetEvent(false);
        int threadId;
        int operations;

        /// <summary>Makes the calling thread the main thread.</summary>
        public void Attach()
        {
            threadId = Environment.CurrentManagedThreadId;
            SetSynchronizationContext(this);
        }

        public bool IsCurrent => Environment.CurrentManagedThreadId == threadId;

        /// <summary>Async void methods started on this thread and not finished yet.</summary>
        public int PendingOperations => Volatile.Read(ref operations);

        public Action<Exception> OnError { get; set; }

        public void Enqueue(Action action)
        {
            queue.Enqueue(action);
            workArrived.Set();
        }

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs what is queued now; false when nothing was.</summary>
        public bool RunPending()
        {
            var ran = false;
            while (queue.TryDequeue(out var action))
            {
                ran = true;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    OnError?.Invoke(e);
                }
            }
            return ran;
        }

        public void WaitForWork(int milliseconds) => workArrived.WaitOne(milliseconds);
    }
}
