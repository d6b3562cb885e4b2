// Stand-in for the DicomObjects COM toolkit (images rendered to bitmaps), which cannot be had here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using DicomCodec;

namespace DicomObjects
{
    public enum DicomImageFlipState
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = 3
    }

    /// <summary>A rendered image: Handle is a bitmap handle as made by Bitmap.GetHbitmap (0: none).</summary>
    public class DicomPicture
    {
        internal DicomPicture(long handle)
        {
            Handle = handle;
        }

        /// <summary>A long, so that the handle survives on 64-bit Mono, where it is a pointer.</summary>
        public long Handle { get; private set; }
    }

    /// <summary>
    /// One frame of an image data set: MONOCHROME1/2 with 8 to 16 bits stored, or RGB with 8 bits.
    /// Grey values become display levels 0-255 through the window (0028,1050/1051) when present,
    /// else through the whole stored range; MONOCHROME1 is inverted. PictureWithLUT then maps each
    /// display level i to lut[i] / 256 (the LUT files hold 16-bit levels; levels past the end of
    /// the LUT take its last entry); for RGB each channel is mapped.
    /// </summary>
    public class DicomImage
    {
        internal DDataSet Data;
        internal int Frame;

        public DicomImageFlipState FlipState { get; set; }

        public DicomPicture Picture()
        {
            return Render(null);
        }

        public DicomPicture PictureWithLUT(int[] lut)
        {
            return Render(lut);
        }

        DicomPicture Render(int[] lut)
        {
            DElement px = Data == null ? null : Data.Get(0x7FE00010);
            int rows = Data == null ? 0 : Data.GetInt(0x00280010, 0);
            int cols = Data == null ? 0 : Data.GetInt(0x00280011, 0);
            if (px == null || px.Encapsulated || rows <= 0 || cols <= 0) return new DicomPicture(0);
            int spp = Data.GetInt(0x00280002, 1);
            int ba = Data.GetInt(0x00280100, 8);
            int bs = Math.Min(Math.Max(Data.GetInt(0x00280101, ba), 1), 16);
            bool signed = Data.GetInt(0x00280103, 0) == 1;
            string pi = (Data.GetString(0x00280004) ?? "MONOCHROME2").Trim().ToUpperInvariant();
            byte[] pix = px.Data;
            int n = rows * cols;
            int bpp = ba > 8 ? 2 : 1;
            int offset = Frame * n * spp * bpp;
            byte[] outLut = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                int v = i;
                if (lut != null && lut.Length > 0) v = lut[Math.Min(i, lut.Length - 1)] >> 8;
                outLut[i] = (byte)Math.Max(0, Math.Min(255, v));
            }
            byte[] rgb = new byte[n * 3];
            if (spp == 3)
            {
                bool planar = Data.GetInt(0x00280006, 0) == 1;
                for (int i = 0; i < n; i++)
                    for (int c = 0; c < 3; c++)
                    {
                        int p = offset + (planar ? c * n + i : i * 3 + c);
                        rgb[i * 3 + 2 - c] = outLut[p < pix.Length ? pix[p] : 0];
                    }
            }
            else
            {
                byte[] map = GreyMap(bs, signed, pi == "MONOCHROME1", outLut);
                int mask = (1 << bs) - 1;
                for (int i = 0; i < n; i++)
                {
                    int p = offset + i * bpp;
                    int v = p + bpp <= pix.Length ? (bpp == 2 ? pix[p] | pix[p + 1] << 8 : pix[p]) : 0;
                    byte g = map[v & mask];
                    rgb[i * 3] = g; rgb[i * 3 + 1] = g; rgb[i * 3 + 2] = g;
                }
            }
            using (Bitmap bmp = new Bitmap(cols, rows, PixelFormat.Format24bppRgb))
            {
                BitmapData bd = bmp.LockBits(new Rectangle(0, 0, cols, rows), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                byte[] line = new byte[cols * 3];
                bool flipH = FlipState == DicomImageFlipState.Horizontal || FlipState == DicomImageFlipState.Both;
                bool flipV = FlipState == DicomImageFlipState.Vertical || FlipState == DicomImageFlipState.Both;
                for (int y = 0; y < rows; y++)
                {
                    int sy = flipV ? rows - 1 - y : y;
                    for (int x = 0; x < cols; x++)
                    {
                        int s = (sy * cols + (flipH ? cols - 1 - x : x)) * 3;
                        line[x * 3] = rgb[s]; line[x * 3 + 1] = rgb[s + 1]; line[x * 3 + 2] = rgb[s + 2];
                    }
                    Marshal.Copy(line, 0, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), line.Length);
                }
                bmp.UnlockBits(bd);
                return new DicomPicture(Handles.Keep(bmp.GetHbitmap()).ToInt64());
            }
        }

        /// <summary>Output grey level for every stored value (masked to bits stored).</summary>
        byte[] GreyMap(int bs, bool signed, bool inverse, byte[] outLut)
        {
            int count = 1 << bs;
            double min = signed ? -(count >> 1) : 0, max = signed ? (count >> 1) - 1 : count - 1;
            double slope = Number(0x00281053, 1), intercept = Number(0x00281052, 0);
            double center = Number(0x00281050, double.NaN), width = Number(0x00281051, double.NaN);
            bool window = !double.IsNaN(center) && !double.IsNaN(width) && width >= 1;
            byte[] map = new byte[count];
            for (int v = 0; v < count; v++)
            {
                int sv = signed && v >= (count >> 1) ? v - count : v;
                double level;
                if (window) level = ((sv * slope + intercept - (center - 0.5)) / (width - 1) + 0.5) * 255;
                else level = max > min ? (sv - min) * 255 / (max - min) : 0;
                int l = (int)Math.Round(Math.Max(0, Math.Min(255, level)));
                map[v] = outLut[inverse ? 255 - l : l];
            }
            return map;
        }

        /// <summary>First value of a DS element, or def.</summary>
        double Number(uint tag, double def)
        {
            string s = Data.GetString(tag);
            if (string.IsNullOrEmpty(s)) return def;
            double d;
            return double.TryParse(s.Split('\\')[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : def;
        }
    }

    public class DicomImageClass : DicomImage
    {
    }

    /// <summary>Images, indexed from 1.</summary>
    public class DicomImages
    {
        readonly List<DicomImage> list = new List<DicomImage>();

        public int Count
        {
            get { return list.Count; }
        }

        public DicomImage this[int index]
        {
            get { return list[index - 1]; }
        }

        /// <summary>Adds the image held by a data set (an image box's image item or an image file).</summary>
        public void Add(DicomDataSet DataSet)
        {
            DicomImage image = new DicomImageClass();
            image.Data = DataSet.Raw;
            list.Add(image);
        }

        /// <summary>Reads an image file and adds one image per frame.</summary>
        public void ReadFile(string Filename)
        {
            DDataSet ds = DicomIO.ReadFile(Filename);
            int frames = Math.Max(1, ds.GetInt(0x00280008, 1));
            for (int f = 0; f < frames; f++)
            {
                DicomImage image = new DicomImageClass();
                image.Data = ds;
                image.Frame = f;
                list.Add(image);
            }
        }

        public void Clear()
        {
            list.Clear();
        }
    }

    public class DicomImagesClass : DicomImages
    {
    }

    /// <summary>
    /// Bitmap handles handed out. Callers turn a handle into a Bitmap at once and never free it, so
    /// the oldest are freed once 16 newer ones exist.
    /// </summary>
    static class Handles
    {
        static readonly Queue<IntPtr> queue = new Queue<IntPtr>();

        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr handle);

        [DllImport("gdiplus.dll")]
        static extern int GdipDisposeImage(IntPtr image);

        internal static IntPtr Keep(IntPtr h)
        {
            lock (queue)
            {
                queue.Enqueue(h);
                while (queue.Count > 16)
                {
                    IntPtr old = queue.Dequeue();
                    try
                    {
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT) DeleteObject(old);
                        else GdipDisposeImage(old);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return h;
        }
    }
}
