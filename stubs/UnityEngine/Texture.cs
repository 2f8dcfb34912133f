// Stand-in for Unity's engine (an engine is not rebuilt): textures with real pixels (System.Drawing for PNG/JPG), RenderTexture and Graphics.Blit.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        BGRA32 = 14
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    // Pixels are stored row by row from the bottom row up, as Unity's GetPixels returns them.
    public class Texture : Object
    {
        internal Color32[] pixels = new Color32[0];
        internal int widthValue;
        internal int heightValue;

        public virtual int width
        {
            get { return widthValue; }
        }

        public virtual int height
        {
            get { return heightValue; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public TextureWrapMode wrapMode { get; set; }

        internal void Resize(int w, int h)
        {
            widthValue = Math.Max(0, w);
            heightValue = Math.Max(0, h);
            pixels = new Color32[widthValue * heightValue];
        }

        internal override Object CloneAsset()
        {
            Texture copy = (Texture)base.CloneAsset();
            copy.pixels = (Color32[])pixels.Clone();
            return copy;
        }

        // Nearest-pixel copy of src scaled onto this texture's size.
        internal void CopyScaled(Texture src)
        {
            for (int y = 0; y < heightValue; y++)
            {
                int sy = src.heightValue == 0 ? 0 : y * src.heightValue / Math.Max(1, heightValue);
                for (int x = 0; x < widthValue; x++)
                {
                    int sx = src.widthValue == 0 ? 0 : x * src.widthValue / Math.Max(1, widthValue);
                    pixels[y * widthValue + x] = src.pixels.Length == 0 ? new Color32(0, 0, 0, 0) : src.pixels[sy * src.widthValue + sx];
                }
            }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain)
        {
        }

        public TextureFormat format { get; private set; }

        public bool isReadable
        {
            get { return true; }
        }

        public Color GetPixel(int x, int y)
        {
            if (widthValue == 0 || heightValue == 0)
            {
                return Color.clear;
            }
            // Out-of-range coordinates always clamp here, whatever wrapMode says, while Unity
            // repeats them under TextureWrapMode.Repeat.
            x = Mathf.Clamp(x, 0, widthValue - 1);
            y = Mathf.Clamp(y, 0, heightValue - 1);
            return pixels[y * widthValue + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < widthValue && y < heightValue)
            {
                pixels[y * widthValue + x] = color;
            }
        }

        public Color[] GetPixels()
        {
            Color[] result = new Color[pixels.Length];
            for (int i = 0; i < pixels.Length; i++)
            {
                result[i] = pixels[i];
            }
            return result;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    result[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }
            return result;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new ArgumentException("Array size must be width * height");
            }
            for (int i = 0; i < colors.Length; i++)
            {
                pixels[i] = colors[i];
            }
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
                }
            }
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new ArgumentException("Array size must be width * height");
            }
            pixels = (Color32[])colors.Clone();
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        /// <summary>
        /// Pixels stay readable here, unlike Unity, where makeNoLongerReadable true drops the
        /// readable copy.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height, TextureFormat textureFormat, bool hasMipMap)
        {
            format = textureFormat;
            Resize(width, height);
            return true;
        }

        // Copies from RenderTexture.active; with none active nothing has been drawn, so the area reads black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture src = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i;
                    int sy = (int)source.y + j;
                    Color32 c = new Color32(0, 0, 0, 255);
                    if (src != null && sx >= 0 && sy >= 0 && sx < src.widthValue && sy < src.heightValue)
                    {
                        c = src.pixels[sy * src.widthValue + sx];
                    }
                    SetPixel(destX + i, destY + j, c);
                }
            }
        }

        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                using (Bitmap bmp = new Bitmap(ms))
                {
                    ReadBitmap(bmp);
                }
                format = TextureFormat.RGBA32;
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (ExternalException)
            {
                return false;
            }
        }

        private void ReadBitmap(Bitmap source)
        {
            using (Bitmap bmp = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                {
                    g.DrawImage(source, 0, 0, source.Width, source.Height);
                }
                Resize(bmp.Width, bmp.Height);
                BitmapData bits = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] raw = new byte[bits.Stride * bmp.Height];
                Marshal.Copy(bits.Scan0, raw, 0, raw.Length);
                bmp.UnlockBits(bits);
                for (int row = 0; row < heightValue; row++)
                {
                    int y = heightValue - 1 - row;
                    for (int x = 0; x < widthValue; x++)
                    {
                        int o = row * bits.Stride + x * 4;
                        pixels[y * widthValue + x] = new Color32(raw[o + 2], raw[o + 1], raw[o], raw[o + 3]);
                    }
                }
            }
        }

        private Bitmap ToBitmap()
        {
            Bitmap bmp = new Bitmap(Math.Max(1, widthValue), Math.Max(1, heightValue), PixelFormat.Format32bppArgb);
            BitmapData bits = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            byte[] raw = new byte[bits.Stride * bmp.Height];
            for (int row = 0; row < heightValue; row++)
            {
                int y = heightValue - 1 - row;
                for (int x = 0; x < widthValue; x++)
                {
                    Color32 c = pixels[y * widthValue + x];
                    int o = row * bits.Stride + x * 4;
                    raw[o] = c.b;
                    raw[o + 1] = c.g;
                    raw[o + 2] = c.r;
                    raw[o + 3] = c.a;
                }
            }
            Marshal.Copy(raw, 0, bits.Scan0, raw.Length);
            bmp.UnlockBits(bits);
            return bmp;
        }

        public byte[] EncodeToPNG()
        {
            using (Bitmap bmp = ToBitmap())
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public byte[] EncodeToJPG()
        {
            return EncodeToJPG(75);
        }

        public byte[] EncodeToJPG(int quality)
        {
            using (Bitmap bmp = ToBitmap())
            using (MemoryStream ms = new MemoryStream())
            {
                ImageCodecInfo jpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                EncoderParameters options = new EncoderParameters(1);
                options.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Mathf.Clamp(quality, 1, 100));
                bmp.Save(ms, jpeg, options);
                return ms.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> pool = new List<RenderTexture>();

        public RenderTexture(int width, int height, int depth)
        {
            this.depth = depth;
            Resize(width, height);
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            lock (pool)
            {
                RenderTexture found = pool.Find(t => t.widthValue == width && t.heightValue == height && t.depth == depthBuffer);
                if (found != null)
                {
                    pool.Remove(found);
                    return found;
                }
            }
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null)
            {
                lock (pool)
                {
                    pool.Add(temp);
                }
            }
        }

        public bool Create()
        {
            return true;
        }

        public void Release()
        {
        }
    }

    public static class ScreenCapture
    {
        // Cameras render nothing, so the screen saved is the empty black frame, at the screen's size.
        public static void CaptureScreenshot(string filename)
        {
            // The file is written at once, while Unity writes the screenshot at the end of the
            // frame.
            Texture2D shot = new Texture2D(Screen.width, Screen.height);
            Color32[] black = new Color32[Screen.width * Screen.height];
            for (int i = 0; i < black.Length; i++)
            {
                black[i] = new Color32(0, 0, 0, 255);
            }
            shot.SetPixels32(black);
            System.IO.File.WriteAllBytes(filename, shot.EncodeToPNG());
        }
    }

    public static class Graphics
    {
        // Copies every pixel of src onto dst (textures of one size).
        public static void CopyTexture(Texture src, Texture dst)
        {
            // Sizes that differ are scaled here, while Unity's CopyTexture does not scale and
            // needs matching sizes.
            dst.CopyScaled(src);
        }

        // Copies source's pixels onto dest, scaled to dest's size; with no dest (the screen) nothing is kept.
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (dest == null)
            {
                return;
            }
            if (source == null)
            {
                for (int i = 0; i < dest.pixels.Length; i++)
                {
                    dest.pixels[i] = new Color32(0, 0, 0, 0);
                }
                return;
            }
            dest.CopyScaled(source);
        }
    }
}
