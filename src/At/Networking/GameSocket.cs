using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

namespace At.Networking
{
  /// <summary>
  /// TCP connection to the game server. Every packet starts with an 8-byte header: data kind (1
  /// byte), check code (1 byte), packet size including the header (ushort), main command (ushort)
  /// and sub command (ushort), little-endian. Received packets and events are handed to
  /// GameSocketMgr, which runs them on the main thread.
  /// </summary>
  public class GameSocket
  {
    public const int HeadSize = 8;

    private readonly string hostName;
    private readonly int port;
    private readonly GameSocketMgr mgr;

    private TcpClient client;
    private NetworkStream stream;
    private IPAddress[] addresses = new IPAddress[0];

    // Bytes received but not yet parsed into whole packets.
    private byte[] recvBuffer = new byte[StateObject.BufferSize];
    private int recvLength;

    public OnReadSocketDataCallback onReadSocketDataCallback;

    public event EventHandler<TcpServerConnectedEventArgs> ServerConnected;

    /// <summary>
    /// A field rather than an event, so GameSocketMgr can raise it when it sees the drop.
    /// </summary>
    public EventHandler<TcpServerDisconnectedEventArgs> ServerDisconnected;

    public event EventHandler<TcpServerExceptionOccurredEventArgs> ServerExceptionOccurred;

    public GameSocket(string hostName, int port, GameSocketMgr mgr)
    {
      this.hostName = hostName;
      this.port = port;
      this.mgr = mgr;
      LasetAliveTime = DateTime.Now;
    }

    public bool Connected
    {
      get { return client != null && client.Connected; }
    }

    /// <summary>
    /// When data last came from the server (or the connection was made).
    /// </summary>
    public DateTime LasetAliveTime { get; private set; }

    /// <summary>
    /// Connects in the background; ServerConnected is raised on the main thread once connected.
    /// </summary>
    public void Connect()
    {
      Close();
      try
      {
        addresses = Dns.GetHostAddresses(hostName);
        client = new TcpClient(AddressFamily.InterNetwork);
        client.BeginConnect(addresses, port, OnConnected, client);
      }
      catch (Exception ex)
      {
        RaiseException(ex);
      }
    }

    private void OnConnected(IAsyncResult ar)
    {
      TcpClient tcp = (TcpClient)ar.AsyncState;
      try
      {
        tcp.EndConnect(ar);
        if (tcp != client)
        {
          return;
        }
        stream = tcp.GetStream();
        recvLength = 0;
        LasetAliveTime = DateTime.Now;
        mgr.AddAction(() =>
        {
          if (ServerConnected != null)
          {
            ServerConnected(this, new TcpServerConnectedEventArgs(addresses, port));
          }
        });
        StateObject state = new StateObject();
        state.client = tcp;
        stream.BeginRead(state.buffer, 0, StateObject.BufferSize, OnRead, state);
      }
      catch (Exception ex)
      {
        RaiseException(ex);
      }
    }

    private void OnRead(IAsyncResult ar)
    {
      StateObject state = (StateObject)ar.AsyncState;
      if (state.client != client)
      {
        return;
      }
      try
      {
        int read = stream.EndRead(ar);
        if (read <= 0)
        {
          // The server closed the connection; GameSocketMgr notices Connected going false.
          Close();
          return;
        }
        state.totalBytesRead += read;
        LasetAliveTime = DateTime.Now;
        Append(state.buffer, read);
        ParsePackets();
        stream.BeginRead(state.buffer, 0, StateObject.BufferSize, OnRead, state);
      }
      catch (Exception ex)
      {
        RaiseException(ex);
        Close();
      }
    }

    private void Append(byte[] data, int count)
    {
      if (recvLength + count > recvBuffer.Length)
      {
        byte[] tmp = new byte[Math.Max(recvBuffer.Length * 2, recvLength + count)];
        Array.Copy(recvBuffer, tmp, recvLength);
        recvBuffer = tmp;
      }
      Array.Copy(data, 0, recvBuffer, recvLength, count);
      recvLength += count;
    }

    /// <summary>
    /// Hands every complete packet in the buffer to the manager, reader placed after the header.
    /// </summary>
    private void ParsePackets()
    {
      while (recvLength >= HeadSize)
      {
        int packetSize = recvBuffer[2] | (recvBuffer[3] << 8);
        if (packetSize < HeadSize)
        {
          throw new InvalidOperationException("GameSocket bad packet size " + packetSize);
        }
        if (recvLength < packetSize)
        {
          return;
        }
        byte[] packet = new byte[packetSize];
        Array.Copy(recvBuffer, packet, packetSize);
        Array.Copy(recvBuffer, packetSize, recvBuffer, 0, recvLength - packetSize);
        recvLength -= packetSize;

        SocketCallback callback = new SocketCallback();
        callback.action = onReadSocketDataCallback;
        callback.bSuccess = true;
        callback.wMainCmdID = (ushort)(packet[4] | (packet[5] << 8));
        callback.wSubCmdID = (ushort)(packet[6] | (packet[7] << 8));
        callback.pszData = new TorleToReader(packet);
        callback.pszData.reset();
        callback.wDataSize = packetSize;
        if (callback.action != null)
        {
          mgr.AddSocketCallback(callback);
        }
      }
    }

    /// <summary>
    /// Sends one packet. data is a message written after TorleToWriter.StartMessage, so its first
    /// 8 bytes are the header, filled in here; null sends a header alone.
    /// </summary>
    public void SendData(ushort wMainCmdID, ushort wSubCmdID, byte[] data)
    {
      byte[] packet = data != null && data.Length >= HeadSize ? data : new byte[HeadSize];
      WriteHead(packet, wMainCmdID, wSubCmdID);
      Send(packet);
    }

    /// <summary>
    /// Sends a string (UTF-8) as the packet body.
    /// </summary>
    public void SendDataStr(ushort wMainCmdID, ushort wSubCmdID, string str)
    {
      byte[] body = Encoding.UTF8.GetBytes(str ?? string.Empty);
      byte[] packet = new byte[HeadSize + body.Length];
      Array.Copy(body, 0, packet, HeadSize, body.Length);
      WriteHead(packet, wMainCmdID, wSubCmdID);
      Send(packet);
    }

    private static void WriteHead(byte[] packet, ushort wMainCmdID, ushort wSubCmdID)
    {
      if (packet.Length > ushort.MaxValue)
      {
        throw new ArgumentException("GameSocket packet too long: " + packet.Length);
      }
      packet[0] = 0;
      packet[1] = 0;
      packet[2] = (byte)(packet.Length & 0xFF);
      packet[3] = (byte)(packet.Length >> 8);
      packet[4] = (byte)(wMainCmdID & 0xFF);
      packet[5] = (byte)(wMainCmdID >> 8);
      packet[6] = (byte)(wSubCmdID & 0xFF);
      packet[7] = (byte)(wSubCmdID >> 8);
    }

    private void Send(byte[] packet)
    {
      if (!Connected)
      {
        Debug.LogError("GameSocket send while not connected");
        return;
      }
      try
      {
        stream.Write(packet, 0, packet.Length);
      }
      catch (Exception ex)
      {
        RaiseException(ex);
        Close();
      }
    }

    private void RaiseException(Exception ex)
    {
      mgr.AddAction(() =>
      {
        if (ServerExceptionOccurred != null)
        {
          ServerExceptionOccurred(this, new TcpServerExceptionOccurredEventArgs(addresses, port, ex));
        }
      });
    }

    public void Close()
    {
      TcpClient old = client;
      client = null;
      stream = null;
      if (old != null)
      {
        old.Close();
      }
    }

    /// <summary>
    /// Closes the connection; packets still arriving are no longer handed on.
    /// </summary>
    public void Dispose()
    {
      Close();
      onReadSocketDataCallback = null;
    }

    /// <summary>
    /// Logs the bytes as decimal numbers joined by separator.
    /// </summary>
    public static void PrintBytes(byte[] bytes, string separator)
    {
      Debug.Log(string.Join(separator, Array.ConvertAll(bytes, b => b.ToString())));
    }
  }
}
