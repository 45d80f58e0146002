using System.Net;
using System.Text;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZaldaTix.HWAgent.Windows.Tests;

/// <summary>
/// A local HTTP server for the tray app's calls: the service (port 5801, the address the app has
/// built in) or the update server (port 5911, from the tests' App.config).
/// </summary>
public sealed class WebStub : IDisposable
{
    public const int Service = 5801;
    public const int UpdateServer = 5911;

    private readonly HttpListener _listener = new();

    /// <param name="answer">The body for a path, or null for 404.</param>
    public WebStub(int port, Func<string, byte[]?> answer)
    {
        _listener.Prefixes.Add($"http://localhost:{port}/");
        _listener.Start();
        Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                var body = answer(context.Request.Url.AbsolutePath);
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.ContentLength64 = body?.Length ?? 0;
                try
                {
                    await context.Response.OutputStream.WriteAsync(body ?? [], 0, body?.Length ?? 0);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The client went away before the whole body was sent.
                }
            }
        });
    }

    public static WebStub Json(int port, string json)
    {
        return new WebStub(port, _ => Encoding.UTF8.GetBytes(json));
    }

    public static WebStub Versions(string latestVersion, string lastCompatibleVersion)
    {
        return new WebStub(UpdateServer, path => path == "/version/HardwareAgentVersion"
            ? Encoding.UTF8.GetBytes($"{{\"latestVersion\": \"{latestVersion}\", \"lastCompatibleVersion\": \"{lastCompatibleVersion}\"}}")
            : null);
    }

    public void Dispose()
    {
        _listener.Close();
    }
}
