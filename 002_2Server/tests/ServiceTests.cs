/*
 * Runs the service in memory through one shared WebApplicationFactory. It checks the version
 * endpoint, print and drawer requests against a fake network printer, the printer lists on both
 * pages, and the 400 and 503 answers for printers that are malformed or unreachable.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using ZaldaTix.HWAgent.Printer;
using ZaldaTix.HWAgent.Printer.Tests;
using ZaldaTix.HWAgent.Services;

namespace ZaldaTix.HWAgent.Tests;

public class ServiceTests : IClassFixture<WebApplicationFactory<Program>>
{
    private static readonly byte[] Receipt = "Hello\n"u8.ToArray();
    private readonly WebApplicationFactory<Program> _factory;

    public ServiceTests(WebApplicationFactory<Program> factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task Version_IsTheServiceAssemblyVersion()
    {
        var answer = await _factory.CreateClient().GetFromJsonAsync<Dictionary<string, string>>("/system/version");
        // Must equal the version set on the service assembly.
        Assert.Equal("1.1.14.0", answer!["version"]);
    }

    [Fact]
    public async Task Print_ReachesThePrinter_AndBothPagesListIt()
    {
        using var fakePrinter = new FakePrinter();
        var client = _factory.CreateClient();
        // The receipt travels Base64-encoded in Data; the fake printer must get it back as exactly
        // one received item.
        var response = await client.PostAsJsonAsync("/printer/print",
            new { IPAddress = "127.0.0.1", Port = fakePrinter.Port, Data = Convert.ToBase64String(Receipt) });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal(Receipt, Assert.Single(await fakePrinter.Received(Receipt.Length)));

        // A job whose printer is never written to still records its Key, which shows the USB rendering.
        await _factory.Services.GetRequiredService<PrinterService>().RunAsync(new PrinterSettings { Pid = 3605, Vid = 1208 }, _ => Task.CompletedTask);

        // Both pages list a network printer by its address and port.
        var printerLine = $"IP Address : 127.0.0.1 / Port : {fakePrinter.Port}";
        Assert.Contains(printerLine, await client.GetStringAsync("/"));
        var systemPage = await client.GetStringAsync("/SystemInformation");
        Assert.Contains(printerLine, systemPage);
        Assert.Matches(@"Connection Type :\s*</div>\s*<div class=""col col-md-4"">\s*Network", systemPage);
        // The USB job's Pid 3605 is shown in hex and in decimal: 3605 = 14 × 256 + 21 = 0x0E15.
        Assert.Contains("Product ID : 0x0E15 (3605)", systemPage);
    }

    [Fact]
    public async Task OpenDrawer_ReachesThePrinter()
    {
        using var fakePrinter = new FakePrinter();
        var response = await _factory.CreateClient().PostAsJsonAsync("/printer/opendrawer", new { IPAddress = "127.0.0.1", Port = fakePrinter.Port });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // The drawer command must arrive as exactly these five bytes, in one received item.
        Assert.Equal(new byte[] { 0x1B, 0x70, 0, 25, 250 }, Assert.Single(await fakePrinter.Received(5)));
    }

    [Fact]
    public async Task Print_WithoutTransport_Is400_AndWithoutReadyPrinter_Is503()
    {
        var client = _factory.CreateClient();
        // Without a Port no transport is resolved, which PrinterController turns into 400.
        var noTransport = await client.PostAsJsonAsync("/printer/print", new { IPAddress = "127.0.0.1", Data = "" });
        Assert.Equal(HttpStatusCode.BadRequest, noTransport.StatusCode);
        Assert.Contains("did not resolve to any printer transport", await noTransport.Content.ReadAsStringAsync());

        var nothingOn9100 = await client.PostAsJsonAsync("/printer/print",
            new { IPAddress = "127.0.0.1", Port = 9100, NetworkPrinterWritterType = "StatusCheck", Data = Convert.ToBase64String(Receipt) });
        Assert.Equal(HttpStatusCode.ServiceUnavailable, nothingOn9100.StatusCode);
        Assert.Contains("did not answer", await nothingOn9100.Content.ReadAsStringAsync());
    }
}
