/*
 * Backs the System page. Each POST action either changes one agent setting, makes the CA
 * certificate or runs the shutdown program. It then redirects to Index, or on failure renders the
 * same view with an error message. ShowPage re-reads the stored settings and the health status on
 * each render, so the page shows the settings as saved after a change. Changes go through
 * AgentSettingsStore.Update, which reads, applies and writes the settings under the store's lock.
 */
using System.Buffers.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using ZaldaTix.HWAgent.Services;

namespace ZaldaTix.HWAgent.Controllers;

public class SystemInformationController : Controller
{
    private readonly HealthCheckService _healthCheckService;
    private readonly PrinterService _printerService;
    private readonly AgentSettingsStore _agentSettingsStore;
    private readonly CertificateAuthority _certificateAuthority;
    private readonly ILogger<SystemInformationController> _logger;

    public SystemInformationController(HealthCheckService healthCheckService, PrinterService printerService,
        AgentSettingsStore agentSettingsStore, CertificateAuthority certificateAuthority, ILogger<SystemInformationController> logger)
    {
        _healthCheckService = healthCheckService;
        _printerService = printerService;
        _agentSettingsStore = agentSettingsStore;
        _certificateAuthority = certificateAuthority;
        _logger = logger;
    }

    public Task<IActionResult> Index()
    {
        return ShowPage(null);
    }

    [HttpPost]
    public Task<IActionResult> ResetCallbackToken()
    {
        // A new token at once replaces the old one, so the Caller ID callback stops accepting the
        // old token.
        return Change(settings => settings.CallerIdCallbackToken = NewRandomCode());
    }

    [HttpPost]
    public Task<IActionResult> SetSecureConnect(bool enabled)
    {
        // enabled is bound from the posted form; a missing value binds to false.
        return Change(settings => settings.UseSecureConnect = enabled);
    }

    [HttpPost]
    public Task<IActionResult> GenerateApiKey()
    {
        // The creation time is stored as an ISO 8601 round-trip string; LastUsedAt stays null
        // until the key is first accepted.
        return Change(settings => settings.CurrentApiKey = new ApiKey { Code = NewRandomCode(), CreatedAt = DateTime.UtcNow.ToString("o") });
    }

    [HttpPost]
    public Task<IActionResult> RevokeApiKey()
    {
        // With secure mode on, no key exists afterwards, so every print and drawer request is
        // refused.
        return Change(settings => settings.CurrentApiKey = null);
    }

    [HttpPost]
    public async Task<IActionResult> DownloadCA()
    {
        try
        {
            // The CA is made and saved on the first download; later calls return the same file.
            return File(_certificateAuthority.GetCertificatePem(), "application/x-x509-ca-cert", "ZaldaTixHWAgentCA.crt");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Making the CA certificate failed");
            return await ShowPage(ex.Message);
        }
    }

    [HttpPost]
    public Task<IActionResult> Restart()
    {
        return RunShutdown(OperatingSystem.IsWindows() ? "/r /t 0" : "-r now");
    }

    [HttpPost]
    public Task<IActionResult> Shutdown()
    {
        return RunShutdown(OperatingSystem.IsWindows() ? "/s /t 0" : "-h now");
    }

    private async Task<IActionResult> RunShutdown(string arguments)
    {
        string? message = null;
        try
        {
            using var process = Process.Start(new ProcessStartInfo("shutdown", arguments) { RedirectStandardError = true })!;
            // Standard error is read to the end before waiting for exit, so the process cannot
            // block on a full pipe.
            var error = await process.StandardError.ReadToEndAsync();
            await process.WaitForExitAsync();
            if (process.ExitCode != 0)
            {
                message = $"shutdown {arguments} exited with code {process.ExitCode}: {error.Trim()}";
            }
        }
        catch (Win32Exception ex)
        {
            // Raised when the program cannot be started, for example when no shutdown program is
            // found on PATH.
            message = $"shutdown {arguments} could not be run: {ex.Message}";
        }

        if (message != null)
        {
            _logger.LogError("{message}", message);
            return await ShowPage(message);
        }
        // On success the browser is redirected, so reloading the page does not post again.
        return RedirectToAction(nameof(Index));
    }

    private async Task<IActionResult> Change(Action<AgentSettings> change)
    {
        try
        {
            _agentSettingsStore.Update(change);
            return RedirectToAction(nameof(Index));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Saving the agent settings failed");
            return await ShowPage(ex.Message);
        }
    }

    private async Task<IActionResult> ShowPage(string? message)
    {
        var settings = _agentSettingsStore.Read();
        ViewBag.HealthStatus = (await _healthCheckService.CheckHealthAsync()).Status;
        ViewBag.Printers = _printerService.LastJobTimes;
        ViewBag.UseSecureConnect = settings.UseSecureConnect;
        ViewBag.CallerIdCallbackToken = settings.CallerIdCallbackToken;
        ViewBag.CurrentApiKey = settings.CurrentApiKey;
        ViewBag.Message = message;
        return View(nameof(Index));
    }

    private static string NewRandomCode()
    {
        // 32 random bytes encode to 43 base64url characters with no padding, since 32 × 4 / 3
        // rounds up to 43.
        return Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));
    }
}
