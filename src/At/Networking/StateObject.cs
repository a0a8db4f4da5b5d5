/*
 * Per-read state for a TcpClient: an 8192-byte receive buffer plus counters and sizes for the
 * packet being read.
 */
using System.Net.Sockets;

namespace At.Networking
{
  internal class StateObject
  {
    public TcpClient client;
    public const int BufferSize = 8192;
    public byte[] buffer = new byte[BufferSize];
    public int totalBytesRead;
    public string readType;
    public int nTag;
    public int iBodySize;
    public int nReadSize;
    public int wPacketSize;
  }
}
