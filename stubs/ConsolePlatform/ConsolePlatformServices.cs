// Stand-in for the phone platform's services to Xamarin.Forms: the main thread, timers, sizes,
// system resources and opening a URI (printed by the host instead of starting another app).
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    public class ConsolePlatformServices : IPlatformServices
    {
        readonly MainThread mainThread;
        readonly Action<Uri> openUri;

        public ConsolePlatformServices(MainThread mainThread, Action<Uri> openUri)
        {
            this.mainThread = mainThread;
            this.openUri = openUri;
        }

        public bool IsInvokeRequired => !mainThread.IsCurrent;

        public string RuntimePlatform => "Console";

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => mainThread.Enqueue(action);

        public Ticker CreateTicker() => new MainThreadTicker(mainThread);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
        }

        /// <summary>
        /// These are fixed sizes whatever the element type or useOldSizes; a real platform takes
        /// them from its fonts.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 20;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Any URI gives an empty stream here, where a real platform downloads it.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => openUri(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => mainThread.Enqueue(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        /// <summary>
        /// This does nothing, where a real platform closes the app.
        /// </summary>
        public void QuitApplication()
        {
        }

        /// <summary>
        /// Every view measures 100 by 20, where a real platform measures its native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 20));

        class MainThreadTicker : Ticker
        {
            readonly MainThread mainThread;
            Timer timer;

            public MainThreadTicker(MainThread mainThread) => this.mainThread = mainThread;

            protected override void EnableTimer() =>
                timer = new Timer(_ => mainThread.Enqueue(() => SendSignals()), null, 0, 16);

            protected override void DisableTimer() => timer?.Dispose();
        }
    }

    public class ConsoleSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
