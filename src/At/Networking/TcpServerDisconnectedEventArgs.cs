using System;
using System.Net;

namespace At.Networking
{
  /// <summary>
  /// The server address and port of a socket that has lost its connection.
  /// </summary>
  public class TcpServerDisconnectedEventArgs : EventArgs
  {
    public TcpServerDisconnectedEventArgs(IPAddress[] ipAddresses, int port)
    {
      IpAddresses = ipAddresses;
      Port = port;
    }

    public IPAddress[] IpAddresses { get; private set; }

    public int Port { get; private set; }
  }
}
