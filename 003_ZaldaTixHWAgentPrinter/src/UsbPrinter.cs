using ESCPOS_NET;

namespace ZaldaTix.HWAgent.Printer;

/// <summary>
/// Writes to the USB printer with the given product and vendor id, found at each write. On Linux
/// the usblp driver lists each USB printer as /sys/class/usbmisc/lpN and serves it at /dev/usb/lpN.
/// </summary>
public class UsbPrinter : BasePrinter
{
    private const string UsbPrinterClass = "/sys/class/usbmisc";

    private readonly int _pid;
    private readonly int _vid;

    public UsbPrinter(int pid, int vid)
    {
        _pid = pid;
        _vid = vid;
    }

    public override async Task WriteAsync(byte[] bytes)
    {
        await using var stream = new FileStream(FindDevicePath(), FileMode.Open, FileAccess.Write);
        await stream.WriteAsync(bytes);
    }

    private string FindDevicePath()
    {
        var entries = Directory.Exists(UsbPrinterClass)
            ? Directory.EnumerateFileSystemEntries(UsbPrinterClass, "lp*")
            : Enumerable.Empty<string>();
        foreach (var entry in entries)
        {
            // The entry's "device" is the USB interface; its parent is the USB device with the ids.
            var lp = Directory.ResolveLinkTarget(entry, true)?.FullName ?? entry;
            var usbDevice = Path.GetDirectoryName(Directory.ResolveLinkTarget(Path.Combine(lp, "device"), true)?.FullName);
            if (usbDevice != null && ReadId(usbDevice, "idProduct") == _pid && ReadId(usbDevice, "idVendor") == _vid)
            {
                return Path.Combine("/dev/usb", Path.GetFileName(entry));
            }
        }

        throw new PrinterConnectionException($"No USB printer with product id {_pid} and vendor id {_vid} was found.");
    }

    private static int? ReadId(string usbDevice, string name)
    {
        var path = Path.Combine(usbDevice, name);
        return File.Exists(path) ? Convert.ToInt32(File.ReadAllText(path).Trim(), 16) : null;
    }
}
