/*
 * Sends print jobs and cash-drawer commands to one receipt printer over the transport its settings
 * describe. The constructor picks a transport from PrinterSettings.PrinterType and, for network
 * printers, from the writer type. Every later write goes through WriteAsync, which uses the
 * immediate network printer when one was built. Print decodes the Base64 Data, then either sends
 * it raw in optional chunks or turns it into image strips sent as ESC/POS image commands,
 * optionally followed by a cut. Settings sit in a holder that UpdateSettings replaces, so each job
 * reads the current values while the transport stays the same.
 */
using System.Collections.Concurrent;
using System.IO.Ports;
using ESCPOS_NET;
using ESCPOS_NET.Emitters;
using Microsoft.Extensions.Logging;

namespace ZaldaTix.HWAgent.Printer;

public class Printer : IPrinter, IDisposable
{
    public static ConcurrentDictionary<string, SemaphoreSlim> Semaphores = new();
    
    private readonly SettingsHolder _settingsHolder;

    /// <summary>
    /// Read on every access, so values replaced through UpdateSettings apply to the next job
    /// without rebuilding the printer.
    /// </summary>
    private PrinterSettings _printerSettings => _settingsHolder.Value;
    /// <summary>
    /// The constructor sets one of these two fields. _printer is used for buffered network,
    /// status-check, serial, file and USB transports, and _immediatePrinter for the other network
    /// writer types.
    /// </summary>
    private readonly BasePrinter _printer;
    private readonly IImmediatePrinter? _immediatePrinter;
    private readonly ILogger _logger;

    /// <summary>
    /// Null unless the transport is a serial printer.
    /// </summary>
    public SerialPort? SerialPort => (_printer as SerialPrinter)?.SerialPort;

    private readonly EPSON _printerCommand;
    
    public Printer(PrinterSettings printerSettings, ILogger logger)
    {
        _settingsHolder = new SettingsHolder { Value = printerSettings };
        _logger = logger;

        switch (_printerSettings.PrinterType)
        {
            case PrinterType.Network:
                // An absent or unparsable writer type arrives as null, and GetValueOrDefault turns
                // it into the enum's zero value. Any value other than Buffer or StatusCheck goes
                // to the immediate printer.
                switch (_printerSettings.NetworkPrinterWritterType.GetValueOrDefault())
                {
                    case NetworkPrinterWritterType.Buffer:
                        _printer = new NetworkPrinter(settings: new NetworkPrinterSettings
                        {
                            ConnectionString = $"{_printerSettings.IPAddress}:{_printerSettings.Port}"
                        });
                        break;
                    case NetworkPrinterWritterType.StatusCheck:
                        // Only the address is passed here, so the configured Port is not used by
                        // this transport.
                        _printer = new NativePrinter(_printerSettings.IPAddress ?? "", _logger);
                        break;
                    default:
                        _immediatePrinter = new ImmediateNetworkPrinter(settings: new ImmediateNetworkPrinterSettings
                        {
                            ConnectionString = $"{_printerSettings.IPAddress}:{_printerSettings.Port}"
                        });
                        break;
                }
                break;
            case PrinterType.Serial:
                _printer = new SerialPrinter(
                    portName: _printerSettings.COM,
                    baudRate: _printerSettings.BaudRate
                );
                break;
            case PrinterType.File:
                // On Linux a COM setting is treated as a device file path rather than a serial
                // port name.
                _printer = new FilePrinter(filePath: _printerSettings.COM, false);
                break;
            case PrinterType.Usb:
                // PrinterType is Usb only when both Pid and Vid are set, so these Value reads
                // cannot hit null on this path.
                _printer = new UsbPrinter(_printerSettings.Pid!.Value, _printerSettings.Vid!.Value);
                break;
        }

        _printerCommand = new EPSON();

        // WindowsDriver and Unknown types match no case above, reach this check with both fields
        // null and throw.
        if (_printer == null && _immediatePrinter == null)
        {
            throw new ArgumentException(
                $"PrinterSettings for '{_printerSettings.Key}' did not resolve to any printer transport. " +
                $"Provide a valid IPAddress+Port, COM port, or USB Pid+Vid.",
                nameof(printerSettings));
        }
    }

    public void UpdateSettings(PrinterSettings printerSettings)
    {
        // Only the holder's value changes. The transport built in the constructor keeps the
        // address, port or device it was created with.
        _settingsHolder.Value = printerSettings;
    }
    
    public async Task Print(string traceId)
    {
        // Data must hold Base64 text; invalid text throws FormatException before anything is
        // written.
        var bytes = Convert.FromBase64String(_printerSettings.Data);
        
        _logger.LogInformation("[tid:{traceId}] Starting print job", traceId);
        
        if (_printerSettings.IsImage)
        {
            await PrintImageAsync(bytes, traceId);
        }
        else
        {
            await PrintRawAsync(bytes, traceId);
        }
        
        _logger.LogInformation("[tid:{traceId}] Print job complete", traceId);
    }
    
    private async Task PrintRawAsync(byte[] data, string traceId)
    {
        var chunkSize = _printerSettings.PrintRawChunkSize;
        var chunkDelay = _printerSettings.PrintRawChunkDelay;

        // With no chunk size, or data no larger than one chunk, everything goes out in a single
        // write with no delay.
        if (chunkSize == null || data.Length <= chunkSize.Value)
        {
            _logger.LogInformation("[tid:{traceId}] Writing {bytes:N0} bytes", traceId, data.Length);
            await WriteAsync(data, traceId);
            _logger.LogInformation("[tid:{traceId}] Write complete", traceId);
            return;
        }

        // Example: 250 bytes with a chunk size of 100 gives Ceiling(2.5) = 3 chunks at offsets 0,
        // 100 and 200, the last one 50 bytes long.
        var totalChunks = (int)Math.Ceiling((double)data.Length / chunkSize.Value);
        
        _logger.LogInformation("[tid:{traceId}] Writing {bytes:N0} bytes in {chunks} chunk(s) of {chunkSize:N0} bytes each",
            traceId, data.Length, totalChunks, chunkSize.Value);
        
        for (int offset = 0; offset < data.Length; offset += chunkSize.Value)
        {
            var length = Math.Min(chunkSize.Value, data.Length - offset);
            _logger.LogInformation("[tid:{traceId}] Writing raw chunk {current}/{total} ({bytes:N0} bytes)",
                traceId, offset / chunkSize.Value + 1, totalChunks, length);
            await WriteAsync(data[offset..(offset + length)], traceId);

            // The delay runs only between chunks. In the 250-byte example it runs after offsets 0
            // and 100, but not after the chunk at 200, because 300 is not below 250.
            if (offset + chunkSize.Value < data.Length && chunkDelay != null)
            {
                await Task.Delay(chunkDelay.Value);
            }
        }
        
        _logger.LogInformation("[tid:{traceId}] Write complete", traceId);
    }
    
    private async Task PrintImageAsync(byte[] data, string traceId)
    {
        // Strips are built from the paper width, DPI, strip height and contrast settings, and each
        // returned byte array is sent as its own image command.
        var imageChunks = ImageHelper.ResizeAndSplitImage(
            data,
            _printerSettings.PaperWidthInMm,
            _printerSettings.PrinterDpi, 
            _printerSettings.PrintImageChunkHeight,
            _printerSettings.ImageContrast
        );
        
        _logger.LogInformation(
            "[tid:{traceId}] Image resized and split into {count} chunk(s) with a total size of {totalSize:N0} bytes",
            traceId,
            imageChunks.Count, 
            imageChunks.Sum(c => c.Length)
        );
        
        for (int i = 0; i < imageChunks.Count; i++)
        {
            _logger.LogInformation("[tid:{traceId}] Printing image chunk {current}/{total}",
                traceId, i + 1, imageChunks.Count);
            await PrintImageChunkAsync(imageChunks[i], traceId);

            // Unlike the raw path, a positive delay also follows the last strip, before any cut.
            if (_printerSettings.PrintImageChunkDelay != null)
            {
                if (_printerSettings.PrintImageChunkDelay.Value > 0)
                {
                    await Task.Delay(_printerSettings.PrintImageChunkDelay.Value);
                }
            }
        }

        // Only image jobs are cut; the raw path sends no cut command.
        if (_printerSettings.Cutting)
        {
            await CutPaperAsync(traceId);
        }
    }

    private async Task PrintImageChunkAsync(byte[] value, string traceId)
    {
        _logger.LogInformation("[tid:{traceId}] Writing {bytes:N0} bytes", traceId, value.Length);
        await WriteAsync(_printerCommand.PrintImage(value, true, true), traceId);
        _logger.LogInformation("[tid:{traceId}] Write complete", traceId);
    }

    private async Task CutPaperAsync(string traceId)
    {
        _logger.LogInformation("[tid:{traceId}] Sending cut command", traceId);
        await WriteAsync(_printerCommand.FullCutAfterFeed(1), traceId);
        _logger.LogInformation("[tid:{traceId}] Cut command complete", traceId);
    }

    public async Task OpenDrawer(string traceId)
    {
        _logger.LogInformation("[tid:{traceId}] Sending open drawer command", traceId);
        await WriteAsync(_printerCommand.CashDrawerOpenPin2(), traceId);
        _logger.LogInformation("[tid:{traceId}] Open drawer command complete", traceId);
    }
    
    private Task WriteAsync(byte[] data, string traceId)
    {
        // The trace id is set just before each write, so the native printer holds the current
        // job's id while it writes.
        if (_printer is NativePrinter nativePrinter)
        {
            nativePrinter.TraceId = traceId;
        }
        
        // If both fields were set the immediate printer would win, but the constructor sets only
        // one of them.
        return _immediatePrinter != null
            ? _immediatePrinter.WriteAsync(data)
            : _printer.WriteAsync(data);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Null-conditional because the immediate-printer network writer types leave _printer null.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        _printer?.Dispose();
    }
    
    /// <summary>
    /// Reference wrapper that lets UpdateSettings replace the settings object while _settingsHolder
    /// itself stays readonly.
    /// </summary>
    private sealed class SettingsHolder
    {
        public PrinterSettings Value = null!;
    }
}
