// Stand-in for the ESC/POS library's EPSON command emitter: the bytes of the commands 003 sends.
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace ESCPOS_NET.Emitters;

public class EPSON
{
    private const byte Esc = 0x1B;
    private const byte Gs = 0x1D;

    /// <summary>
    /// GS v 0: the image as a raster bit image, one bit a dot, set where the pixel is dark.
    /// Full density when highDensity is set, else double width and height. Only the raster
    /// command (the legacy one) is written, whatever legacy says.
    /// </summary>
    public byte[] PrintImage(byte[] image, bool highDensity, bool legacy)
    {
        using var pixels = Image.Load<Rgba32>(image);
        var widthBytes = (pixels.Width + 7) / 8;
        var bytes = new List<byte>
        {
            Gs, (byte)'v', (byte)'0', (byte)(highDensity ? 0 : 3),
            (byte)(widthBytes & 0xFF), (byte)(widthBytes >> 8),
            (byte)(pixels.Height & 0xFF), (byte)(pixels.Height >> 8)
        };
        for (var y = 0; y < pixels.Height; y++)
        {
            var row = new byte[widthBytes];
            for (var x = 0; x < pixels.Width; x++)
            {
                var pixel = pixels[x, y];
                var luminance = (pixel.R * 299 + pixel.G * 587 + pixel.B * 114) / 1000;
                if (pixel.A >= 128 && luminance < 128)
                {
                    row[x / 8] |= (byte)(0x80 >> (x % 8));
                }
            }
            bytes.AddRange(row);
        }
        return bytes.ToArray();
    }

    /// <summary>GS V 66 n: feed n lines, then a full cut.</summary>
    public byte[] FullCutAfterFeed(int lineCount)
    {
        return new byte[] { Gs, (byte)'V', 0x42, (byte)lineCount };
    }

    /// <summary>ESC p 0 t1 t2: a drawer kick pulse on pin 2, on for 50 ms and off for 500 ms.</summary>
    public byte[] CashDrawerOpenPin2()
    {
        return new byte[] { Esc, (byte)'p', 0, 25, 250 };
    }
}
