/*
 * Tests UpdateChecker's download against a local stub on the update server port. Each test
 * subscribes to DownloadProgressChanged and DownloadCompleted before awaiting DownloadAndInstall,
 * then checks the completion arguments. The cases are a download that ends by running the
 * installer, a cancel from the first progress handler, and a 404 that both throws and completes as
 * a failure.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using Microsoft.CSharp;

namespace ZaldaTix.HWAgent.Windows.Tests;

public class UpdateCheckerTests
{
    [Fact]
    public async Task DownloadsTheInstallerWithProgress_ThenStartsIt()
    {
        // The installer: a program that leaves a file behind when it runs.
        var ran = Path.Combine(Path.GetTempPath(), $"installer-ran-{Guid.NewGuid()}");
        // The compiled program writes "installed" to the ran path, which is embedded as a verbatim
        // string, so that file appearing proves the downloaded bytes were run.
        var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
            new CompilerParameters { GenerateExecutable = true, OutputAssembly = ran + ".exe" },
            $"class Installer {{ static void Main() {{ System.IO.File.WriteAllText(@\"{ran}\", \"installed\"); }} }}");
        var installer = File.ReadAllBytes(compiled.PathToAssembly);
        using var updateServer = new WebStub(WebStub.UpdateServer, path => path == "/download/1.2.0" ? installer : null);

        var updateChecker = new UpdateChecker();
        var progress = new List<DownloadProgressChangedEventArgs>();
        AsyncCompletedEventArgs? completed = null;
        updateChecker.DownloadProgressChanged += (_, e) => progress.Add(e);
        updateChecker.DownloadCompleted += (_, e) => completed = e;
        await updateChecker.DownloadAndInstall(new Version(1, 2, 0, 7));

        Assert.Null(completed!.Error);
        Assert.False(completed.Cancelled);
        // The last progress event must report 100 percent, with received and total bytes both
        // equal to the installer's size.
        Assert.Equal((100, installer.Length, installer.Length), (progress.Last().ProgressPercentage, progress.Last().BytesReceived, progress.Last().TotalBytesToReceive));
        // Polls at most 200 times with 50 ms between tries, about 10 seconds, since the installer
        // runs as its own process and may finish after DownloadAndInstall returns.
        for (var waited = 0; waited < 200 && !File.Exists(ran); waited++)
        {
            await Task.Delay(50);
        }
        Assert.Equal("installed", File.ReadAllText(ran));
    }

    [Fact]
    public async Task CancelDuringTheDownload_CompletesAsCancelled()
    {
        // A 20,000,000-byte body keeps the download running long enough for the first progress
        // handler to cancel it.
        using var updateServer = new WebStub(WebStub.UpdateServer, _ => new byte[20_000_000]);
        var updateChecker = new UpdateChecker();
        var progressEvents = 0;
        AsyncCompletedEventArgs? completed = null;
        updateChecker.DownloadProgressChanged += (_, _) =>
        {
            progressEvents++;
            updateChecker.CancelDownload();
        };
        updateChecker.DownloadCompleted += (_, e) => completed = e;
        await updateChecker.DownloadAndInstall(new Version(1, 2, 0));

        Assert.True(completed!.Cancelled);
        Assert.IsAssignableFrom<OperationCanceledException>(completed.Error);
        Assert.Equal(1, progressEvents);
    }

    [Fact]
    public async Task InstallerNotFound_CompletesAsAFailure()
    {
        using var updateServer = new WebStub(WebStub.UpdateServer, _ => null);
        var updateChecker = new UpdateChecker();
        AsyncCompletedEventArgs? completed = null;
        updateChecker.DownloadCompleted += (_, e) => completed = e;
        await Assert.ThrowsAsync<HttpRequestException>(() => updateChecker.DownloadAndInstall(new Version(1, 2, 0)));

        Assert.False(completed!.Cancelled);
        Assert.IsType<HttpRequestException>(completed.Error);
    }
}
