using System.Text.Json;

namespace ZaldaTix.HWAgent.Services;

public class ApiKey
{
    public string Code { get; set; } = "";
    public string CreatedAt { get; set; } = "";
    public string? LastUsedAt { get; set; }
}

public class AgentSettings
{
    public bool UseSecureConnect { get; set; }
    public string? CallerIdCallbackToken { get; set; }
    public ApiKey? CurrentApiKey { get; set; }
}

/// <summary>
/// The System page's settings, kept in one JSON file (configuration value AgentSettingsPath,
/// by default agentsettings.json in the service's folder) so they outlive a restart.
/// </summary>
public class AgentSettingsStore
{
    private readonly string _path;
    private readonly object _lock = new();

    public AgentSettingsStore(IConfiguration configuration)
    {
        _path = Path.GetFullPath(configuration["AgentSettingsPath"] ?? Path.Combine(AppContext.BaseDirectory, "agentsettings.json"));
    }

    /// <summary>The folder of the settings file, where the agent's CA is kept too.</summary>
    public string Folder => Path.GetDirectoryName(_path)!;

    public AgentSettings Read()
    {
        lock (_lock)
        {
            return File.Exists(_path) ? JsonSerializer.Deserialize<AgentSettings>(File.ReadAllText(_path))! : new AgentSettings();
        }
    }

    public void Update(Action<AgentSettings> change)
    {
        lock (_lock)
        {
            var settings = Read();
            change(settings);
            File.WriteAllText(_path, JsonSerializer.Serialize(settings));
        }
    }

    /// <summary>
    /// Whether a request with this API key may use the print API: any request while secure mode
    /// is off, else only one with the current key, whose LastUsedAt it then sets.
    /// </summary>
    public bool AcceptApiKey(string? code)
    {
        lock (_lock)
        {
            var settings = Read();
            if (!settings.UseSecureConnect)
            {
                return true;
            }
            if (settings.CurrentApiKey == null || string.IsNullOrEmpty(code) || settings.CurrentApiKey.Code != code)
            {
                return false;
            }
            Update(s => s.CurrentApiKey!.LastUsedAt = DateTime.UtcNow.ToString("o"));
            return true;
        }
    }
}
