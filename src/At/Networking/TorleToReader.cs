/*
 * Decodes values from a NetBuffer in little-endian order, the same order TorleToWriter produces,
 * and each read advances the shared Position. Most readers come as a PascalCase and a camelCase
 * pair that behave the same. ReadString() reads a 2-byte length prefix followed by UTF-8 bytes.
 * The readString wrappers instead clamp a fixed byte count to the bytes left and decode it through
 * ReadString(num, codepage) in the given code page. Every instance shares one static scratch
 * buffer and encoding, set up by the first constructor call, and reset moves back to the body just
 * after the 8-byte header.
 */
using System;
using System.Text;
using UnityEngine;

namespace At.Networking
{
  public class TorleToReader
  {
    /// <summary>
    /// Shared by every instance and reused by both ReadString overloads; it grows by doubling and
    /// never shrinks. The decoded chars are copied into a new string, so the returned text does not
    /// depend on this buffer.
    /// </summary>
    private static byte[] s_StringReaderBuffer;
    /// <summary>
    /// Applies only to the length-prefixed ReadString(); a prefix of 32768 or more throws.
    /// </summary>
    private const int k_MaxStringLength = 32 * 1024;
    private const int k_InitialStringBufferSize = 1024;

    /// <summary>
    /// Also serves as the flag that tells Initialize whether the statics are already set up.
    /// </summary>
    static Encoding s_Encoding;

    NetBuffer m_buf;
    /// <summary>
    /// Lazily created shared reader over an empty NetBuffer; Replace loads new bytes into it.
    /// </summary>
    private static TorleToReader _instance;

    /// <summary>
    /// ToArray hands the reader a separate copy, so later writes to the writer are not seen here.
    /// </summary>
    public TorleToReader(TorleToWriter writer)
    {
      m_buf = new NetBuffer(writer.ToArray());
      Initialize();
    }

    public TorleToReader(byte[] buffer)
    {
      m_buf = new NetBuffer(buffer);
      Initialize();
    }

    public TorleToReader()
    {
      m_buf = new NetBuffer();
      Initialize();
    }

    public NetBuffer Buf
    {
      get { return m_buf; }
    }

    /**
     * 当前解析buff的位置
     */
    public uint Position
    {
      // Setting it lets a caller skip or re-read; reset sets it to 8.
      get
      {
        return m_buf.Position;
      }
      set
      {
        m_buf.Position = value;
      }
    }

    public static TorleToReader getInstance()
    {
      if (_instance == null)
      {
        _instance = new TorleToReader();
      }

      return _instance;
    }

    /// <summary>
    /// Runs from every constructor, but only the first call allocates the initial 1024-byte string
    /// buffer.
    /// </summary>
    static void Initialize()
    {
      if (s_Encoding == null)
      {
        s_StringReaderBuffer = new byte[k_InitialStringBufferSize];
        s_Encoding = new UTF8Encoding();
      }
    }

    /// <summary>
    /// 重新从命令头解析数据包
    /// </summary>
    public void reset()
    {
      // Skips the 8-byte header that TorleToWriter.StartMessage reserves.
      m_buf.Position = 8;
    }

    /// <summary>
    /// Only a byte equal to 1 reads as true; 0, 2 or 255 all read as false.
    /// </summary>
    public bool ReadBoolean()
    {
      var val = m_buf.ReadByte();
      return val == 1;
    }

    public bool readBoolean()
    {
      var val = m_buf.ReadByte();
      return val == 1;
    }

    public byte ReadByte()
    {
      return m_buf.ReadByte();
    }

    public byte readByte()
    {
      return m_buf.ReadByte();
    }

    /// <summary>
    /// 解析指定数量的字节到字节数组
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    /// <exception cref="IndexOutOfRangeException"></exception>
    public byte[] ReadBytes(int count)
    {
      // A negative count throws before anything is read; a count of 0 returns an empty array
      // without moving Position.
      if (count < 0)
      {
        throw new IndexOutOfRangeException("Reader ReadBytes " + count);
      }

      byte[] val = new byte[count];
      m_buf.ReadBytes(val, (uint)count);
      return val;
    }

    public byte[] readBytes(int count)
    {
      if (count < 0)
      {
        throw new IndexOutOfRangeException("Reader ReadBytes " + count);
      }

      byte[] val = new byte[count];
      m_buf.ReadBytes(val, (uint)count);
      return val;
    }

    /// <summary>
    /// 解析后需要的数据包按照特定格式解析成字符串
    /// </summary>
    /// <param name="count">判断字节数量</param>
    /// <param name="wDataSize">数据包总大小</param>
    /// <param name="codepage">字符串转换格式</param>
    /// <returns></returns>
    public string readString(int count,int wDataSize, int codepage)
    {
      // Clamps the count to the bytes left before wDataSize; for example, count 32, wDataSize 40
      // and Position 20 read 20 bytes.
      int num = Mathf.Min(count, (int)(wDataSize - Position));
      return ReadString((ushort)num, codepage);
    }

    /// <summary>
    /// 剩余的数据包按照特定格式解析成字符串
    /// </summary>
    /// <param name="count">判断字节数量</param>
    /// <param name="codepage">字符串转换格式</param>
    /// <returns></returns>
    public string readString(int count, int codepage)
    {
      // Same clamp, measured against the whole buffer length; for example, a 100-byte buffer at
      // Position 90 asked for 32 reads 10 bytes.
      int num = Mathf.Min(count, (int)(m_buf.GetBufferLength() - Position));

      return ReadString((ushort)num, codepage);
    }

    /// <summary>
    /// 解析剩余数据包按照GBK转化
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public string readGString(int count)
    {
      // Reads in code page 54936. Zero padding inside a fixed field is decoded as '\0' characters
      // and kept in the string.
      return readString(count, 54936);
    }

    /// <summary>
    /// 解析后需要的数据包按照特定格式解析成字符串
    /// </summary>
    /// <param name="count">解析字节数量</param>
    /// <returns></returns>
    public string readG2UString(int count)
    {
      // Decodes in code page 54936, encodes the text back to 54936 bytes, and then decodes those
      // bytes as UTF-8.
      string indexValue = readString(count, 54936);

      byte[] bytes = System.Text.Encoding.GetEncoding(54936).GetBytes(indexValue);

      return System.Text.Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// 指定数量转化成字符串
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public string readUString(int count)
    {
      return readString(count, Encoding.UTF8.CodePage);
    }

    /// <summary>
    /// Reads count bytes and reverses them, so stored bytes 01 02 03 04 come back as 04 03 02 01.
    /// </summary>
    public byte[] ReverseReadBytes(int count)
    {
      if (count < 0)
      {
        throw new IndexOutOfRangeException("Reader ReverseReadBytes " + count);
      }

      byte[] val = new byte[count];
      m_buf.ReadBytes(val, (uint)count);
      Array.Reverse(val);
      return val;
    }

    /// <summary>
    /// 反转数据包，并解析
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    /// <exception cref="IndexOutOfRangeException"></exception>
    public byte[] reverseReadBytes(int count)
    {
      if (count < 0)
      {
        throw new IndexOutOfRangeException("Reader ReverseReadBytes " + count);
      }

      byte[] val = new byte[count];
      m_buf.ReadBytes(val, (uint)count);
      Array.Reverse(val);
      return val;
    }

    /// <summary>
    /// Reads a 2-byte little-endian length and then that many bytes; a length of 0 returns null,
    /// not an empty array.
    /// </summary>
    public byte[] ReadBytesAndSize()
    {
      ushort sz = ReadUInt16();
      if (sz == 0)
        return null;

      return ReadBytes(sz);
    }

    public byte[] readBytesAndSize()
    {
      ushort sz = ReadUInt16();
      if (sz == 0)
        return null;

      return ReadBytes(sz);
    }

    /// <summary>
    /// Takes one byte as the char code, so only values 0 to 255 occur and no encoding is applied.
    /// </summary>
    public char ReadChar()
    {
      return (char)m_buf.ReadByte();
    }

    public char readChar()
    {
      return (char)m_buf.ReadByte();
    }

    /// <summary>
    /// C# evaluates arguments left to right, so the four bytes are taken in r, g, b, a order.
    /// </summary>
    public Color32 ReadColor32()
    {
      return new Color32(ReadByte(), ReadByte(), ReadByte(), ReadByte());
    }

    public Color32 readColor32()
    {
      return new Color32(ReadByte(), ReadByte(), ReadByte(), ReadByte());
    }

    /// <summary>
    /// Four Int32 values in order lo, mid, hi and flags, as the decimal(int[]) constructor expects.
    /// </summary>
    public decimal ReadDecimal()
    {
      return new decimal(new[] { ReadInt32(), ReadInt32(), ReadInt32(), ReadInt32() });
    }

    public decimal readDecimal()
    {
      return new decimal(new[] { ReadInt32(), ReadInt32(), ReadInt32(), ReadInt32() });
    }

    /// <summary>
    /// 解析2个字节的short类型
    /// </summary>
    /// <returns></returns>
    public short ReadShort()
    {
      return ReadInt16();
    }
    public short readShort()
    {
      return ReadInt16();
    }
    /// <summary>
    /// Low byte first: bytes 34 12 give 0x1234 (4660), and FF FF gives -1.
    /// </summary>
    public short ReadInt16()
    {
      UInt16 value;
      value = 0;
      value |= (ushort)m_buf.ReadByte();
      value |= (ushort)(m_buf.ReadByte() << 8);
      return (Int16)value;
    }
 
    public int ReadInt()
    {
      return ReadInt32();
    }
    public int readInt()
    {
      return ReadInt32();
    }

    /// <summary>
    /// Little-endian: bytes 01 00 00 00 give 1, and 00 00 00 80 give int.MinValue.
    /// </summary>
    public int ReadInt32()
    {
      UInt32 value;
      value = 0;
      value |= (uint)m_buf.ReadByte();
      value |= (uint)(m_buf.ReadByte() << 8);
      value |= (uint)(m_buf.ReadByte() << 16);
      value |= (uint)(m_buf.ReadByte() << 24);
      return (Int32)value;
    }

    public long ReadLong()
    {
      return ReadInt64();
    }

    public long readLong()
    {
      return ReadLong();
    }

    /// <summary>
    /// Each byte is widened to ulong before the shift; an int shifted by 32 or more would have its
    /// shift count masked and lose the high bytes.
    /// </summary>
    public long ReadInt64()
    {
      ulong value = 0;
      ulong other;
      other = m_buf.ReadByte();
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 8;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 16;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 24;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 32;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 40;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 48;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 56;
      value |= other;

      return (long)value;

    }

    #region Packed Reader
    
    /// <summary>
    /// The first byte picks the width. Values below 241 are the value itself. From 241 to 248, one
    /// more byte gives 240 to 2287. For 249, two more bytes give 2288 + 256*a1 + a2. For 250, three
    /// little-endian bytes follow, and for 251 and above, four.
    /// </summary>
    public uint ReadPackedUInt32()
    {
      byte a0 = ReadByte();

      if (a0 < 241)
      {
        return a0;
      }
      byte a1 = ReadByte();
      if ((241 <= a0) && (a0 <= 248))
      {
        // For example, a0 = 242 and a1 = 10 give 240 + 256 + 10 = 506.
        return (uint)(240 + 256 * (a0 - 241) + a1);
      }
      byte a2 = ReadByte();
      if (a0 == 249)
      {
        return (uint)(2288 + (256 * a1) + a2);
      }
      byte a3 = ReadByte();
      if (a0 == 250)
      {
        return (uint)(a1 + (a2 << 8) + (a3 << 16));
      }
      byte a4 = ReadByte();
      if (a0 >= 251)
      {
        return (uint)(a1 + (a2 << 8) + (a3 << 16) + (a4 << 24));
      }

      throw new System.IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);

    }

    /// <summary>
    /// Same prefix scheme as ReadPackedUInt32 up to 250; prefixes 251 to 255 are followed by 4 to 8
    /// little-endian bytes, so 255 makes a 9-byte value.
    /// </summary>
    public ulong ReadPackedUInt64()
    {
      byte a0 = ReadByte();
      if (a0 < 241)
      {
        return a0;
      }

      byte a1 = ReadByte();
      if ((241 <= a0 && a0 <= 248))
      {
        return 240 + 256 * (a0 - (ulong)241) + a1;
      }
      byte a2 = ReadByte();
      if (a0 == 249)
      {
        return 2288 + (((ulong)256) * a1) + a2;
      }
      byte a3 = ReadByte();
      if (a0 == 250)
      {
        return a1 + (((ulong)a2) << 8) + (((ulong)a3) << 16);
      }
      byte a4 = ReadByte();
      if (a0 == 251)
      {
        return a1 + (((ulong)a2) << 8) + (((ulong)a3) << 16) + (((ulong)a4) << 24);
      }
      byte a5 = ReadByte();
      if (a0 == 252)
      {
        return a1 + (((ulong)a2) << 8) + (((ulong)a3) << 16) + (((ulong)a4) << 24) + (((ulong)a5) << 32);
      }
      byte a6 = ReadByte();
      if (a0 == 253)
      {
        return a1 + (((ulong)a2) << 8) + (((ulong)a3) << 16) + (((ulong)a4) << 24) + (((ulong)a5) << 32) + (((ulong)a6) << 40);
      }
      byte a7 = ReadByte();
      if (a0 == 254)
      {
        return a1 + (((ulong)a2) << 8) + (((ulong)a3) << 16) + (((ulong)a4) << 24) + (((ulong)a5) << 32) + (((ulong)a6) << 40) + (((ulong)a7) << 48);
      }
      byte a8 = ReadByte();
      if (a0 == 255)
      {
        return a1 + (((ulong)a2) << 8) + (((ulong)a3) << 16) + (((ulong)a4) << 24) + (((ulong)a5) << 32) + (((ulong)a6) << 40) + (((ulong)a7) << 48) + (((ulong)a8) << 56);
      }

      throw new System.IndexOutOfRangeException("ReadPackedUInt64() failure: " + a0);

    }
    #endregion
    /// <summary>
    /// Reinterprets the byte, so 0xFF reads as -1.
    /// </summary>
    public sbyte ReadSByte()
    {
      return (sbyte)m_buf.ReadByte();
    }

    /// <summary>
    /// Expects a 2-byte little-endian length and then that many UTF-8 bytes; a length of 0 returns
    /// an empty string without reading further.
    /// </summary>
    public string ReadString()
    {
      ushort numBytes = ReadUInt16();

      if (numBytes == 0)
        return String.Empty;

      if (numBytes >= k_MaxStringLength)
      {
        throw new System.IndexOutOfRangeException("ReadString() too long: " + numBytes);
      }

      // Doubles until the bytes fit: a 3000-byte string grows the buffer 1024 → 2048 → 4096.
      while (numBytes > s_StringReaderBuffer.Length)
      {
        s_StringReaderBuffer = new byte[s_StringReaderBuffer.Length * 2];
      }

      m_buf.ReadBytes(s_StringReaderBuffer, (ushort)numBytes);
      char[] chars = s_Encoding.GetChars(s_StringReaderBuffer, 0, numBytes);
      return new string(chars);
    }

    ///自己解析字符串
    public string ReadString(ushort num, int codepage)
    {
      // Reads exactly num bytes with no length prefix; the only bound is the ushort range, up to
      // 65535.
      if (num == 0)
        return String.Empty;


      while (num > s_StringReaderBuffer.Length)
      {
        s_StringReaderBuffer = new byte[s_StringReaderBuffer.Length * 2];
      }
      m_buf.ReadBytes(s_StringReaderBuffer, (ushort)num);
      char[] chars = System.Text.Encoding.GetEncoding(codepage).GetChars(s_StringReaderBuffer, 0, num);
      return new string(chars);
    }

    public ushort readUShort()
    {
      return ReadUInt16();
    }
    public ushort ReadUShort()
    {
      return ReadUInt16();
    }
    /// <summary>
    /// Little-endian: bytes 34 12 give 0x1234.
    /// </summary>
    public ushort ReadUInt16()
    {
      UInt16 value;
      value = 0;
      value |= m_buf.ReadByte();
      value |= (ushort)(m_buf.ReadByte() << 8);
      return value;
    }

    public uint ReadUInt()
    {
      return ReadUInt32();
    }

    public uint readUInt()
    {
      return ReadUInt32();
    }
    /// <summary>
    /// Little-endian: bytes 78 56 34 12 give 0x12345678.
    /// </summary>
    public uint ReadUInt32()
    {
      UInt32 value;
      value = 0;
      value |= m_buf.ReadByte();
      value |= (uint)(m_buf.ReadByte() << 8);
      value |= (uint)(m_buf.ReadByte() << 16);
      value |= (uint)(m_buf.ReadByte() << 24);
      return value;
    }

    public ulong ReadULong()
    {
      return ReadUInt64();
    }
    public ulong readULong()
    {
      return ReadUInt64();
    }

    /// <summary>
    /// Same byte widening as ReadInt64, but the value is returned without the signed cast.
    /// </summary>
    public ulong ReadUInt64()
    {
      ulong value = 0;
      ulong other;
      other = m_buf.ReadByte();
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 8;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 16;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 24;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 32;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 40;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 48;
      value |= other;
      other = ((ulong)m_buf.ReadByte()) << 56;
      value |= other;
      return value;
    }

    /// <summary>
    /// Lets the shared instance from getInstance be reloaded with new bytes instead of creating a
    /// new reader.
    /// </summary>
    internal void Replace(byte[] buffer)
    {
      m_buf.Replace(buffer);
    }


    /**
     * NetBuffer 清0
     */
    public void SeekZero()
    {
      m_buf.SeekZero();
    }

    public override string ToString()
    {
      return m_buf.ToString();
    }

    /**
     * 将NetBuffer数据转化成字节数组
     */
    public byte[] ToArray()
    {
      // Copies GetBufferLength bytes from the start of the backing array into a fresh array the
      // caller can keep.
      byte[] arry = new byte[m_buf.GetBufferLength()];

      Array.Copy(m_buf.AsArraySegment(arry.Length).Array, arry, m_buf.GetBufferLength());

      return arry;
    }
  }
}
