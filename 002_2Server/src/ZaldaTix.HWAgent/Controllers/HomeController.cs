/*
 * Renders the home page with the overall health-check status and a copy of each printer's last job
 * time, taken from the shared PrinterService.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using ZaldaTix.HWAgent.Services;

namespace ZaldaTix.HWAgent.Controllers;

public class HomeController : Controller
{
    private readonly HealthCheckService _healthCheckService;
    private readonly PrinterService _printerService;

    public HomeController(HealthCheckService healthCheckService, PrinterService printerService)
    {
        _healthCheckService = healthCheckService;
        _printerService = printerService;
    }

    public async Task<IActionResult> Index()
    {
        // Only the aggregate status of all registered health checks is kept.
        ViewBag.HealthStatus = (await _healthCheckService.CheckHealthAsync()).Status;
        ViewBag.Printers = _printerService.LastJobTimes;
        return View();
    }
}
