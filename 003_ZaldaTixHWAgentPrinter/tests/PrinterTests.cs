/*
 * Runs Printer end to end against FakePrinter listeners on the loopback, a temp file and a USB
 * lookup that finds nothing, and checks the exact bytes each transport gets. Network builds
 * settings that send the base64 Receipt with no chunk delay, so each test changes only the writer,
 * chunk size or data. FakePrinter.Received gives one array a connection, which shows whether a
 * writer reconnects for each write or keeps one connection.
 */
using Microsoft.Extensions.Logging.Abstractions;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace ZaldaTix.HWAgent.Printer.Tests;

public class PrinterTests
{
    /// <summary>
    /// "Hello\nWorld\n" is 12 bytes and ESC d 3 (feed three lines) adds 3, so 15 in all, which a
    /// chunk size of 5 splits into three pieces.
    /// </summary>
    private static readonly byte[] Receipt = "Hello\nWorld\n\x1B\x64\x03"u8.ToArray();

    private static PrinterSettings Network(FakePrinter fakePrinter, string? writer = null) => new()
    {
        IPAddress = "127.0.0.1",
        Port = fakePrinter.Port,
        NetworkPrinterWritterTypeString = writer,
        Data = Convert.ToBase64String(Receipt),
        PrintRawChunkDelay = 0
    };

    [Fact]
    public async Task RawPrint_DefaultWriter_SendsTheDecodedData_InChunksWhenSet()
    {
        using var fakePrinter = new FakePrinter();
        using var printer = new Printer(Network(fakePrinter), NullLogger.Instance);
        await printer.Print("t1");
        // Without a chunk size the whole receipt comes over a single connection.
        Assert.Equal(Receipt, Assert.Single(await fakePrinter.Received(Receipt.Length)));

        using var chunkedPrinter = new FakePrinter();
        // An unknown writer name still gives the connect-write-close writer.
        var settings = Network(chunkedPrinter, "unknown");
        settings.PrintRawChunkSize = 5;
        using var printerInChunks = new Printer(settings, NullLogger.Instance);
        await printerInChunks.Print("t2");
        var chunks = await chunkedPrinter.Received(Receipt.Length);
        // Each 5-byte chunk of the 15 opened its own connection, so there are three arrays.
        Assert.Equal(3, chunks.Count);
        Assert.Equal(Receipt, chunks.SelectMany(c => c).ToArray());
    }

    [Fact]
    public async Task ImagePrint_SendsRasterStripsOfThePaperWidth_ThenTheCut()
    {
        // The left 575 of 1150 columns are black; the expected output is 576 dots (72 bytes) wide
        // and 250 rows high, about half the 1150 x 500 size.
        using var image = new Image<Rgba32>(1150, 500, Color.White);
        for (var x = 0; x < 575; x++)
        {
            for (var y = 0; y < 500; y++)
            {
                image[x, y] = Color.Black;
            }
        }
        using var png = new MemoryStream();
        await image.SaveAsPngAsync(png);

        using var fakePrinter = new FakePrinter();
        var settings = Network(fakePrinter);
        settings.Data = Convert.ToBase64String(png.ToArray());
        settings.IsImage = true;
        settings.PrintImageChunkDelay = 0;
        using var printer = new Printer(settings, NullLogger.Instance);
        await printer.Print("t1");

        // Three 8-byte strip headers, 72 bytes for each of the 250 rows and the 4-byte cut: 24 +
        // 18000 + 4 = 18028 bytes.
        var writes = await fakePrinter.Received(3 * 8 + 72 * 250 + 4);
        // Bytes 6 and 7 hold each strip's row count, low byte first, so the 250 rows go out as
        // 100, 100 and 50.
        Assert.Equal(new[] { 100, 100, 50 }, writes.Take(3).Select(w => w[6] + w[7] * 256));
        foreach (var strip in writes.Take(3))
        {
            // GS v 0 with mode 0, then the width of 72 bytes as low and high byte.
            Assert.Equal(new byte[] { 0x1D, 0x76, 0x30, 0, 72, 0 }, strip[..6]);
            // Each strip is its header plus exactly 72 bytes for each of its rows.
            Assert.Equal(8 + 72 * (strip[6] + strip[7] * 256), strip.Length);
            // The left half of each row is black, the right half white.
            Assert.Equal(new byte[] { 0xFF, 0x00 }, new[] { strip[8 + 10], strip[8 + 60] });
        }
        // GS V 66 with n = 1 feeds one line, then makes the full cut, as a write of its own.
        Assert.Equal(new byte[] { 0x1D, 0x56, 0x42, 1 }, writes[3]);
    }

    [Fact]
    public async Task OpenDrawer_SendsTheDrawerKick()
    {
        using var fakePrinter = new FakePrinter();
        using var printer = new Printer(Network(fakePrinter), NullLogger.Instance);
        await printer.OpenDrawer("t1");
        // ESC p 0 25 250 is the pin 2 drawer kick, sent over one connection.
        Assert.Equal(new byte[] { 0x1B, 0x70, 0, 25, 250 }, Assert.Single(await fakePrinter.Received(5)));
    }

    [Fact]
    public async Task FilePrinter_AndBufferWriter_ReceiveTheBytes()
    {
        var path = Path.GetTempFileName();
        // COM alone makes a File printer on the temp path; the using block disposes it, so its
        // stream closes before the file is read back.
        using (var printer = new Printer(new PrinterSettings { COM = path, Data = Convert.ToBase64String(Receipt) }, NullLogger.Instance))
        {
            await printer.Print("t1");
        }
        Assert.Equal(Receipt, await File.ReadAllBytesAsync(path));
        File.Delete(path);

        using var fakePrinter = new FakePrinter();
        var settings = Network(fakePrinter, "Buffer");
        settings.PrintRawChunkSize = 5;
        using var bufferPrinter = new Printer(settings, NullLogger.Instance);
        await bufferPrinter.Print("t2");
        await bufferPrinter.OpenDrawer("t3");
        // The Buffer writer keeps one connection, so the three chunks and the drawer kick, 15 + 5
        // bytes, all arrive on it.
        Assert.Equal(Receipt.Concat(new byte[] { 0x1B, 0x70, 0, 25, 250 }), Assert.Single(await fakePrinter.Received(Receipt.Length + 5)));
    }

    [Fact]
    public async Task StatusCheckWriter_WritesOnlyToAReadyPrinter()
    {
        // NativePrinter dials port 9100 itself, so each fake must listen there, one at a time.
        var settings = new PrinterSettings { IPAddress = "127.0.0.1", Port = 9100, NetworkPrinterWritterTypeString = "StatusCheck", Data = Convert.ToBase64String(Receipt) };
        // 0x12 for both requests has bit 3 clear and bits 5 and 6 not both set, so the receipt is
        // written.
        using (var ready = new FakePrinter(9100, _ => 0x12))
        using (var printer = new Printer(settings, NullLogger.Instance))
        {
            await printer.Print("t1");
            Assert.Equal(Receipt, Assert.Single(await ready.Received(Receipt.Length)));
        }

        // The paper status 0x72 gives 0x72 & 0x60 = 0x60, so the printer is out of paper.
        using (var paperEnd = new FakePrinter(9100, n => (byte)(n == 4 ? 0x72 : 0x12)))
        using (var printer = new Printer(settings, NullLogger.Instance))
        {
            await Assert.ThrowsAsync<PrinterNotReadyException>(() => printer.Print("t2"));
        }

        // The printer status 0x1A has bit 3 (0x08) set, so the printer is offline.
        using (var offline = new FakePrinter(9100, n => (byte)(n == 1 ? 0x1A : 0x12)))
        using (var printer = new Printer(settings, NullLogger.Instance))
        {
            await Assert.ThrowsAsync<PrinterNotReadyException>(() => printer.Print("t3"));
        }

        // With every fake disposed nothing listens on 9100, and the refused connect becomes
        // PrinterConnectionException.
        using var nothingListening = new Printer(settings, NullLogger.Instance);
        await Assert.ThrowsAsync<PrinterConnectionException>(() => nothingListening.Print("t4"));
    }

    [Fact]
    public async Task Settings_ResolveToTheirTransport()
    {
        // An address without a port matches no transport, so Printer rejects these settings.
        var none = new PrinterSettings { IPAddress = "127.0.0.1", Data = "" };
        Assert.Equal(PrinterType.Unknown, none.PrinterType);
        Assert.Throws<ArgumentException>(() => new Printer(none, NullLogger.Instance));

        Assert.Equal("10.1.2.3:9100", new PrinterSettings { IPAddress = "10.1.2.3", Port = 9100 }.Key);
        // Address and port win over COM.
        Assert.Equal(PrinterType.Network, new PrinterSettings { IPAddress = "10.1.2.3", Port = 9100, COM = "/dev/x" }.PrinterType);
        var file = new PrinterSettings { COM = "/dev/usb/lp0" };
        Assert.Equal((PrinterType.File, "/dev/usb/lp0"), (file.PrinterType, file.Key));
        var usb = new PrinterSettings { Pid = 0x0E15, Vid = 0x04B8, Data = Convert.ToBase64String(Receipt) };
        // The USB key gives both ids in decimal, product first: 0x0E15 is 3605 and 0x04B8 is 1208.
        Assert.Equal((PrinterType.Usb, "usb_3605:1208"), (usb.PrinterType, usb.Key));

        // No USB printer with these ids is plugged in here.
        using var printer = new Printer(usb, NullLogger.Instance);
        // Construction succeeds, because the device is looked up only at the write, which throws.
        await Assert.ThrowsAsync<PrinterConnectionException>(() => printer.Print("t1"));
    }
}
