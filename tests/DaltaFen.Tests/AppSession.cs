using System;
using System.IO;
using System.Linq;
using ConsolePlatform;
using DaltaFen.Code.Services;
using DaltaFen.Models.ApiModels.AuthModels;
using LadderServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaltaFen.Tests
{
    /// <summary>
    /// The club's server stand-in on a free loopback port with a fresh copy of the seed, and the
    /// real App on the console platform, driven through the host's commands. Credentials are kept
    /// in a folder of this test run's own.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        readonly WebApplication server;

        static AppSession()
        {
            var dataHome = Path.Combine(Path.GetTempPath(), "daltafen-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(dataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        /// <summary>Starts the app; with a user name and password, as a member whose credentials are stored.</summary>
        public AppSession(string userName = null, string password = null)
        {
            string address;
            (server, address) = ClubServer.Start();
            Credentials.DeleteCredentials();
            if (userName != null)
                Credentials.SaveCredentials(new UserAccount { UserName = userName, Password = password });
            DaltaFen.Console.Program.UseServer(address);
            Host = ConsoleHost.Initialize();
            Screen = Host.Start(() => new App());
        }

        /// <summary>Starts as the seed member with stored credentials and opens the dashboard tile if named.</summary>
        public static AppSession SignedIn(string member, string tile = null)
        {
            var app = new AppSession(member, member + "-pass");
            if (tile != null)
                app.Tap("label \"" + tile + "\"");
            return app;
        }

        public ConsoleHost Host { get; }

        public ClubData Data => server.Services.GetRequiredService<ClubData>();

        public ICredentialsService Credentials { get; } = new CredentialsService();

        public string Screen { get; private set; }

        public string Do(string command) => Screen = Host.Execute(command);

        /// <summary>Taps the element whose description holds the given text.</summary>
        public string Tap(string text) => Do("tap " + Number(text));

        public string Type(string field, string text) => Do("type " + Number(field) + " " + text);

        public string Answer(string answer) => Do("answer " + answer);

        /// <summary>Types into the first entry after the label with this caption.</summary>
        public string Fill(string caption, string text)
        {
            var elements = Host.Elements.ToList();
            var start = elements.FindIndex(e => e.Text == "label \"" + caption + "\"");
            return Do("type " + elements.Skip(start).First(e => e.Text.StartsWith("entry")).Number + " " + text);
        }

        /// <summary>The elements of the list row that holds an element with this text.</summary>
        public System.Collections.Generic.List<ConsoleHost.ScreenElement> Row(string text)
        {
            var elements = Host.Elements.ToList();
            var start = elements.FindLastIndex(elements.FindIndex(e => e.Text.Contains(text)), e => e.Text.StartsWith("row "));
            return elements.Skip(start + 1).TakeWhile(e => !e.Text.StartsWith("row ")).ToList();
        }

        /// <summary>Taps the button with this text on the list row that holds the given text.</summary>
        public string TapInRow(string rowText, string button) =>
            Do("tap " + Row(rowText).First(e => e.Text == "button [" + button + "]").Number);

        public int Number(string text) =>
            Host.Elements.FirstOrDefault(e => e.Text.Contains(text))?.Number
            ?? throw new InvalidOperationException("no element \"" + text + "\" on\n" + Screen);

        /// <summary>Stops the server, as when the network drops; off the main thread, which it must not wait for.</summary>
        public void StopServer() => System.Threading.Tasks.Task.Run(() => server.StopAsync()).GetAwaiter().GetResult();

        public string SignIn(string userName, string password)
        {
            Type("entry \"Username\"", userName);
            Type("entry \"Password\"", password);
            return Tap("[LOGIN]");
        }

        public void Dispose()
        {
            Host.Shutdown();
            // The server's own work must not wait for the app's main thread, which stops here.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            server.StopAsync().GetAwaiter().GetResult();
        }
    }
}
