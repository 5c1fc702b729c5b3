// Stand-in for the ModernHttpClient package (not served here): the platform's native HTTP handler
// becomes the framework's own handler. It counts the requests in flight so a host can tell when the
// app is idle.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
        static int requestsInFlight;

        public static int RequestsInFlight => Volatile.Read(ref requestsInFlight);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Interlocked.Increment(ref requestsInFlight);
            try
            {
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                Interlocked.Decrement(ref requestsInFlight);
            }
        }
    }
}
