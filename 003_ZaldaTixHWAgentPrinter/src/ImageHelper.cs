using ESCPOS_NET.Utilities;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZaldaTix.HWAgent.Printer
{
    public static class ImageHelper
    {
        // ReSharper disable once InconsistentNaming

        private static readonly PngEncoder PngEncoder = new()
        {
            CompressionLevel = PngCompressionLevel.BestCompression
        };

        private static int GetPrintableWidthInMm(int paperWidthInMm)
        {
            if (PrintableWidthByPaperInMm.TryGetValue(paperWidthInMm, out var printableWidth))
            {
                return printableWidth;
            }

            // Paper widths not in the table are treated as fully printable.
            return paperWidthInMm;
        }

        /// <summary>
        /// Resizes an image to a specified width and maximum height and splits the image
        /// to maximum height chunks. It also greyscales, dithers and increases the contrast of the image
        /// to make it look more like a receipt. Returns the image chunks as a list of binary png data.
        /// </summary>
        public static List<byte[]> ResizeAndSplitImage(byte[] originalImage, int paperWidthInMm = 80,
            // ReSharper disable once InconsistentNaming
            int dpi = 203, int maxHeight = 100, float imageContrast = 1.2f)
        {
            using var image = Image.Load(originalImage);

            var printableWidthInMm = GetPrintableWidthInMm(paperWidthInMm);
            // Converts millimetres to printer dots at 25.4 mm per inch. For example, 80 mm paper
            // gives 72 mm printable, and 72 * 203 / 25.4 = 575.4, which rounds to 575 dots.
            var maxWidth = (int)Math.Round(printableWidthInMm * dpi / 25.4);

            // Grayscale the image first
            image.Mutate(x => x.Grayscale());

            // Resize to printer width, preserving aspect ratio
            if (image.Width > maxWidth)
            {
                // The height is computed in double so the aspect ratio is kept before rounding.
                var newHeight = (double)image.Height * maxWidth / image.Width;
                image.Mutate(x => x.Resize(maxWidth, Convert.ToInt32(newHeight), KnownResamplers.Lanczos3));
            }

            // Contrast is skipped when the value is not positive or is within 0.001 of 1, where it
            // would barely change the image.
            if (imageContrast > 0.0f && Math.Abs(imageContrast - 1.0f) > 0.001f)
            {
                image.Mutate(x => x.Contrast(imageContrast));
            }

            // Dithering runs after contrast so the black and white dots follow the adjusted grey
            // levels.
            image.Mutate(x => x.BinaryDither(KnownDitherings.FloydSteinberg));

            // If image is lower than max height, we print one image
            if (image.Height <= maxHeight)
            {
                using var imageStream = new MemoryStream();
                image.SaveAsPng(imageStream, PngEncoder);
                return new List<byte[]> { imageStream.ToArray() };
            }

            // If image exceeds max height, crop the image and return multiple chunks
            var curY = 0;
            var imgs = new List<byte[]>();
            while (curY < image.Height)
            {
                // Every strip is maxHeight tall except the last, which takes the remaining rows. A
                // height of 250 with maxHeight 100 gives strips of 100, 100 and 50.
                var cropHeight = Math.Min(image.Height - curY, maxHeight);

                using var clone = image.Clone(i =>
                    i.Crop(new Rectangle(0, curY, image.Width, cropHeight)));
                using var ms = new MemoryStream();
                clone.SaveAsPng(ms, PngEncoder);
                imgs.Add(ms.ToArray());
                curY += maxHeight;
            }

            return imgs;
        }

        private static readonly Dictionary<int, int> PrintableWidthByPaperInMm = new()
        {
            [57] = 48,
            [58] = 49,
            [80] = 72
        };
    }
}
