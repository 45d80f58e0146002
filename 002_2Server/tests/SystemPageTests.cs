/*
 * Tests the System page end to end. Each test gets its own temporary settings folder and a service
 * host pointed at it, presses page actions through form posts and reads values back from the
 * rendered HTML. The cases cover the Caller ID token, secure mode with API keys, the CA download,
 * and the restart and shutdown actions run through a stub program on PATH.
 */
using System.Net;
using System.Net.Http.Json;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using ZaldaTix.HWAgent.Printer.Tests;

namespace ZaldaTix.HWAgent.Tests;

public class SystemPageTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh folder and its settings
    /// and CA files never meet another test's.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory().FullName;
    private readonly WebApplicationFactory<Program> _factory;
    private readonly HttpClient _client;

    public SystemPageTests()
    {
        _factory = Service();
        _client = _factory.CreateClient();
    }

    /// <summary>
    /// Every call makes a new host over the same settings file, which is how a restart is imitated.
    /// </summary>
    private WebApplicationFactory<Program> Service()
    {
        return new WebApplicationFactory<Program>().WithWebHostBuilder(builder =>
            builder.UseSetting("AgentSettingsPath", Path.Combine(_folder, "agentsettings.json")));
    }

    private async Task<string> Press(string action, string? enabled = null)
    {
        var form = new FormUrlEncodedContent(enabled == null ? [] : new Dictionary<string, string> { ["enabled"] = enabled });
        var response = await _client.PostAsync($"/SystemInformation/{action}", form);
        // Successful actions redirect to Index, which the test client follows, so a 200 answer
        // carries the rendered page.
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsStringAsync();
    }

    private static string InputValue(string page, string id)
    {
        // Returns an empty string when the id or a non-empty value is missing.
        return Regex.Match(page, $@"id=""{id}""\s*value=""([^""]+)""").Groups[1].Value;
    }

    [Fact]
    public async Task CallbackToken_IsNeededForTheCallerIdCallback_AndOutlivesARestart()
    {
        var token = InputValue(await Press("ResetCallbackToken"), "callbackTokenInput");
        Assert.Matches("^[A-Za-z0-9_-]{43}$", token);

        Assert.Equal(HttpStatusCode.Unauthorized, (await _client.GetAsync("/callerid/callback?token=wrong&number=555")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await _client.PostAsync($"/callerid/callback?token={token}&number=555", null)).StatusCode);

        using var restarted = Service();
        Assert.Equal(token, InputValue(await restarted.CreateClient().GetStringAsync("/SystemInformation"), "callbackTokenInput"));
    }

    [Fact]
    public async Task SecureMode_LetsOnlyTheCurrentApiKeyPrint()
    {
        using var fakePrinter = new FakePrinter();
        var drawer = new { IPAddress = "127.0.0.1", Port = fakePrinter.Port };
        Task<HttpResponseMessage> OpenDrawer(string? key)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, "/printer/opendrawer") { Content = JsonContent.Create(drawer) };
            request.Headers.Add("X-Api-Key", key);
            return _client.SendAsync(request);
        }

        await Press("SetSecureConnect", "true");
        var page = await Press("GenerateApiKey");
        var key = InputValue(page, "apiKeyInput");
        Assert.DoesNotContain("Last Used", page);

        Assert.Equal(HttpStatusCode.Unauthorized, (await OpenDrawer(null)).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await OpenDrawer("wrong")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await OpenDrawer(key)).StatusCode);
        // The accepted request set LastUsedAt, which the page now shows.
        Assert.Contains("Last Used", await _client.GetStringAsync("/SystemInformation"));
        // The version endpoint is not behind the API key.
        Assert.Equal(HttpStatusCode.OK, (await _client.GetAsync("/system/version")).StatusCode);

        Assert.DoesNotContain("apiKeyInput", await Press("RevokeApiKey"));
        Assert.Equal(HttpStatusCode.Unauthorized, (await OpenDrawer(key)).StatusCode);

        await Press("SetSecureConnect", "false");
        Assert.Equal(HttpStatusCode.OK, (await OpenDrawer(null)).StatusCode);
    }

    [Fact]
    public async Task DownloadCA_AnswersTheSameCaCertificate()
    {
        var first = await _client.PostAsync("/SystemInformation/DownloadCA", null);
        Assert.EndsWith(".crt", first.Content.Headers.ContentDisposition!.FileName);
        var pem = await first.Content.ReadAsStringAsync();
        using var certificate = X509Certificate2.CreateFromPem(pem);
        Assert.True(certificate.Extensions.OfType<X509BasicConstraintsExtension>().Single().CertificateAuthority);
        // The second download returns the saved file, so the PEM is identical.
        Assert.Equal(pem, await (await _client.PostAsync("/SystemInformation/DownloadCA", null)).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Restart_RunsShutdown_AndShowsWhyWhenItCannot()
    {
        // Walks up from the test output folder to the first ancestor that holds stubs/shutdown. At
        // the root, GetDirectoryName returns null and Path.Combine then throws.
        var stubs = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(stubs, "stubs", "shutdown")))
        {
            stubs = Path.GetDirectoryName(stubs)!;
        }
        var calls = Path.Combine(_folder, "shutdown-calls");
        var path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("SHUTDOWN_STUB_LOG", calls);
        try
        {
            // The colon separator and the expected "-r now" are the non-Windows forms, so this
            // test expects a Unix-like system.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs") + ":" + path);
            await Press("Restart");
            Assert.Equal("-r now\n", await File.ReadAllTextAsync(calls));

            // PATH now points only at the temp folder, which holds no shutdown program, so the
            // page shows the start failure in red.
            Environment.SetEnvironmentVariable("PATH", _folder);
            Assert.Matches(@"color:red"">shutdown -h now could not be run: .+\.</p>", await Press("Shutdown"));
        }
        finally
        {
            // PATH is process-wide, so it is restored even when an assertion fails.
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }

    public void Dispose()
    {
        _factory.Dispose();
        // Deleted after the host is disposed; the settings, the CA and the shutdown log all live
        // in this folder.
        Directory.Delete(_folder, true);
    }
}
