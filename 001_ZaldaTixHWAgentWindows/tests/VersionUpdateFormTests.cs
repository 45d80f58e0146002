/*
 * Drives the version update dialog against stubbed service and update-server answers and checks
 * which labels and buttons end up visible. ShowChecked opens the form and pumps messages until the
 * check has finished, because its stubs are disposed as soon as it returns.
 */
namespace ZaldaTix.HWAgent.Windows.Tests;

public class VersionUpdateFormTests
{
    /// <summary>
    /// Searches all nested controls; Single throws if the name is missing or appears more than
    /// once.
    /// </summary>
    private static bool Shows(Form form, string name)
    {
        return form.Controls.Find(name, true).Single().Visible;
    }

    /// <summary>Shows the dialog, whose Load checks for updates, and waits until the check is done.</summary>
    private static frmVersionUpdate ShowChecked(string? serviceVersion, string latestVersion, string lastCompatibleVersion)
    {
        // A null service version leaves the service port unanswered, so the current-version
        // request fails.
        using var service = serviceVersion == null ? null : WebStub.Json(WebStub.Service, $"{{\"version\": \"{serviceVersion}\"}}");
        using var updateServer = WebStub.Versions(latestVersion, lastCompatibleVersion);
        var form = new frmVersionUpdate();
        form.Show();
        var latestLabel = form.Controls.Find("lblLatestVersion", true).Single();
        // Pumps messages for up to 20 seconds, until the load error shows or the latest-version
        // label leaves both of its placeholder texts.
        for (var deadline = DateTime.Now.AddSeconds(20); DateTime.Now < deadline && !Shows(form, "lblLoadError") && latestLabel.Text is "Loading..." or "-";)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return form;
    }

    /// <summary>
    /// Rows: the same version is up to date; an older one offers the update; one older than the
    /// last compatible version 1.2.0 also shows the compatibility warning; no service shows the
    /// load error and the Check button.
    /// </summary>
    [Theory]
    [InlineData("1.2.0.0", "1.2.0", "1.0.0", "lblUpToDate", "btnUpdate btnSkipThisVersion lblCompatWarning lblLoadError btnCheck")]
    [InlineData("1.1.14.0", "1.2.0", "1.0.0", "btnUpdate btnSkipThisVersion", "lblUpToDate lblCompatWarning lblLoadError btnCheck")]
    [InlineData("1.1.14.0", "1.3.0", "1.2.0", "lblCompatWarning btnUpdate btnSkipThisVersion", "lblUpToDate lblLoadError btnCheck")]
    [InlineData(null, "1.2.0", "1.0.0", "lblLoadError btnCheck", "lblUpToDate btnUpdate btnSkipThisVersion lblCompatWarning")]
    public void CheckForUpdate_ShowsWhatTheVersionsCallFor(string? serviceVersion, string latestVersion, string lastCompatibleVersion, string shown, string hidden)
    {
        using var form = ShowChecked(serviceVersion, latestVersion, lastCompatibleVersion);
        Assert.All(shown.Split(' '), name => Assert.True(Shows(form, name), name + " is hidden"));
        Assert.All(hidden.Split(' '), name => Assert.False(Shows(form, name), name + " is shown"));
        Assert.Equal(serviceVersion ?? "-", form.Controls.Find("lblCurrentVersion", true).Single().Text);
    }

    [Fact]
    public void SkipThisVersion_StoresTheLatestVersion()
    {
        using var form = ShowChecked("1.1.14.0", "1.2.1", "1.0.0");
        ((Button)form.Controls.Find("btnSkipThisVersion", true).Single()).PerformClick();
        Assert.Equal("1.2.1", Settings.Default.SkippedVersion);
    }
}
