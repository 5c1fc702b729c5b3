using System;
using ConsolePlatform;
using DaltaFen.RestApi;

namespace DaltaFen.Console
{
    /// <summary>
    /// The start: what the phone project's start does, on the console stand-in of the platform.
    /// The server comes from the first argument or DALTAFEN_API_URL; without either, the club's
    /// server stand-in runs in this process on a free loopback port.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var server = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("DALTAFEN_API_URL");
            if (string.IsNullOrWhiteSpace(server))
                server = LadderServer.ClubServer.Start().Address;
            UseServer(server);

            var host = ConsoleHost.Initialize();
            System.Console.Write(host.Start(() => new App()));
            string line;
            while ((line = System.Console.ReadLine()) != null)
            {
                System.Console.WriteLine("> " + line);
                var screen = host.Execute(line);
                if (screen == null)
                    break;
                System.Console.Write(screen);
            }
            return 0;
        }

        public static void UseServer(string server)
        {
            RestServiceConstants.Domain = server.TrimEnd('/') + "/";
            RestServiceConstants.BaseUrl = RestServiceConstants.Domain + "api/v1/";
        }
    }
}
