/*
 * Reads version strings as JSON over HTTP: the running agent's version from a local service, and
 * the latest and last compatible versions from the configured API. Both methods log each failure.
 * They wrap HTTP errors in a message fit for display and rethrow anything else unchanged.
 */
using System;
using System.Configuration;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace ZaldaTix.HWAgent.Windows
{
    public class VersionService
    {
        private readonly HttpClient _httpClient;
        private readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(VersionService));
        /// <summary>
        /// Each instance creates one HttpClient, which both methods reuse.
        /// </summary>
        public VersionService()
        {
            _httpClient = new HttpClient();
        }

        public async Task<string> GetCurrentVersion()
        {
            try
            {
                // Expects a top-level "version" property from the local service on port 5801; a
                // missing property throws and is rethrown as is.
                var json = await _httpClient.GetStringAsync($"http://localhost:5801/system/version");
                using var doc = JsonDocument.Parse(json);
                if (doc.RootElement.TryGetProperty("version", out var versionElement))
                {
                    return versionElement.GetString();
                }
                throw new Exception("Version property not found in the response.");
            }

            catch (Exception ex)
            {
                _log.Error($"Error fetching version: {ex.Message}", ex);
                if (ex is HttpRequestException)
                {
                    throw new HttpRequestException("Unable to fetch the current version. Please ensure the Hareware Agent Service is running.", ex);
                }
                throw;
            }
        }

        /// <summary>
        /// Both latestVersion and lastCompatibleVersion must be at the top level, or a generic
        /// exception is thrown. The path is appended to APIUrl, so a trailing slash in that setting
        /// produces a double slash.
        /// </summary>
        public async Task<(string latestVersion, string lastCompatibleVersion)> GetHWAgentVersion ()
        {
            try
            {
                var apiUrl = ConfigurationManager.AppSettings ["APIUrl"];

                var json = await _httpClient.GetStringAsync($"{apiUrl}/version/HardwareAgentVersion");
                using var doc = JsonDocument.Parse(json);
                if (doc.RootElement.TryGetProperty("latestVersion", out var latestVersionElement))
                {
                    if (doc.RootElement.TryGetProperty("lastCompatibleVersion", out var lastCompatibleVersionElement))
                    {
                        return (latestVersionElement.GetString(), lastCompatibleVersionElement.GetString());
                    }
                }
                throw new Exception("Version properties not found in the response.");
            }

            catch (Exception ex)
            {
                _log.Error($"Error fetching version: {ex.Message}", ex);
                if (ex is HttpRequestException)
                {
                    throw new HttpRequestException("Unable to fetch the Hardware Agent latest version. Please check your internet connection or contact support team.", ex);
                }
                throw;
            }
        }
    }
}
