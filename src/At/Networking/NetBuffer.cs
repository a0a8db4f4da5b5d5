using System;

namespace At.Networking
{
  /// <summary>
  /// Byte buffer with one read/write position. Writes grow the buffer as needed; reads past the
  /// end throw.
  /// </summary>
  public class NetBuffer
  {
    private const int k_InitialSize = 64;
    private const float k_GrowthFactor = 1.5f;

    private byte[] m_Buffer;
    private uint m_Pos;

    public NetBuffer()
    {
      m_Buffer = new byte[k_InitialSize];
    }

    /// <summary>
    /// Wraps the given bytes (not copied), for reading from the start.
    /// </summary>
    public NetBuffer(byte[] buffer)
    {
      m_Buffer = buffer;
    }

    public uint Position
    {
      get { return m_Pos; }
      set { m_Pos = value; }
    }

    /// <summary>
    /// Size of the whole buffer, regardless of Position.
    /// </summary>
    public int GetBufferLength()
    {
      return m_Buffer.Length;
    }

    public byte ReadByte()
    {
      if (m_Pos >= m_Buffer.Length)
      {
        throw new IndexOutOfRangeException("NetBuffer ReadByte out of range:" + ToString());
      }
      return m_Buffer[m_Pos++];
    }

    public void ReadBytes(byte[] buffer, uint count)
    {
      if (m_Pos + count > m_Buffer.Length)
      {
        throw new IndexOutOfRangeException("NetBuffer ReadBytes out of range: (" + count + ") " + ToString());
      }
      Array.Copy(m_Buffer, (int)m_Pos, buffer, 0, (int)count);
      m_Pos += count;
    }

    /// <summary>
    /// The bytes written so far (from 0 up to Position).
    /// </summary>
    public ArraySegment<byte> AsArraySegment()
    {
      return new ArraySegment<byte>(m_Buffer, 0, (int)m_Pos);
    }

    /// <summary>
    /// The first length bytes of the buffer.
    /// </summary>
    public ArraySegment<byte> AsArraySegment(int length)
    {
      return new ArraySegment<byte>(m_Buffer, 0, length);
    }

    public void WriteByte(byte value)
    {
      WriteCheckForSpace(1);
      m_Buffer[m_Pos] = value;
      m_Pos += 1;
    }

    public void WriteByte2(byte value0, byte value1)
    {
      WriteCheckForSpace(2);
      m_Buffer[m_Pos] = value0;
      m_Buffer[m_Pos + 1] = value1;
      m_Pos += 2;
    }

    public void WriteByte4(byte value0, byte value1, byte value2, byte value3)
    {
      WriteCheckForSpace(4);
      m_Buffer[m_Pos] = value0;
      m_Buffer[m_Pos + 1] = value1;
      m_Buffer[m_Pos + 2] = value2;
      m_Buffer[m_Pos + 3] = value3;
      m_Pos += 4;
    }

    public void WriteByte8(byte value0, byte value1, byte value2, byte value3, byte value4, byte value5, byte value6, byte value7)
    {
      WriteCheckForSpace(8);
      m_Buffer[m_Pos] = value0;
      m_Buffer[m_Pos + 1] = value1;
      m_Buffer[m_Pos + 2] = value2;
      m_Buffer[m_Pos + 3] = value3;
      m_Buffer[m_Pos + 4] = value4;
      m_Buffer[m_Pos + 5] = value5;
      m_Buffer[m_Pos + 6] = value6;
      m_Buffer[m_Pos + 7] = value7;
      m_Pos += 8;
    }

    public void WriteBytes(byte[] buffer, ushort count)
    {
      WriteCheckForSpace(count);
      Array.Copy(buffer, 0, m_Buffer, (int)m_Pos, count);
      m_Pos += count;
    }

    private void WriteCheckForSpace(int count)
    {
      if (m_Pos + count <= m_Buffer.Length)
      {
        return;
      }
      // Grows by half each time until the write fits, e.g. 64 -> 96 -> 144.
      int newLen = Math.Max(1, m_Buffer.Length);
      while (m_Pos + count > newLen)
      {
        newLen = (int)Math.Ceiling(newLen * k_GrowthFactor);
      }
      byte[] tmp = new byte[newLen];
      m_Buffer.CopyTo(tmp, 0);
      m_Buffer = tmp;
    }

    public void SeekZero()
    {
      m_Pos = 0;
    }

    /// <summary>
    /// Reads from the given bytes from now on, starting at 0.
    /// </summary>
    public void Replace(byte[] buffer)
    {
      m_Buffer = buffer;
      m_Pos = 0;
    }

    public override string ToString()
    {
      return string.Format("NetBuf sz:{0} pos:{1}", m_Buffer.Length, m_Pos);
    }
  }
}
