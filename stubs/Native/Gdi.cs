// Plain stand-in for the Windows drawing calls that the virtual drawing context makes (MFC CDC::FillSolidRect, GDI
// Polygon, and saving its bitmap as a .bmp file); there is no Windows drawing device here. A CDC keeps its device
// handle at 4 and a CBitmap its bitmap handle at 4. A device or bitmap handle is the address of a native surface:
// width at 0, height at 4, the address of its pixels at 8 (32-bit 0x00BBGGRR colours, top row first) and the
// colour that filled shapes take at 12. A memory device with a bitmap selected shares the bitmap's surface.
using System;
using System.IO;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    private static void FillSpan(int* surface, int y, int left, int right, int colour)
    {
        if (y < 0 || y >= surface[1])
        {
            return;
        }
        int* row = (int*)surface[2] + y * surface[0];
        for (int x = Math.Max(left, 0); x < Math.Min(right, surface[0]); x++)
        {
            row[x] = colour;
        }
    }

    /// <summary>CDC::FillSolidRect: fills the rectangle of width cx and height cy at (x, y) with the colour.</summary>
    internal static void FillSolidRect(CDC* dc, int x, int y, int cx, int cy, uint colour)
    {
        int* surface = (int*)*(int*)((byte*)dc + 4);
        for (int row = y; row < y + cy; row++)
        {
            FillSpan(surface, row, x, x + cx, (int)colour);
        }
    }

    /// <summary>
    /// Polygon: fills the polygon through the count points with the device's fill colour; a pixel is inside when its
    /// centre is, by the alternate (even-odd) rule.
    /// </summary>
    internal static void Polygon(int hdc, tagPOINT* points, int count)
    {
        int* surface = (int*)hdc;
        int* p = (int*)points;
        var crossings = new double[count];
        for (int y = 0; y < surface[1]; y++)
        {
            double centre = y + 0.5;
            int found = 0;
            for (int i = 0; i < count; i++)
            {
                int j = (i + 1) % count;
                double y0 = p[2 * i + 1], y1 = p[2 * j + 1];
                if ((y0 <= centre) != (y1 <= centre))
                {
                    double x0 = p[2 * i], x1 = p[2 * j];
                    crossings[found++] = x0 + (centre - y0) * (x1 - x0) / (y1 - y0);
                }
            }
            Array.Sort(crossings, 0, found);
            for (int k = 0; k + 1 < found; k += 2)
            {
                FillSpan(surface, y, (int)Math.Ceiling(crossings[k] - 0.5), (int)Math.Ceiling(crossings[k + 1] - 0.5), surface[3]);
            }
        }
    }

    /// <summary>Writes the bitmap to the file as a 24-bit .bmp; false when the file cannot be written.</summary>
    internal static bool local_SaveBitmapToBMPFile(CBitmap* bitmap, char* fileName)
    {
        int* surface = (int*)*(int*)((byte*)bitmap + 4);
        int width = surface[0], height = surface[1];
        int stride = (width * 3 + 3) & ~3;
        try
        {
            using (var writer = new BinaryWriter(File.Create(Marshal.PtrToStringUni((IntPtr)fileName))))
            {
                writer.Write((ushort)0x4D42);
                writer.Write(54 + stride * height);
                writer.Write(0);
                writer.Write(54);
                writer.Write(40);
                writer.Write(width);
                writer.Write(height);
                writer.Write((ushort)1);
                writer.Write((ushort)24);
                writer.Write(0);
                writer.Write(stride * height);
                writer.Write(2835);
                writer.Write(2835);
                writer.Write(0);
                writer.Write(0);
                var line = new byte[stride];
                // Rows go bottom first; each pixel as blue, green, red.
                for (int y = height - 1; y >= 0; y--)
                {
                    int* row = (int*)surface[2] + y * width;
                    for (int x = 0; x < width; x++)
                    {
                        line[3 * x] = (byte)(row[x] >> 16);
                        line[3 * x + 1] = (byte)(row[x] >> 8);
                        line[3 * x + 2] = (byte)row[x];
                    }
                    writer.Write(line);
                }
            }
            return true;
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
    }
}
