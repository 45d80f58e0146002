using System.Net.Sockets;
using ESCPOS_NET;
using Microsoft.Extensions.Logging;

namespace ZaldaTix.HWAgent.Printer;

/// <summary>
/// The StatusCheck writer: for each write it connects to the printer's raw port, asks for its
/// real-time status (DLE EOT) and writes only to a printer that is online and has paper.
/// </summary>
public class NativePrinter : BasePrinter
{
    private const int RawPort = 9100;
    private static readonly TimeSpan StatusTimeout = TimeSpan.FromSeconds(5);

    private readonly string _ipAddress;
    private readonly ILogger _logger;

    public string TraceId { get; set; } = "";

    public NativePrinter(string ipAddress, ILogger logger)
    {
        _ipAddress = ipAddress;
        _logger = logger;
    }

    public override async Task WriteAsync(byte[] bytes)
    {
        using var client = new TcpClient();
        NetworkStream stream;
        byte printerStatus;
        byte paperStatus;
        try
        {
            using var timeout = new CancellationTokenSource(StatusTimeout);
            await client.ConnectAsync(_ipAddress, RawPort, timeout.Token);
            stream = client.GetStream();
            printerStatus = await ReadStatusAsync(stream, 1, timeout.Token);
            paperStatus = await ReadStatusAsync(stream, 4, timeout.Token);
        }
        catch (Exception ex) when (ex is SocketException or IOException or OperationCanceledException)
        {
            _logger.LogError("[tid:{traceId}] Printer {ipAddress}:{port} not reachable: {message}", TraceId, _ipAddress, RawPort, ex.Message);
            throw new PrinterConnectionException($"Printer {_ipAddress}:{RawPort} did not answer: {ex.Message}");
        }

        _logger.LogInformation("[tid:{traceId}] Printer status {printerStatus:X2}, paper status {paperStatus:X2}", TraceId, printerStatus, paperStatus);

        // DLE EOT 1 sets bit 3 while the printer is offline; DLE EOT 4 sets bits 5 and 6 at paper end.
        if ((printerStatus & 0x08) != 0)
        {
            throw new PrinterNotReadyException($"Printer {_ipAddress} is offline.");
        }
        if ((paperStatus & 0x60) == 0x60)
        {
            throw new PrinterNotReadyException($"Printer {_ipAddress} is out of paper.");
        }

        await stream.WriteAsync(bytes);
    }

    private static async Task<byte> ReadStatusAsync(NetworkStream stream, byte function, CancellationToken cancellationToken)
    {
        await stream.WriteAsync(new byte[] { 0x10, 0x04, function }, cancellationToken);
        var status = new byte[1];
        if (await stream.ReadAsync(status, cancellationToken) == 0)
        {
            throw new IOException("The connection closed before the status came.");
        }
        return status[0];
    }
}
