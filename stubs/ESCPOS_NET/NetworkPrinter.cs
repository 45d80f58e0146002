// Stand-in for the ESC/POS library's network printer: one TCP connection kept open and written
// through, connected again when it dropped.
using System.Net.Sockets;
using ESCPOS_NET.Utilities;

namespace ESCPOS_NET;

public class NetworkPrinterSettings
{
    public string ConnectionString { get; set; } = "";
}

public class NetworkPrinter : BasePrinter
{
    private readonly NetworkPrinterSettings _settings;
    private TcpClient? _client;

    public NetworkPrinter(NetworkPrinterSettings settings)
    {
        _settings = settings;
    }

    public override async Task WriteAsync(byte[] bytes)
    {
        try
        {
            await (await GetStreamAsync()).WriteAsync(bytes);
        }
        catch (IOException)
        {
            // The printer closed the connection since the last write: connect again once.
            _client?.Dispose();
            _client = null;
            await (await GetStreamAsync()).WriteAsync(bytes);
        }
    }

    private async Task<NetworkStream> GetStreamAsync()
    {
        if (_client is not { Connected: true })
        {
            _client?.Dispose();
            _client = await Endpoint.ConnectAsync(_settings.ConnectionString);
        }
        return _client.GetStream();
    }

    public override void Dispose()
    {
        _client?.Dispose();
    }
}
