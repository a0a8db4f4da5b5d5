using System;
using System.Net;

namespace At.Networking
{
  /// <summary>
  /// An exception raised while connecting to, reading from or writing to the server.
  /// </summary>
  public class TcpServerExceptionOccurredEventArgs : EventArgs
  {
    public TcpServerExceptionOccurredEventArgs(IPAddress[] ipAddresses, int port, Exception exception)
    {
      IpAddresses = ipAddresses;
      Port = port;
      Exception = exception;
    }

    public IPAddress[] IpAddresses { get; private set; }

    public int Port { get; private set; }

    public Exception Exception { get; private set; }

    public override string ToString()
    {
      return string.Join(",", Array.ConvertAll(IpAddresses ?? new IPAddress[0], a => a.ToString())) + ":" + Port + " " + Exception;
    }
  }
}
