/*
 * Prints or opens the cash drawer under a trace id, and takes new settings.
 */
namespace ZaldaTix.HWAgent.Printer;

public interface IPrinter
{
    Task Print(string traceId);

    Task OpenDrawer(string traceId);

    void UpdateSettings(PrinterSettings printerSettings);
}
