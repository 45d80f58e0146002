/*
 * Exposes /printer/print and /printer/opendrawer. Both check the X-Api-Key header against the
 * agent settings, then hand the settings and a job to PrinterService, which runs the job on that
 * printer. Printer failures are mapped to HTTP status codes.
 */
using Microsoft.AspNetCore.Mvc;
using ZaldaTix.HWAgent.Printer;
using ZaldaTix.HWAgent.Services;

namespace ZaldaTix.HWAgent.Controllers;

[Route("printer")]
public class PrinterController : Controller
{
    private readonly PrinterService _printerService;
    private readonly AgentSettingsStore _agentSettingsStore;

    public PrinterController(PrinterService printerService, AgentSettingsStore agentSettingsStore)
    {
        _printerService = printerService;
        _agentSettingsStore = agentSettingsStore;
    }

    [HttpPost("print")]
    public Task<IActionResult> Print([FromBody] PrinterSettings printerSettings)
    {
        return RunAsync(printerSettings, printer => printer.Print(HttpContext.TraceIdentifier));
    }

    [HttpPost("opendrawer")]
    public Task<IActionResult> OpenDrawer([FromBody] PrinterSettings printerSettings)
    {
        return RunAsync(printerSettings, printer => printer.OpenDrawer(HttpContext.TraceIdentifier));
    }

    /// <summary>
    /// The key check runs before any printer work, so a refused request never reaches
    /// PrinterService.
    /// </summary>
    private async Task<IActionResult> RunAsync(PrinterSettings printerSettings, Func<IPrinter, Task> job)
    {
        // In secure mode only a request with the current API key may print.
        if (!_agentSettingsStore.AcceptApiKey(Request.Headers["X-Api-Key"]))
        {
            return Unauthorized();
        }

        try
        {
            await _printerService.RunAsync(printerSettings, job);
            return Ok();
        }
        catch (ArgumentException ex)
        {
            // Settings that resolve to no printer transport raise ArgumentException, which becomes
            // 400 with its message.
            return BadRequest(ex.Message);
        }
        catch (Exception ex) when (ex is PrinterConnectionException or PrinterNotReadyException)
        {
            // Connection and not-ready failures become 503; any other exception is not caught
            // here.
            return StatusCode(StatusCodes.Status503ServiceUnavailable, ex.Message);
        }
    }
}
