using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using ZaldaTix.HWAgent.Services;

namespace ZaldaTix.HWAgent.Controllers;

public class SystemInformationController : Controller
{
    private readonly HealthCheckService _healthCheckService;
    private readonly PrinterService _printerService;

    public SystemInformationController(HealthCheckService healthCheckService, PrinterService printerService)
    {
        _healthCheckService = healthCheckService;
        _printerService = printerService;
    }

    public async Task<IActionResult> Index()
    {
        ViewBag.HealthStatus = (await _healthCheckService.CheckHealthAsync()).Status;
        ViewBag.Printers = _printerService.LastJobTimes;
        ViewBag.UseSecureConnect = false;
        ViewBag.CallerIdCallbackToken = null;
        ViewBag.CurrentApiKey = null;
        ViewBag.Message = null;
        return View();
    }
}
