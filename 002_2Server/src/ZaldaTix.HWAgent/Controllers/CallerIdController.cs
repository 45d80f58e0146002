/*
 * Answers the Caller ID webhook on /callerid/callback for GET and POST. It compares the token
 * argument with the one stored in the agent settings and logs the query string of each accepted
 * call.
 */
using Microsoft.AspNetCore.Mvc;
using ZaldaTix.HWAgent.Services;

namespace ZaldaTix.HWAgent.Controllers;

[Route("callerid")]
public class CallerIdController : Controller
{
    private readonly AgentSettingsStore _agentSettingsStore;
    private readonly ILogger<CallerIdController> _logger;

    public CallerIdController(AgentSettingsStore agentSettingsStore, ILogger<CallerIdController> logger)
    {
        _agentSettingsStore = agentSettingsStore;
        _logger = logger;
    }

    /// <summary>The Caller ID relay's webhook: accepted only with the token from the System page.</summary>
    [HttpGet("callback")]
    [HttpPost("callback")]
    public IActionResult Callback(string? token)
    {
        var callbackToken = _agentSettingsStore.Read().CallerIdCallbackToken;
        // Until a token has been generated the stored one is null, so every call is refused.
        if (callbackToken == null || token != callbackToken)
        {
            return Unauthorized();
        }

        _logger.LogInformation("Caller ID callback: {query}", Request.QueryString);
        return Ok();
    }
}
