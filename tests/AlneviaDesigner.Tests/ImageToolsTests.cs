/*
 * Tests ImageTools' file helpers directly, without the designer window. VerifyChecksum is called
 * on files that are present or absent. LoadSquareBitmap is fed PNG and BMP images painted in four
 * coloured quarters, so that the scale and placement of the result can be read from sampled
 * pixels. Each case writes to a fresh temporary path and deletes it in finally.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

public class ImageToolsTests
{
    /// <summary>
    /// Listed in the order q runs from 0 to 3: top left, top right, bottom left, bottom right.
    /// </summary>
    private static readonly Color[] Quadrants = { Color.FromArgb(220, 30, 30), Color.FromArgb(30, 200, 40), Color.FromArgb(20, 40, 210), Color.FromArgb(230, 220, 20) };

    private static string TempPath(string extension)
    {
        // A GUID per call keeps the paths of different cases and runs apart.
        return Path.Combine(Path.GetTempPath(), "imagetools-" + Guid.NewGuid().ToString("N") + extension);
    }

    /// <summary>An image in four coloured quarters: top left, top right, bottom left, bottom right.</summary>
    private static void WriteQuadrantImage(string path, int width, int height)
    {
        using (Bitmap image = new Bitmap(width, height, PixelFormat.Format24bppRgb))
        {
            using (Graphics g = Graphics.FromImage(image))
            {
                for (int q = 0; q < 4; q++)
                {
                    using (SolidBrush brush = new SolidBrush(Quadrants[q]))
                    {
                        // q % 2 picks the column and q < 2 the row. width - width / 2 covers the
                        // extra pixel of an odd size: width 5 gives a left block 3 wide from 0 and
                        // a right block 3 wide from 2.
                        g.FillRectangle(brush, q % 2 == 0 ? 0 : width / 2, q < 2 ? 0 : height / 2, width - width / 2, height - height / 2);
                    }
                }
            }
            // The format follows the extension, so ".bmp" cases really read a BMP.
            image.Save(path, path.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Bmp);
        }
    }

    private static void AssertColor(Color expected, Color actual, int x, int y)
    {
        string where = "(" + x + "," + y + ") " + actual;
        // Allows a difference of 3 per channel for scaling blur; alpha is not compared.
        Assert.True(Math.Abs(expected.R - actual.R) <= 3 && Math.Abs(expected.G - actual.G) <= 3 && Math.Abs(expected.B - actual.B) <= 3, where);
    }

    [Theory]
    [InlineData("match", 28)]
    [InlineData("wrong", 27)]
    [InlineData("missing", 28)]
    public void ChecksumVerificationReturns(string kind, int expected)
    {
        string path = TempPath(".bin");
        if (kind != "missing")
        {
            File.WriteAllBytes(path, new byte[] { 10, 3, 7 });
        }
        try
        {
            // No assertion follows: each case passes as long as VerifyChecksum returns for the
            // matching sum, the wrong sum and the missing file.
            ImageTools.VerifyChecksum(path, expected);
        }
        finally
        {
            // File.Delete does nothing for a missing file, so the "missing" case also cleans up
            // without error.
            File.Delete(path);
        }
    }

    // The long side fills 512 pixels, the short side keeps the aspect ratio (rounded up to a
    // multiple of 4) and is centred between grey bands.
    [Theory]
    [InlineData(".png", 200, 200, 0, 0, 512, 512)]
    [InlineData(".bmp", 800, 600, 0, 64, 512, 384)]
    [InlineData(".png", 300, 1000, 178, 0, 156, 512)]
    public void LoadedImageIsFittedIntoA512Square(string extension, int width, int height, int bx, int by, int w, int h)
    {
        string path = TempPath(extension);
        WriteQuadrantImage(path, width, height);
        try
        {
            // 800x600 scales by 512 / 800 = 0.64 to 512x384, centred with 64-pixel bands above and
            // below. 300x1000 scales by 0.512 to a width of 153.6, rounded up to 156, which leaves
            // (512 - 156) / 2 = 178 pixels on the left.
            using (Bitmap result = ImageTools.LoadSquareBitmap(path))
            {
                Assert.Equal(new Size(512, 512), result.Size);
                Color grey = Color.FromArgb(128, 128, 128);
                // Samples the first and last rows of the grey bands above and below the image.
                if (by > 0)
                {
                    AssertColor(grey, result.GetPixel(256, 0), 256, 0);
                    AssertColor(grey, result.GetPixel(256, by - 1), 256, by - 1);
                    AssertColor(grey, result.GetPixel(256, by + h), 256, by + h);
                    AssertColor(grey, result.GetPixel(256, 511), 256, 511);
                }
                // Samples the first and last columns of the grey bands left and right of the
                // image.
                if (bx > 0)
                {
                    AssertColor(grey, result.GetPixel(0, 256), 0, 256);
                    AssertColor(grey, result.GetPixel(bx - 1, 256), bx - 1, 256);
                    AssertColor(grey, result.GetPixel(bx + w, 256), bx + w, 256);
                    AssertColor(grey, result.GetPixel(511, 256), 511, 256);
                }
                for (int q = 0; q < 4; q++)
                {
                    // Each quarter of the placed image spans w / 2 by h / 2 from (left, top).
                    int left = bx + (q % 2 == 0 ? 0 : w / 2);
                    int top = by + (q < 2 ? 0 : h / 2);
                    // Two pixels in from the corners of each quarter, clear of the scaling blur.
                    foreach (int[] p in new[] { new[] { left + 2, top + 2 }, new[] { left + w / 2 - 3, top + h / 2 - 3 } })
                    {
                        AssertColor(Quadrants[q], result.GetPixel(p[0], p[1]), p[0], p[1]);
                    }
                }
            }
        }
        finally
        {
            File.Delete(path);
        }
    }
}
