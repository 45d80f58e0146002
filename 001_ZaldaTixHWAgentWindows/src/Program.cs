/*
 * Runs the agent as a tray-only app. If another copy is found, it shows a message and exits;
 * otherwise it sets up logging, a tray icon with a menu, and update checks at startup and every 30
 * minutes. A check first polls the configured API until it answers, then asks the shared update
 * form for the current and latest versions. When a newer, unskipped version exists, it swaps in a
 * copy of the icon marked with an orange dot. The same form opens from the menu or a double-click,
 * and a hidden form keeps the message loop alive until Quit calls Application.Exit.
 */
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace ZaldaTix.HWAgent.Windows;

internal static class Program
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger (typeof (Program));

    private static NotifyIcon? _notifyIcon;
    private static Icon? _originalIcon     = null;
    private static Icon? _dotIcon          = null;
    private static System.Timers.Timer?                 _updateCheckTimer;

    /// <summary>
    /// One instance is shared by the background check and the dialog, so opening it again reuses
    /// the same form.
    /// </summary>
    private static frmVersionUpdate _frmVersionUpdate = new frmVersionUpdate ();
 
    [STAThread]
    private static void Main (string [] args)
    {
        // Other processes are matched by this process's name, skipping its own id; the first match
        // ends startup.
        var currentProcess = Process.GetCurrentProcess ();
        // Mono names another mono process after its runtime, mono-sgen; its command line names the assembly.
        var runningProcess = Process.GetProcessesByName (currentProcess.ProcessName)
            .Concat (Process.GetProcessesByName ("mono-sgen").Where (p => File.ReadAllText ($"/proc/{p.Id}/cmdline").Contains (currentProcess.ProcessName + ".exe")))
            .Where (p => p.Id != currentProcess.Id)
            .FirstOrDefault ();

        if (runningProcess is not null)
        {
            MessageBox.Show (
                "Another instance of ZaldaTix HW Agent is already running.",
                "ZaldaTix HW Agent",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
            return;
        }

        Application.ThreadException += Application_ThreadException;
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

        // To customize application configuration such as set high DPI settings or default font,
        // see https://aka.ms/applicationconfiguration.
        ApplicationConfiguration.Initialize ();

        // Configure log4net
        log4net.Config.XmlConfigurator.Configure ();
        log.Info ($"Application Version {Assembly.GetExecutingAssembly ().GetName ().Version} Starting");

        // Create the icons for the tray
        _originalIcon = new Icon (Path.Combine (
            AppDomain.CurrentDomain.BaseDirectory, "favicon.ico"));

        _dotIcon = AddNotificationDot (_originalIcon, Color.Orange);

        // Create the tray icon
        _notifyIcon = new NotifyIcon ()
        {
            Icon             = _originalIcon,
            Visible          = true,
            Text             = "ZaldaTix Hareware Agent",
            ContextMenuStrip = new ContextMenuStrip (),
        };

        _notifyIcon.ContextMenuStrip.Items.Add ("Check for Update", null, LaunchCheckForUpdate);

        // Add context menu items
        _notifyIcon.ContextMenuStrip.Items.Add ("About"     , null, ShowAbout);
        _notifyIcon.ContextMenuStrip.Items.Add ("Quit"      , null, (s, e) => Application.Exit ());

        _notifyIcon.MouseDoubleClick += NotifyIcon_MouseDoubleClick;

        // Elapsed fires on a thread-pool thread every 1,800,000 ms and repeats, since AutoReset is
        // left at its default.
        _updateCheckTimer = new System.Timers.Timer (TimeSpan.FromMinutes (30).TotalMilliseconds);
        _updateCheckTimer.Elapsed += async (s, e) => await CheckForUpdatesAsync ();
        _updateCheckTimer.Start ();        

        // Started without awaiting, so startup goes on to the message loop while the first check
        // runs.
        CheckForUpdatesAsync ();

        // Run the hidden form to keep the application alive
        Application.Run (new HiddenForm ());
    }

    /// <summary>
    /// Polls the API URL with a 10-second request timeout, doubling the wait after each failure.
    /// Waits of 1, 2, 4, 8, 16 and 32 seconds give six attempts; then the delay reaches 64000,
    /// which ends the loop with false. Any success status returns true at once, and exceptions
    /// count as failures.
    /// </summary>
    private static async Task<bool> IsServerAvailable ()
    {
        using var client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
        int delayMs = 1000; // Start with 1 second delay
        
        string? apiUrl = System.Configuration.ConfigurationManager.AppSettings ["APIUrl"];

        while (delayMs <= 60000) // Up to 60 seconds
        {
            try
            {
                var response = await client.GetAsync (apiUrl ?? "");

                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
            }
            catch
            {
                // Ignore exceptions and retry
            }

            await Task.Delay (delayMs);
            delayMs *= 2; // Double the delay for the next attempt
        }
        log.Error("Update server is not available." );
        return false;
    }

    /// <summary>
    /// Does nothing when AutoCheck is off or the server never answered. Otherwise it shows the dot
    /// only when current is lower than latest and the latest string differs exactly from
    /// SkippedVersion. Every other case clears it, including equal versions.
    /// </summary>
    private static async Task CheckForUpdatesAsync ()
    {
        if (!Settings.Default.AutoCheck || !await IsServerAvailable ())
        {
            return;
        }

        try
        {
            var (currentVersion, latestVersion) = await _frmVersionUpdate.CheckForUpdate ();

            if (string.IsNullOrEmpty (currentVersion) || string.IsNullOrEmpty(latestVersion))
                return;

            // Version compares part by part numerically, so "1.10.0" ranks above "1.9.0"; a
            // malformed string throws and is logged below.
            var current = new Version (currentVersion);
            var latest = new Version (latestVersion);
            if (_notifyIcon is not null && current < latest && Settings.Default.SkippedVersion != latestVersion)
            {
                // Show a notification in the tray
                ShowUpdateNotification ();
            }
            else
            {
                ClearUpdateNotification ();
            }
        }
        catch (Exception ex)
        {
            log.Error ($"Error checking for updates: {ex.Message}");
        }
    }

    private static void ShowUpdateNotification ()
    {
        if (_notifyIcon is null)
            return;

        _notifyIcon.Icon = _dotIcon;
        _notifyIcon.Text = "New version available!";
    }

    private static void ClearUpdateNotification ()
    {
        if (_notifyIcon is null)
            return;

        _notifyIcon.Icon = _originalIcon;
        _notifyIcon.Text = "ZaldaTix Hareware Agent";


    }

    /// <summary>
    /// Draws a black-outlined disc half the icon's width in the bottom-right corner. For a 32-pixel
    /// icon, the dot is 16 pixels wide at (15, 15) and ends one pixel short of the edge.
    /// </summary>
    private static Icon AddNotificationDot (Icon originalIcon, Color dotColor)
    {
        var bitmap = originalIcon.ToBitmap ();
        using (var graphics = Graphics.FromImage (bitmap))
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Define the dot size
            int dotSize    = bitmap.Width / 2;
            int dotX       = bitmap.Width - dotSize - 1;
            int dotY       = bitmap.Height - dotSize - 1;

            using var dotBrush  = new SolidBrush (dotColor);
            using var blackPen  = new Pen (Color.Black, 1);
            // Draw the dot
            graphics.FillEllipse (dotBrush, dotX, dotY, dotSize, dotSize);
            graphics.DrawEllipse (blackPen, dotX, dotY, dotSize, dotSize); // Border around the dot
        }
        return Icon.FromHandle (bitmap.GetHicon ());
    }


    private static void LaunchCheckForUpdate(object? sender, EventArgs e)
    {
        ShowVersionUpdateDialog();
    }

    /// <summary>
    /// Async void so it can serve as a menu handler. Version fetch errors, such as the local
    /// service being down, appear in an error box instead of escaping.
    /// </summary>
    private static async void ShowAbout (object? sender, EventArgs e)
    {
        try
        {
            MessageBox.Show (
                $"ZaldaTix HareWare Agent" +
                $"\nVersion: {await new VersionService().GetCurrentVersion()}" +
                $"\n© ZaldaTix"
                );
        }
        catch (Exception ex)
        {
            MessageBox.Show (ex.Message, "ZaldaTix HW Agent", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private static void NotifyIcon_MouseDoubleClick(object? sender, MouseEventArgs e)
    {
        ShowVersionUpdateDialog();
    }

    private static void Application_ThreadException (object sender, ThreadExceptionEventArgs e)
    {
        // Log UI thread exceptions
        log.Error ("Unhandled UI thread exception", e.Exception);
    }

    private static void CurrentDomain_UnhandledException (object sender, UnhandledExceptionEventArgs e)
    {
        // Log non-UI thread exceptions
        if (e.ExceptionObject is Exception ex)
        {
            log.Error ("Unhandled non-UI thread exception", ex);
        }
    }

    // Hidden form that keeps the application running
    private class HiddenForm : Form
    {
        /// <summary>
        /// Forces false whatever visibility is requested, so the form never appears while its
        /// message loop keeps the tray icon working.
        /// </summary>
        protected override void SetVisibleCore (bool value)
        {
            base.SetVisibleCore (false); // Ensure the form is always hidden
        }
    }

    /// <summary>
    /// An open dialog is only raised; otherwise it is shown modally, blocking the caller until it
    /// closes.
    /// </summary>
    private static void ShowVersionUpdateDialog()
    {
        if (_frmVersionUpdate.Visible)
        {
            _frmVersionUpdate.BringToFront();
        }
        else
        {
            _frmVersionUpdate.ShowDialog();
        }
    }
}
