// Stand-in for UnityEngine.Texture2D and TextureFormat (Unity engine, not available here). Pixels are kept as raw bytes in the texture's format; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        RGB565 = 7,
        R16 = 9,
        BGRA32 = 14,
        RHalf = 15,
        RGHalf = 16,
        RGBAHalf = 17,
    }

    public class Texture2D : Texture
    {
        private byte[] m_Data;

        public TextureFormat format { get; private set; }

        // Blank placeholder size, as for the engine's built-in white texture.
        public Texture2D() : this(4, 4) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// mipChain is ignored: only the top level is stored, so the raw data and GetRawTextureData
        /// hold one level, while Unity allocates mip levels when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Allocate(width, height, textureFormat);
        }

        private void Allocate(int w, int h, TextureFormat f)
        {
            if (w < 0 || h < 0) throw new ArgumentException("Texture dimensions must not be negative");
            width = w;
            height = h;
            format = f;
            m_Data = new byte[w * h * BytesPerPixel(f)];
        }

        private static int BytesPerPixel(TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.Alpha8: return 1;
                case TextureFormat.RGB565:
                case TextureFormat.R16:
                case TextureFormat.RHalf: return 2;
                case TextureFormat.RGB24: return 3;
                case TextureFormat.RGBAHalf: return 8;
                default: return 4;
            }
        }

        private static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

        private void Encode(int offset, Color c)
        {
            byte[] d = m_Data;
            switch (format)
            {
                case TextureFormat.Alpha8: d[offset] = B(c.a); break;
                case TextureFormat.RGB24: d[offset] = B(c.r); d[offset + 1] = B(c.g); d[offset + 2] = B(c.b); break;
                case TextureFormat.RGBA32: d[offset] = B(c.r); d[offset + 1] = B(c.g); d[offset + 2] = B(c.b); d[offset + 3] = B(c.a); break;
                case TextureFormat.BGRA32: d[offset] = B(c.b); d[offset + 1] = B(c.g); d[offset + 2] = B(c.r); d[offset + 3] = B(c.a); break;
                case TextureFormat.R16:
                    ushort r16 = (ushort)Math.Round(Mathf.Clamp01(c.r) * 65535f);
                    d[offset] = (byte)r16; d[offset + 1] = (byte)(r16 >> 8); break;
                case TextureFormat.RGB565:
                    int v = ((int)Math.Round(Mathf.Clamp01(c.r) * 31f) << 11) | ((int)Math.Round(Mathf.Clamp01(c.g) * 63f) << 5) | (int)Math.Round(Mathf.Clamp01(c.b) * 31f);
                    d[offset] = (byte)v; d[offset + 1] = (byte)(v >> 8); break;
                case TextureFormat.RHalf: PutHalf(offset, c.r); break;
                case TextureFormat.RGHalf: PutHalf(offset, c.r); PutHalf(offset + 2, c.g); break;
                case TextureFormat.RGBAHalf: PutHalf(offset, c.r); PutHalf(offset + 2, c.g); PutHalf(offset + 4, c.b); PutHalf(offset + 6, c.a); break;
            }
        }

        private Color Decode(int offset)
        {
            byte[] d = m_Data;
            switch (format)
            {
                case TextureFormat.Alpha8: return new Color(1f, 1f, 1f, d[offset] / 255f);
                case TextureFormat.RGB24: return new Color(d[offset] / 255f, d[offset + 1] / 255f, d[offset + 2] / 255f, 1f);
                case TextureFormat.RGBA32: return new Color(d[offset] / 255f, d[offset + 1] / 255f, d[offset + 2] / 255f, d[offset + 3] / 255f);
                case TextureFormat.BGRA32: return new Color(d[offset + 2] / 255f, d[offset + 1] / 255f, d[offset] / 255f, d[offset + 3] / 255f);
                case TextureFormat.R16: return new Color((d[offset] | (d[offset + 1] << 8)) / 65535f, 0f, 0f, 1f);
                case TextureFormat.RGB565:
                    int v = d[offset] | (d[offset + 1] << 8);
                    return new Color(((v >> 11) & 31) / 31f, ((v >> 5) & 63) / 63f, (v & 31) / 31f, 1f);
                case TextureFormat.RHalf: return new Color(GetHalf(offset), 0f, 0f, 1f);
                case TextureFormat.RGHalf: return new Color(GetHalf(offset), GetHalf(offset + 2), 0f, 1f);
                case TextureFormat.RGBAHalf: return new Color(GetHalf(offset), GetHalf(offset + 2), GetHalf(offset + 4), GetHalf(offset + 6));
                default: return Color.clear;
            }
        }

        private void PutHalf(int offset, float f)
        {
            ushort bits = BitConverter.HalfToUInt16Bits((Half)f);
            m_Data[offset] = (byte)bits; m_Data[offset + 1] = (byte)(bits >> 8);
        }

        private float GetHalf(int offset) => (float)BitConverter.UInt16BitsToHalf((ushort)(m_Data[offset] | (m_Data[offset + 1] << 8)));

        private int Offset(int x, int y) => (y * width + x) * BytesPerPixel(format);

        public void SetPixel(int x, int y, Color color)
        {
            // Unity clamps or repeats outside coordinates according to wrapMode; this stub drops
            // the write instead.
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Encode(Offset(x, y), color);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + width + " or " + y + " + " + blockHeight + " > " + height + ")");
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = Decode(Offset(x + i, y + j));
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length != width * height) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < colors.Length; i++) Encode(i * BytesPerPixel(format), colors[i]);
        }

        /// <summary>
        /// Empty here, while Unity uploads the changed pixels to the GPU; there is no device to
        /// upload to.
        /// </summary>
        public void Apply() { }

        // A real PNG (8-bit RGBA, rows top-down as PNG wants; Unity's y runs bottom-up).
        public byte[] EncodeToPNG()
        {
            var raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = Decode(Offset(x, y));
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new System.IO.MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            PutBigEndian32(ihdr, 0, width); PutBigEndian32(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void PutBigEndian32(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

        private static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            PutBigEndian32(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            PutBigEndian32(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }

        public void LoadRawTextureData(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (data.Length < m_Data.Length) throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            Buffer.BlockCopy(data, 0, m_Data, 0, m_Data.Length);
        }

        public byte[] GetRawTextureData() => (byte[])m_Data.Clone();

        // Reads from RenderTexture.active; render textures draw nothing, so the block reads as clear black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            // The source position is ignored and so is recalculateMipMaps; cells that fall past
            // the texture edge are skipped by SetPixel rather than reported.
            int w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                    SetPixel(destX + i, destY + j, Color.clear);
        }

        // Reads the image size from a PNG or JPEG header; the pixels are left blank (nothing is drawn here).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            int w, h;
            if (TryPngSize(data, out w, out h)) Allocate(w, h, TextureFormat.RGBA32);
            else if (TryJpegSize(data, out w, out h)) Allocate(w, h, TextureFormat.RGB24);
            else
            {
                // Unity shows an 8x8 question-mark texture for data it cannot decode.
                Allocate(8, 8, TextureFormat.RGBA32);
                return false;
            }
            return true;
        }

        private static int BigEndian32(byte[] d, int i) => (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];

        private static bool TryPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (d[i] != sig[i]) return false;
            if (d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R') return false;
            w = BigEndian32(d, 16);
            h = BigEndian32(d, 20);
            return w > 0 && h > 0;
        }

        private static bool TryJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 3 < d.Length)
            {
                if (d[i] != 0xFF) { i++; continue; }
                byte marker = d[i + 1];
                if (marker == 0xFF) { i++; continue; }
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                int len = (d[i + 2] << 8) | d[i + 3];
                bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (sof)
                {
                    if (i + 8 >= d.Length) return false;
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + len;
            }
            return false;
        }
    }
}
