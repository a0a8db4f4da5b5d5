using System;
using System.Net;

namespace At.Networking
{
  /// <summary>
  /// The server address and port of a socket that has connected.
  /// </summary>
  public class TcpServerConnectedEventArgs : EventArgs
  {
    public TcpServerConnectedEventArgs(IPAddress[] ipAddresses, int port)
    {
      IpAddresses = ipAddresses;
      Port = port;
    }

    public IPAddress[] IpAddresses { get; private set; }

    public int Port { get; private set; }
  }
}
