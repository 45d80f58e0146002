// Stand-in for the ESC/POS library's serial printer, over System.IO.Ports.
using System.IO.Ports;

namespace ESCPOS_NET;

public class SerialPrinter : BasePrinter
{
    public SerialPort SerialPort { get; }

    public SerialPrinter(string? portName, int baudRate)
    {
        SerialPort = new SerialPort(portName ?? "", baudRate);
    }

    public override Task WriteAsync(byte[] bytes)
    {
        if (!SerialPort.IsOpen)
        {
            SerialPort.Open();
        }
        SerialPort.Write(bytes, 0, bytes.Length);
        return Task.CompletedTask;
    }

    public override void Dispose()
    {
        SerialPort.Dispose();
    }
}
