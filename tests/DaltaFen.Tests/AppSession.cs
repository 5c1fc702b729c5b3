using System;
using System.IO;
using System.Linq;
using ConsolePlatform;
using DaltaFen.Code.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaltaFen.Tests
{
    /// <summary>
    /// The real App on the console platform, driven through the host's commands, with the
    /// credentials kept in a folder of this test run's own.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        static AppSession()
        {
            var dataHome = Path.Combine(Path.GetTempPath(), "daltafen-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(dataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        public AppSession(string server = "http://127.0.0.1:9")
        {
            new CredentialsService().DeleteCredentials();
            DaltaFen.Console.Program.UseServer(server);
            Host = ConsoleHost.Initialize();
            Screen = Host.Start(() => new App());
        }

        public ConsoleHost Host { get; }

        public string Screen { get; private set; }

        public string Do(string command) => Screen = Host.Execute(command);

        /// <summary>Taps the element whose description holds the given text.</summary>
        public string Tap(string text) => Do("tap " + Number(text));

        public int Number(string text) =>
            Host.Elements.FirstOrDefault(e => e.Text.Contains(text))?.Number
            ?? throw new InvalidOperationException("no element \"" + text + "\" on\n" + Screen);

        public void Dispose() => Host.Shutdown();
    }
}
