/*
 * Downloads the installer for a given version to a temp file, reporting progress through events,
 * then launches it elevated. A caller subscribes to both events and calls DownloadAndInstall.
 * CancelDownload can be called from elsewhere to stop the transfer through the shared cancellation
 * source.
 */
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;

namespace ZaldaTix.HWAgent.Windows
{
    public class UpdateChecker
    {
        private readonly string _updateUrlTemplate;
        private readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(UpdateChecker));

        private CancellationTokenSource? _cancellationTokenSourceForDownload;

        public event EventHandler<DownloadProgressChangedEventArgs>? DownloadProgressChanged;
        public event EventHandler<AsyncCompletedEventArgs>? DownloadCompleted;

        /// <summary>
        /// Throws when DownloadURLTemplate is missing or empty, so every constructed instance has a
        /// template.
        /// </summary>
        public UpdateChecker()
        {
            var downloadURLTemplate = ConfigurationManager.AppSettings["DownloadURLTemplate"];
            if (string.IsNullOrEmpty(downloadURLTemplate))
            {
                throw new Exception("DownloadURLTemplate is not configured in App.config.");
            }
            _updateUrlTemplate = downloadURLTemplate;
        }

        public async Task DownloadAndInstall(Version version)
        {
            var tempFileName = $"zaldatix-hwagent-{DateTime.Now:yyyyMMddHHmmss}.exe";
            var tempPath = Path.Combine(Path.GetTempPath(), tempFileName);
            
            try
            {
                // Each call replaces the source, so CancelDownload affects only the most recent
                // download.
                _cancellationTokenSourceForDownload = new CancellationTokenSource ();

                using (var client = new HttpClient())
                {
                    var updateURL = _updateUrlTemplate.Replace("{version}", $"{version.Major}.{version.Minor}.{version.Build}");
                    // Reads headers first so the body is streamed in chunks rather than buffered
                    // whole.
                    var response = await client.GetAsync(updateURL, HttpCompletionOption.ResponseHeadersRead, _cancellationTokenSourceForDownload.Token);
                    response.EnsureSuccessStatusCode();
                    // Without a Content-Length header the total stays -1 and no progress events
                    // are raised.
                    var totalBytes = response.Content.Headers.ContentLength ?? -1L;

                    using var fileStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write, FileShare.None);
                    using var downloadStream = await response.Content.ReadAsStreamAsync ();
                    
                    var buffer = new byte[8192];
                    var totalBytesRead = 0L;
                    int bytesRead;

                    while ((bytesRead = await downloadStream.ReadAsync (buffer, 0, buffer.Length, _cancellationTokenSourceForDownload.Token)) > 0)
                    {
                        await fileStream.WriteAsync(buffer, 0, bytesRead);
                        totalBytesRead += bytesRead;
                        if (totalBytes != -1L)
                        {
                            // Multiplying before dividing keeps precision: 4096 of 16384 bytes
                            // gives 409600 / 16384 = 25.
                            var progressPercentage = (int)((totalBytesRead * 100) / totalBytes);
                            DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(progressPercentage, totalBytesRead, totalBytes));
                        }
                    }
                }

                // Run the installer with administrative rights
                var processStartInfo = new ProcessStartInfo
                {
                    FileName        = tempPath,
                    UseShellExecute = true, // Required to use "runas"
                    Verb            = "runas" // Run as Administrator
                };

                // Declining the elevation prompt throws Win32Exception, which the catch treats
                // like a cancellation.
                Process.Start(processStartInfo);

                DownloadCompleted?.Invoke(this, new AsyncCompletedEventArgs(null, false, null));
            }
            catch (Exception ex)
            {
                // The temp file is removed on every failure. Cancellations and refused elevation
                // report Cancelled true and are swallowed; other errors report Cancelled false and
                // are rethrown.
                File.Delete(tempPath);
                if (ex is OperationCanceledException or Win32Exception)
                {
                    _log.Info("Download cancelled by user.");
                    DownloadCompleted?.Invoke(this, new AsyncCompletedEventArgs(ex, true, null));
                }
                else
                {
                    _log.Error("Error downloading update.", ex);
                    DownloadCompleted?.Invoke(this, new AsyncCompletedEventArgs(ex, false, null));
                    throw;
                }
            }
        }

        public void CancelDownload()
        {
            _cancellationTokenSourceForDownload?.Cancel();
        }
    }
}
