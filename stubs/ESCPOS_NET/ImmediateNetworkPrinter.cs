// Stand-in for the ESC/POS library's immediate network printer: connect, write, close, for each write.
using ESCPOS_NET.Utilities;

namespace ESCPOS_NET;

public interface IImmediatePrinter
{
    Task WriteAsync(byte[] bytes);
}

public class ImmediateNetworkPrinterSettings
{
    public string ConnectionString { get; set; } = "";
}

public class ImmediateNetworkPrinter : IImmediatePrinter
{
    private readonly ImmediateNetworkPrinterSettings _settings;

    public ImmediateNetworkPrinter(ImmediateNetworkPrinterSettings settings)
    {
        _settings = settings;
    }

    public async Task WriteAsync(byte[] bytes)
    {
        using var client = await Endpoint.ConnectAsync(_settings.ConnectionString);
        await client.GetStream().WriteAsync(bytes);
    }
}
