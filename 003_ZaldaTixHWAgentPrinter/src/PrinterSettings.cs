/*
 * Holds one printer's connection fields, job payload and print-tuning values, read from and
 * written to JSON. Key and PrinterType are computed from the connection fields and left out of
 * JSON. The writer type is stored as a string and parsed on each read. ToString serialises the
 * same JSON shape, so the computed properties never appear in it.
 */
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZaldaTix.HWAgent.Printer;

public class PrinterSettings
{
    public string? Name { get; set; } = null;
    public string? UniqueID { get; set; }
    public string? PrinterID { get; set; }
    [JsonIgnore]
    public string Key
    {
        // Identifies the connection by its transport fields. A network printer gives IP:port, a
        // USB printer gives usb_ followed by Pid:Vid, and a Windows-driver printer gives windrv_
        // plus its name.
        get
        {
            if (PrinterType == PrinterType.Network)
            {
                return $"{IPAddress}:{Port}";
            }
            
            if (PrinterType == PrinterType.Serial)
            {
                return $"{COM}:{BaudRate}";
            }
            
            if (PrinterType == PrinterType.File)
            {
                return COM ?? "";
            }
            
            if (PrinterType == PrinterType.Usb)
            {
                return $"usb_{Pid}:{Vid}";
            }
            
            if (PrinterType == PrinterType.WindowsDriver)
            {
                return "windrv_" + WindowsPrinterName;
            }
            
            return null;
        }
    }
    [JsonIgnore]
    public PrinterType PrinterType
    {
        // Checked in a fixed order. A non-blank IP address with a port wins even when COM or USB
        // ids are also set, and a non-blank COM rules out USB and WindowsDriver.
        get
        {
            if (!string.IsNullOrWhiteSpace(IPAddress) && 
                Port != null)
            {
                return PrinterType.Network;
            }

            // On an OS that is neither Windows nor Linux, a set COM skips the other branches and
            // the result is Unknown.
            if (!string.IsNullOrWhiteSpace(COM))
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return PrinterType.Serial;
                }
                
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    return PrinterType.File;
                }
            }
            else if (Pid != null && Vid != null)
            {
                return PrinterType.Usb;
            }
            else if (!string.IsNullOrWhiteSpace(WindowsPrinterName))
            {
                return PrinterType.WindowsDriver;
            }
            
            return PrinterType.Unknown;
        }
    }

    public string? IPAddress { get; set; }
    public int? Port { get; set; }
    [JsonPropertyName("NetworkPrinterWritterType")]
    public string? NetworkPrinterWritterTypeString { get; set; } = null;
    [JsonIgnore]
    public NetworkPrinterWritterType? NetworkPrinterWritterType
    {
        get
        {
            // Enum.TryParse is case-sensitive by default and also accepts numeric strings; null or
            // unmatched text gives null.
            if (Enum.TryParse<NetworkPrinterWritterType>(NetworkPrinterWritterTypeString, out var result))
            {
                return result;
            }
            
            return null;
        }
    }
    public int? PrintCoolDownDelay { get; set; } = null;
    
    public string? COM { get; set; }
    /// <summary>
    /// Used only by the serial transport and by Key; the Linux file-device path ignores it.
    /// </summary>
    public int BaudRate { get; set; } = 115200;
    public int? Pid { get; set; } = null;
    public int? Vid { get; set; } = null;
    
    public string? WindowsPrinterName { get; set; } = null;
    
    /// <summary>
    /// Payload as Base64 text; IsImage chooses whether it is sent raw or converted to an image.
    /// </summary>
    public string? Data { get; set; }
    public bool IsImage { get; set; }
    
    public bool Cutting { get; set; } = true;
    public int PaperWidthInMm { get; set; } = 80;
    public int PrinterDpi { get; set; } = 203;
    public float ImageContrast { get; set; } = 1.2f;
    public int PrintImageChunkHeight { get; set; } = 100;
    /// <summary>
    /// Delays are in milliseconds, as passed to Task.Delay.
    /// </summary>
    public int? PrintImageChunkDelay { get; set; } = 100;
    /// <summary>
    /// Null turns raw chunking off, so the whole payload goes out in one write.
    /// </summary>
    public int? PrintRawChunkSize { get; set; } = null;
    public int? PrintRawChunkDelay { get; set; } = 100;
    
    public Guid? LocationID { get; set; }

    public override string ToString()
    {
        return JsonSerializer.Serialize(this);
    }
}
