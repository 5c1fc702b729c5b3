// Stand-in for the club's REST server: an ASP.NET Core minimal API on loopback that serves
// /api/v1/ with HTTP Basic auth, answering from and changing the in-memory club data.
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace LadderServer;

public static class ClubServer
{
    public static readonly JsonSerializerOptions Json = new() { PropertyNamingPolicy = null };

    /// <summary>Builds the server with a fresh copy of the seed data; --urls in args sets where it listens.</summary>
    public static WebApplication Create(string[] args, string seedPath = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.ClearProviders();
        var data = ClubData.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        builder.Services.AddSingleton(data);
        var app = builder.Build();

        app.Use(async (context, next) =>
        {
            var path = context.Request.Path.Value ?? "";
            var open = path.StartsWith("/api/v1/accounts/", StringComparison.OrdinalIgnoreCase) || !path.StartsWith("/api/v1/", StringComparison.OrdinalIgnoreCase);
            var member = SignedIn(context, data);
            if (member == null && !open)
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }
            context.Items["member"] = member;
            // One request at a time changes or reads the club data.
            lock (data)
                next(context).GetAwaiter().GetResult();
        });

        var api = app.MapGroup("/api/v1");
        AccountEndpoints.Map(api);
        LadderEndpoints.Map(api);
        ChallengeEndpoints.Map(api);
        JoinEndpoints.Map(api);
        MatchEndpoints.Map(api);
        ProfileEndpoints.Map(app, api);
        return app;
    }

    /// <summary>Starts a server on a free loopback port and gives its address.</summary>
    public static (WebApplication App, string Address) Start()
    {
        var app = Create(new[] { "--urls", "http://127.0.0.1:0" });
        app.StartAsync().GetAwaiter().GetResult();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        return (app, address);
    }

    static Member SignedIn(HttpContext context, ClubData data)
    {
        if (!AuthenticationHeaderValue.TryParse(context.Request.Headers.Authorization, out var header)
            || !"Basic".Equals(header.Scheme, StringComparison.OrdinalIgnoreCase) || header.Parameter == null)
            return null;
        string[] pair;
        try
        {
            pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Parameter)).Split(':', 2);
        }
        catch (FormatException)
        {
            return null;
        }
        lock (data)
            return pair.Length == 2 ? data.Members.FirstOrDefault(m => m.UserName == pair[0] && m.Password == pair[1]) : null;
    }

    public static Member Member(this HttpContext context) => (Member)context.Items["member"];

    /// <summary>The app's first wrapper: Data holds the payload as JSON text.</summary>
    public static IResult Wrapped(object data, string message = null) =>
        Results.Json(new { IsSuccessStatusCode = true, Message = message, Data = JsonSerializer.Serialize(data, Json) }, Json);

    /// <summary>The app's second wrapper: Data holds the payload as JSON.</summary>
    public static IResult Plain(object data, string message = null) =>
        Results.Json(new { IsSuccessStatusCode = true, Message = message, Data = data }, Json);

    public static IResult Done(string message) => Results.Json(new { IsSuccessStatusCode = true, Message = message }, Json);

    public static IResult Refused(string message) => Results.Json(new { IsSuccessStatusCode = false, Message = message }, Json);
}
