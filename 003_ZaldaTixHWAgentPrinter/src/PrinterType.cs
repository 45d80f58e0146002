/*
 * Transports a PrinterSettings resolves to; Unknown means none matched.
 */
namespace ZaldaTix.HWAgent.Printer;

public enum PrinterType
{
    Unknown,
    Network,
    Serial,
    File,
    Usb,
    WindowsDriver
}
