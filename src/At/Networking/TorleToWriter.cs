/*
 * Builds outgoing messages in a NetBuffer, writing every multi-byte number in little-endian order
 * for TorleToReader. StartMessage rewinds the buffer and reserves an 8-byte zero header before the
 * body is written. Strings are written with no length prefix. They are encoded through a static 32
 * KB scratch buffer shared by all writers and copied into the buffer, and the overloads that take
 * a byte count pad or cut them to that width. ToArray returns a copy of the written bytes, which
 * GameSocketMgr.sendSocketData sends as the payload.
 */
using System;
using System.Text;
using UnityEngine;

namespace At.Networking
{
  public class TorleToWriter
  {
    /// <summary>
    /// Also the size of the scratch buffer, so an encoded string must be shorter than 32768 bytes
    /// or the write throws.
    /// </summary>
    private const int k_MaxStringLength = 32 * 1024;

    static Encoding s_Encoding;
    /// <summary>
    /// Shared by every instance and allocated once, by whichever constructor runs first.
    /// </summary>
    static byte[] s_StringWriteBuffer;
    /// <summary>
    /// Shared static holder that writeDouble and writeFloat use to get a value's bits.
    /// </summary>
    static UIntFloat s_FloatConverter;

    private NetBuffer m_Buffer;

    /// <summary>
    /// Lazily created shared writer; callers reuse it through StartMessage or reset.
    /// </summary>
    private static TorleToWriter _instance;
    
    public TorleToWriter()
    {
      m_Buffer = new NetBuffer();

      if (s_Encoding == null)
      {
        s_Encoding = new UTF8Encoding();
        s_StringWriteBuffer = new byte[k_MaxStringLength];
      }
    }

    public TorleToWriter(byte[] buffer)
    {
      m_Buffer = new NetBuffer(buffer);

      if (s_Encoding == null)
      {
        s_Encoding = new UTF8Encoding();
        s_StringWriteBuffer = new byte[k_MaxStringLength];
      }
    }

    /// <summary>
    /// Narrowed to Int16, so it reports the offset correctly only below 32768.
    /// </summary>
    public Int16 Position { get { return (Int16)m_Buffer.Position; } }

    public static TorleToWriter getInstance()
    {
      if (_instance == null)
      {
        _instance = new TorleToWriter();
      }

      return _instance;
    }

    /// <summary>
    /// Same effect as reset.
    /// </summary>
    public void SeekZero()
    {
      m_Buffer.SeekZero();
    }

    /// <summary>
    /// 重新初始化writer
    /// </summary>
    public void reset()
    {
      m_Buffer.SeekZero();
    }

    /// <summary>
    /// 开始写入数据，0-8是消息头
    /// </summary>
    public void StartMessage()
    {
      // Rewinds and writes eight zero bytes as the header. The body starts at offset 8, where
      // TorleToReader.reset resumes.
      SeekZero();
      m_Buffer.WriteByte8(0, 0, 0, 0, 0, 0, 0, 0);
    }

    public byte[] ToArray()
    {
      // Copies into a new array, so later writes to this writer do not change arrays already
      // returned.
      byte[] arry = new byte[m_Buffer.AsArraySegment().Count];

      Array.Copy(m_Buffer.AsArraySegment().Array, arry, m_Buffer.AsArraySegment().Count);

      return arry;
    }

    /// <summary>
    /// Writes 1 or 0; TorleToReader reads only 1 back as true.
    /// </summary>
    public void writeBoolean(bool value)
    {
      if (value)
      {
        m_Buffer.WriteByte(1);
      }
      else
      {
        m_Buffer.WriteByte(0);
      }
    }

    public void WriteBoolean(bool value)
    {
      if (value)
      {
        m_Buffer.WriteByte(1);
      }
      else
      {
        m_Buffer.WriteByte(0);
      }
    }

    public void writeByte(byte value)
    {
      m_Buffer.WriteByte(value);
    }

    public void WriteByte(byte value)
    {
      m_Buffer.WriteByte(value);
    }

    /// <summary>
    /// Keeps only the low 8 bits: 'A' (65) becomes 0x41, and U+0141 also becomes 0x41.
    /// </summary>
    public void WriteChar(char value)
    {
      m_Buffer.WriteByte((byte)value);
    }

    public void writeChar(char value)
    {
      m_Buffer.WriteByte((byte)value);
    }

    public void WriteShort(Int16 value)
    {
      // Low byte first, matching TorleToReader.
      m_Buffer.WriteByte2((byte)(value >> 0 & 0XFF), (byte)(value >> 8 & 0XFF));
    }

    public void writeShort(Int16 value)
    {
      m_Buffer.WriteByte2((byte)(value >> 0 & 0XFF), (byte)(value >> 8 & 0XFF));
    }

    public void WriteUShort(UInt16 value)
    {
      // The byte cast truncates on its own, so unsigned values need no mask.
      m_Buffer.WriteByte2((byte)(value >> 0), (byte)(value >> 8));
    }

    public void writeUShort(UInt16 value)
    {
      m_Buffer.WriteByte2((byte)(value >> 0), (byte)(value >> 8));
    }

    public void WriteInt(Int32 value)
    {
      // For example, 0x12345678 is written as 78 56 34 12.
      m_Buffer.WriteByte4((byte)(value >> 0 & 0XFF), (byte)(value >> 8 & 0XFF), (byte)(value >> 16 & 0XFF), (byte)(value >> 24 & 0XFF));
    }

    public void writeInt(Int32 value)
    {
      m_Buffer.WriteByte4((byte)(value >> 0 & 0XFF), (byte)(value >> 8 & 0XFF), (byte)(value >> 16 & 0XFF), (byte)(value >> 24 & 0XFF));
    }

    public void WriteUInt(UInt32 value)
    {
      m_Buffer.WriteByte4((byte)(value >> 0), (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24));
    }

    public void writeUInt(UInt32 value)
    {
      m_Buffer.WriteByte4((byte)(value >> 0), (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24));
    }


    public void WriteULong(UInt64 value)
    {
      m_Buffer.WriteByte8((byte)(value >> 0), (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24), (byte)(value >> 32), (byte)(value >> 40), (byte)(value >> 48), (byte)(value >> 56));
    }

    public void writeULong(UInt64 value)
    {
      m_Buffer.WriteByte8((byte)(value >> 0), (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24), (byte)(value >> 32), (byte)(value >> 40), (byte)(value >> 48), (byte)(value >> 56));
    }

    public void WriteLong(Int64 value)
    {
      // The masks keep only one byte each, so the sign of negative values survives as two's
      // complement bytes.
      m_Buffer.WriteByte8((byte)(value & 0XFF), (byte)(value >> 8 & 0XFF), (byte)(value >> 16 & 0XFF), (byte)(value >> 24 & 0XFF), (byte)(value >> 32 & 0XFF), (byte)(value >> 40 & 0XFF), (byte)(value >> 48 & 0XFF), (byte)(value >> 56 & 0XFF));
    }

    public void writeLong(Int64 value)
    {
      WriteLong(value);
    }

    public void writeInt64(Int64 value)
    {
      WriteLong(value);
    }

    public void WriteString(string value, int codepage)
    {
      // A null value writes nothing at all, not even an empty field.
      if (value == null)
      {
        return;
      }

      int numBytes = Encoding.GetEncoding(codepage).GetByteCount(value);

      if (numBytes >= k_MaxStringLength)
      {
        // The message reports value.Length, the char count, while the limit is on encoded bytes.
        throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
      }

      // Encodes into the shared scratch buffer; only numBytesEncoded bytes are then copied into
      // the message.
      int numBytesEncoded = Encoding.GetEncoding(codepage).GetBytes(value, 0, value.Length, s_StringWriteBuffer, 0);

      m_Buffer.WriteBytes(s_StringWriteBuffer, (ushort)numBytesEncoded);
    }

    /// <summary>
    /// 解析字符串，并不写字符串长度
    /// </summary>
    /// <param name="value"></param>
    /// <param name="codepage"></param>
    public void writeString(string value, int codepage)
    {
      // Same behaviour as WriteString(value, codepage).
      if (value == null)
      {
        return;
      }

      int numBytes = Encoding.GetEncoding(codepage).GetByteCount(value);

      if (numBytes >= k_MaxStringLength)
      {
        throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
      }

      int numBytesEncoded = Encoding.GetEncoding(codepage).GetBytes(value, 0, value.Length, s_StringWriteBuffer, 0);

      m_Buffer.WriteBytes(s_StringWriteBuffer, (ushort)numBytesEncoded);
    }

    /// <summary>
    /// Writes a field exactly bytes long: "ab" with bytes 32 gives 2 text bytes and 30 zeros, and
    /// "abcdef" with bytes 4 gives only "abcd". A null value still writes nothing.
    /// </summary>
    public void WriteString(string value, int codepage, int bytes)
    {
      if (value == null)
      {
        return;
      }

      int numBytes = Encoding.GetEncoding(codepage).GetByteCount(value);

      if (numBytes >= k_MaxStringLength)
      {
        throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
      }

      int numBytesEncoded = Encoding.GetEncoding(codepage).GetBytes(value, 0, value.Length, s_StringWriteBuffer, 0);

      if (bytes > numBytesEncoded)
      {
        // The Math.Min keeps the cleared range inside the 32768-byte scratch buffer.
        Array.Clear(s_StringWriteBuffer, numBytesEncoded, Math.Min(bytes, s_StringWriteBuffer.Length) - numBytesEncoded);
      }

      m_Buffer.WriteBytes(s_StringWriteBuffer, (ushort)bytes);
    }

    /// <summary>
    /// 解析字符串，并带字节长度
    /// </summary>
    /// <param name="value"></param>
    /// <param name="codepage"></param>
    /// <param name="bytes"></param>
    public void writeString(string value, int codepage, int bytes)
    {
      // Same behaviour as WriteString(value, codepage, bytes); no length is written.
      if (value == null)
      {
        return;
      }

      int numBytes = Encoding.GetEncoding(codepage).GetByteCount(value);

      if (numBytes >= k_MaxStringLength)
      {
        throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
      }

      int numBytesEncoded = Encoding.GetEncoding(codepage).GetBytes(value, 0, value.Length, s_StringWriteBuffer, 0);

      if (bytes > numBytesEncoded)
      {
        Array.Clear(s_StringWriteBuffer, numBytesEncoded, Math.Min(bytes, s_StringWriteBuffer.Length) - numBytesEncoded);
      }

      m_Buffer.WriteBytes(s_StringWriteBuffer, (ushort)bytes);
    }

    public int getStringByteCount(string value, int codepage)
    {
      return Encoding.GetEncoding(codepage).GetByteCount(value);
    }

    /// <summary>
    /// The count is narrowed to ushort, so it must not exceed 65535.
    /// </summary>
    public void WriteBytes(byte[] buffer, int count)
    {
      m_Buffer.WriteBytes(buffer, (ushort)count);
    }

    public void writeBytes(byte[] buffer,int count)
    {
     m_Buffer.WriteBytes(buffer, (ushort)count);
    }

    /// <summary>
    /// Writes the low byte of each char, and count must not exceed value.Length.
    /// </summary>
    public void WriteChars(char[] value, int count)
    {
      for (int i = 0; i < count; i++)
      {
        m_Buffer.WriteByte((byte)value[i]);
      }
    }

    /// <summary>
    /// 解析字符串并按照encoding格式写到缓存区
    /// </summary>
    /// <param name="value"></param>
    /// <param name="count"></param>
    public void writeChars(string value, int count)
    {
      // Uses the runtime's Encoding.Default code page, then pads or cuts to count bytes through
      // writeString.
      writeChars(value, Encoding.Default.CodePage, count);
    }

    public void writeChars(string value, int codePage, int count)
    {
      writeString(value, codePage, count);
    }

    /// <summary>
    /// Pads with zeros past the array end: a 3-char array with count 5 writes 3 bytes and then 2
    /// zeros.
    /// </summary>
    public void writeCharsArray(char[] value, int count)
    {
      for (int i = 0; i < count; i++)
      {
        if (i < value.Length)
        {
          //解析字符
          m_Buffer.WriteByte((byte)value[i]);
        }
        else
        {
          m_Buffer.WriteByte(0);
        }
      }
    }

    /// <summary>
    /// 解析浮点数
    /// </summary>
    /// <param name="value"></param>
    public void writeDouble(Double value)
    {
      // Writes the double's 8 bytes in little-endian order through writeULong.
      s_FloatConverter.doubleValue = value;
      writeULong(s_FloatConverter.longValue);
    }

    /// <summary>
    /// 解析浮点数
    /// </summary>
    /// <param name="value"></param>
    public void writeFloat(float value)
    {
      // Writes the float's 4 bytes in little-endian order through writeUInt.
      s_FloatConverter.floatValue = value;
      writeUInt(s_FloatConverter.intValue);
    }
  }
}
