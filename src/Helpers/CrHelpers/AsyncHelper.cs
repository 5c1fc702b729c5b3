/*
 * Blocks the calling thread until an async delegate finishes and returns its result, starting the
 * delegate on the default thread-pool scheduler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DaltaFen.Helpers.CrHelpers
{
    public static class AsyncHelper
    {
        private static readonly TaskFactory _myTaskFactory = new TaskFactory(CancellationToken.None,
            TaskCreationOptions.None,
            TaskContinuationOptions.None,
            TaskScheduler.Default);

        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            // Unwrap turns the nested task into the inner one, and GetResult rethrows its
            // exception directly rather than wrapped in an AggregateException.
            return _myTaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }

        public static void RunSync(Func<Task> func)
        {
            _myTaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }
    }
}
