/*
 * Runs the update dialog. On load it fetches the latest and last-compatible versions and the
 * installed version at the same time through VersionService, compares them, and shows one of three
 * states: incompatible (warning with Update and Skip), up to date, or update available.
 * DisplayHomePanel puts the panel back to a base layout before each state, so each state method
 * only turns on what it needs. Update passes _latestVersion to UpdateChecker, whose progress and
 * completion events drive the progress bar and status label. Skip saves that version to Settings,
 * and the check box saves AutoCheck.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZaldaTix.HWAgent.Windows
{
    public partial class frmVersionUpdate : Form
    {
        private readonly VersionService _versionService;
        private readonly UpdateChecker _updateChecker;
        private readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(frmVersionUpdate));

        /// <summary>
        /// Set only when UpdateUIWithVersionInfo parses versions after a check with no load error.
        /// While it is null, the update and skip handlers throw.
        /// </summary>
        private Version _latestVersion;
        private Version _currentVersion;

        public frmVersionUpdate()
        {
            InitializeComponent();

            _versionService = new VersionService();
            _updateChecker = new UpdateChecker();
            _updateChecker.DownloadProgressChanged += (s, progress) =>
            {
                progressBar.Value = progress.ProgressPercentage;
                lblUpdateStatus.Text = $"Downloading update... {progress.ProgressPercentage}%";
            };
            // On success, resets the panel and shows green status text. On cancellation, brings
            // back Update and Skip. On error, leaves the panel as it is and shows red failure
            // text.
            _updateChecker.DownloadCompleted += (s, result) =>
            {
                progressBar.Hide();
                progressBar.Value = 0;
                if (result.Error == null && !result.Cancelled)
                {
                    DisplayHomePanel();
                    lblUpdateStatus.Text = "Update downloaded successfully.";
                    lblUpdateStatus.ForeColor = System.Drawing.Color.Green;
                    lblUpdateStatus.Show();
                }
                else if (result.Cancelled)
                {
                    DisplayHomePanel();
                    btnSkipThisVersion.Show();
                    btnUpdate.Show();
                }
                else
                {
                    lblUpdateStatus.Text = "Update download failed.";
                    lblUpdateStatus.ForeColor = System.Drawing.Color.Red;
                    lblUpdateStatus.Show();
                }
            };
        }

        private async void frmVersionUpdate_Load(object sender, EventArgs e)
        {
            DisplayHomePanel();
            // On the first load _currentVersion is still null, so this shows "Loading...". On a
            // re-check through btnCheck it shows the last parsed version.
            lblCurrentVersion.Text = _currentVersion?.ToString() ?? "Loading...";
            await CheckForUpdate();
        }

        public async Task<(string, string)> CheckForUpdate()
        {
            try
            {
                UpdateUISafe(() => lblLatestVersion.Text = "Loading...");
                var hwAgentTask = _versionService.GetHWAgentVersion();
                var currentVersionTask = _versionService.GetCurrentVersion();

                // Each ContinueWith with an empty body completes whether its source task succeeds
                // or faults, so WhenAll waits for both fetches without throwing. Each fetch's
                // outcome is then read from its own Status.
                await Task.WhenAll(
                    hwAgentTask.ContinueWith(_ => { }),
                    currentVersionTask.ContinueWith(_ => { })
                );

                // These defaults are never parsed after a failed fetch, because the failure makes
                // lblLoadError visible and UpdateUIWithVersionInfo takes its error branch.
                string latestVersion = "0.0.0";
                string lastCompatibleVersion = "0.0.0";
                string currentVersion = "0.0.0";

                if (hwAgentTask.Status == TaskStatus.RanToCompletion)
                {
                    (latestVersion, lastCompatibleVersion) = hwAgentTask.Result;
                }
                else
                {
                    lblLoadError.Visible = true;
                    lblLoadError.Text = "Error fetching HWAgent version: " + hwAgentTask.Exception?.Message;
                    _log.Error("Error fetching HWAgent version: " + hwAgentTask.Exception?.Message);
                }

                if (currentVersionTask.Status == TaskStatus.RanToCompletion)
                {
                    currentVersion = currentVersionTask.Result;
                }
                else
                {
                    // If both fetches fail, this message replaces the one from the first fetch.
                    lblLoadError.Visible = true;
                    lblLoadError.Text = "Error fetching current version: " + currentVersionTask.Exception?.Message;
                    _log.Error("Error fetching current version: " + currentVersionTask.Exception?.Message);
                }
                
                UpdateUISafe(() => UpdateUIWithVersionInfo(currentVersion, latestVersion, lastCompatibleVersion));
                // Returns the strings even when one fetch failed, so a caller may get "0.0.0" for
                // that part. ("", "") comes back only from the catch below.
                return (currentVersion, latestVersion);
            }
            catch (Exception ex)
            {
                UpdateUISafe(() =>
                {
                    lblLoadError.Visible = true;
                    lblLoadError.Text = "Unexpected error: " + ex.Message;
                });
                _log.Error("Unexpected error: " + ex.Message, ex);
            }
            return ("", "");
        }

        /// <summary>
        /// Uses Invoke to run the action on the form's UI thread when called from another thread;
        /// otherwise runs it directly.
        /// </summary>
        private void UpdateUISafe(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Restores the base layout: shows the version and auto-check controls and hides all
        /// state-specific labels, buttons and the progress bar. Because lblLoadError is hidden
        /// here, a later error reflects only the current check. Assigning Checked raises
        /// chkAutoCheck_CheckedChanged only when the value differs.
        /// </summary>
        private void DisplayHomePanel()
        {
            pnlHome.BringToFront();
            pnlHome.Visible = true;
            lblCurrentVersion.Visible = true;
            lblCurrentVersionLabel.Visible = true;
            chkAutoCheck.Visible = true;
            chkAutoCheck.Checked = Settings.Default.AutoCheck;
            btnClose.Visible = true;

            lblLoadError.Visible = false;
            btnSkipThisVersion.Visible = false;
            btnUpdate.Visible = false;
            lblCompatWarning.Visible = false;
            lblUpToDate.Visible = false;
            progressBar.Visible = false;
            lblUpdateStatus.Visible = false;
        }

        private async void btnCheck_Click(object sender, EventArgs e)
        {
            // Reruns the whole load path: reset the panel, then check again. The call is not
            // awaited.
            frmVersionUpdate_Load(sender, e);
        }

        private void UpdateUIWithVersionInfo(string currentVersion, string latestVersion, string lastCompatibleVersion)
        {
            // This branch runs when a fetch failed during this check. It shows the last parsed
            // versions, or "-" if none, and offers Check as a retry.
            if (lblLoadError.Visible)
            {
                lblCurrentVersion.Text = _currentVersion?.ToString() ?? "-";
                lblLatestVersion.Text = _latestVersion?.ToString() ?? "-";
                btnCheck.Visible = true;
                btnSkipThisVersion.Visible = false;
                btnUpdate.Visible = false;
            }
            else
            {
                // Version rejects strings such as "1" or non-numeric text. That exception reaches
                // CheckForUpdate's catch through UpdateUISafe. Example: current 1.2.0, last
                // compatible 1.3.0 and latest 1.5.0 give the warning plus Update. Current 1.5.0
                // with latest 1.5.0 gives up to date. Components are compared as numbers, so
                // 1.10.0 is greater than 1.9.0.
                var lastCompatVersion = new Version(lastCompatibleVersion);
                _currentVersion = new Version(currentVersion);
                _latestVersion = new Version(latestVersion);
                lblCurrentVersion.Text = currentVersion;
                lblLatestVersion.Text = latestVersion;
                if (_currentVersion < lastCompatVersion)
                {
                    ShowCompatibilityWarning();
                    ShowUpdateAvailableMessage(latestVersion);
                }
                else if (_currentVersion >= _latestVersion)
                {
                    ShowUpToDateMessage();
                }
                else
                {
                    ShowUpdateAvailableMessage(latestVersion);
                }
            }
        }
        
        private void ShowCompatibilityWarning()
        {
            lblCompatWarning.Visible = true;
            lblUpToDate.Visible = false;
        }

        private void ShowUpToDateMessage()
        {
            lblCompatWarning.Visible = false;
            lblUpToDate.Visible = true;
            btnClose.Visible = true;
            btnSkipThisVersion.Visible = false;
            btnCheck.Visible = false;
            btnUpdate.Visible = false;
        }

        private void ShowUpdateAvailableMessage(string latestVersion)
        {
            lblLatestVersion.Text = latestVersion;
            lblLatestVersion.Visible = true;
            lblLatestVersionLabel.Visible = true;
            btnCheck.Visible = false;
            btnClose.Visible = true;
            btnUpdate.Visible = true;
            btnSkipThisVersion.Visible = true;
        }

        private async void btnUpdate_Click(object sender, EventArgs e)
        {
            DisplayHomePanel();
            progressBar.Visible = true;
            lblUpdateStatus.Visible = true;
            lblUpdateStatus.Text = "Downloading update...";
            // This check runs after the panel already shows the downloading state, and it sits
            // outside the try below.
            if (_latestVersion == null)
            {
                throw new InvalidOperationException("Latest version is not set.");
            }
            try
            {
                // Exceptions from here are only logged; the visible outcome comes from the
                // DownloadCompleted handler.
                await _updateChecker.DownloadAndInstall(_latestVersion);
            }
            catch (Exception ex)
            {
                _log.Error("Error downloading update: " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Cancels any download in progress before the form closes.
            _updateChecker.CancelDownload();
            this.Close();
        }

        private void btnSkipThisVersion_Click(object sender, EventArgs e)
        {
            var message = "The current version is no longer compatible. " +
                        "Update version is required to restore the proper functionality. " +
                        "Are you sure to skip installing this new version?";
            // While the incompatibility warning is visible, skipping needs an explicit Yes; No or
            // Cancel keeps the dialog open. Without the warning, skipping happens with no prompt.
            if (lblCompatWarning.Visible && 
                MessageBox.Show(message, "Warning", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }
            if (_latestVersion == null)
            {
                throw new InvalidOperationException("Latest version is not set.");
            }
            // Stores the version's string form, for example "1.5.0", and saves it before closing.
            Settings.Default.SkippedVersion = _latestVersion.ToString();
            Settings.Default.Save();
            this.Close();
        }

        private void chkAutoCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Every toggle is saved immediately.
            Settings.Default.AutoCheck = chkAutoCheck.Checked;
            Settings.Default.Save();
        }
    }
}
