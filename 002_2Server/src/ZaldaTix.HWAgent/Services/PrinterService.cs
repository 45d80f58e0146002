using System.Collections.Concurrent;
using ZaldaTix.HWAgent.Printer;

namespace ZaldaTix.HWAgent.Services;

/// <summary>
/// Keeps one printer per PrinterSettings.Key, runs one job at a time per printer and remembers
/// when each printer last finished a job.
/// </summary>
public class PrinterService
{
    private readonly ConcurrentDictionary<string, Printer.Printer> _printers = new();
    private readonly ConcurrentDictionary<string, DateTime> _lastJobTimes = new();
    private readonly ILogger<Printer.Printer> _logger;

    public PrinterService(ILogger<Printer.Printer> logger)
    {
        _logger = logger;
    }

    /// <summary>Each printer's Key with the time of its last successful job.</summary>
    public Dictionary<string, DateTime> LastJobTimes => new(_lastJobTimes);

    public async Task RunAsync(PrinterSettings printerSettings, Func<IPrinter, Task> job)
    {
        // A Key of settings that resolve to no printer is null; the Printer constructor refuses them.
        var key = printerSettings.Key ?? "";
        var semaphore = Printer.Printer.Semaphores.GetOrAdd(key, _ => new SemaphoreSlim(1, 1));
        await semaphore.WaitAsync();
        try
        {
            if (_printers.TryGetValue(key, out var printer))
            {
                printer.UpdateSettings(printerSettings);
            }
            else
            {
                printer = new Printer.Printer(printerSettings, _logger);
                _printers[key] = printer;
            }

            await job(printer);
            _lastJobTimes[key] = DateTime.Now;

            if (printerSettings.PrintCoolDownDelay != null)
            {
                await Task.Delay(printerSettings.PrintCoolDownDelay.Value);
            }
        }
        finally
        {
            semaphore.Release();
        }
    }
}
