using Microsoft.AspNetCore.Mvc;

namespace ZaldaTix.HWAgent.Controllers;

[Route("system")]
public class SystemController : Controller
{
    /// <summary>The service's version, which the tray app compares with the latest release.</summary>
    [HttpGet("version")]
    public IActionResult Version()
    {
        return Json(new { version = typeof(SystemController).Assembly.GetName().Version?.ToString() });
    }
}
