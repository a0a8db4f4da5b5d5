/*
 * Keeps one Unity object alive across scenes that owns the current GameSocket, sends commands
 * through it, and runs queued work in FixedUpdate. Callers either call initSocket and then
 * connectSocket, or call callSocket, which does both and routes received data to the manager's own
 * read callback. Each path first disposes the previous socket and then hooks the logging handlers
 * to the new one. On every fixed tick while connected, a check spaced by interval closes a socket
 * whose last alive time is too old. A drop that follows a seen connection fires ServerDisconnected
 * once, and the same tick then drains the action queue and the callback queue in arrival order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using At.Networking;
using UnityEngine;

namespace At.Networking
{
  public class GameSocketMgr : MonoBehaviour
  {
    /// <summary>
    /// Age in seconds of LasetAliveTime at which FixedUpdate closes the socket; with 60, a last
    /// alive time 60 or more seconds old triggers Close at the next check.
    /// </summary>
    public float socketAliveTime = 60f;
    /// <summary>
    /// Seconds between alive checks, measured in Time.time; lastInterval holds the time of the last
    /// check and starts at 0, so the first check can run once Time.time reaches 1.
    /// </summary>
    public float interval = 1f;

    public float lastInterval;

    private static GameSocketMgr _instance;
    private GameSocket _gameSocket;

    private Queue<Action> _actionQueue = new Queue<Action>();
    private Queue<SocketCallback> _socketCallBack = new Queue<SocketCallback>();

    /// <summary>
    /// Set only by a passed alive check, so a disconnect is reported only after at least one check
    /// saw the socket connected, and only once per drop.
    /// </summary>
    private bool connectedToServer;

    /// <summary>
    /// Creates the object on first call and survives scene loads; Dispose clears the field so the
    /// next call builds a fresh one.
    /// </summary>
    public static GameSocketMgr getInstance()
    {
      if (_instance == null)
      {
        GameObject gameObj = new GameObject("GameSocketMgr");
        _instance = gameObj.AddComponent<GameSocketMgr>();
        DontDestroyOnLoad(gameObj);
      }

      return _instance;
    }

    //关闭游戏服务器,重新登录游戏或退出游戏
    public void closeSocket()
    {
      // The reference is kept after Dispose, so isConnecting and getSocket still see the old
      // socket until a new one is created.
      if (_gameSocket != null)
      {
        _gameSocket.Dispose();
      }
    }

    /**
     * 初始化socket
     */
    public void initSocket(string iHostName, int port, OnReadSocketDataCallback callBack)
    {
      closeSocket();

      _gameSocket = new GameSocket(iHostName, port, this);

      if (_gameSocket != null)
      {
        _gameSocket.onReadSocketDataCallback = callBack;
      }

      initSocketEvent();
    }

    /**
     * 链接socket
     */
    public void connectSocket()
    {
      if (_gameSocket != null)
      {
        _gameSocket.Connect();
      }
    }

    /*
     * 初始化socket,并链接socket
     */
    public void callSocket(string iHostName, int port)
    {
      closeSocket();
      _gameSocket = new GameSocket(iHostName, port, this);

      if (_gameSocket != null)
      {
        _gameSocket.onReadSocketDataCallback = OnReadSocketDataCallback;
        initSocketEvent();
      }

      connectSocket();
    }

    /**
     * 发送数据 
     */
    public void sendSocketData(ushort wMainCmdID,ushort wSubCmdID, TorleToWriter writer)
    {
      if (_gameSocket != null)
      {
        // A null writer sends a null payload; otherwise ToArray copies the written bytes, so
        // reusing the writer afterwards does not change what was passed.
        _gameSocket.SendData(wMainCmdID, wSubCmdID, writer != null ? writer.ToArray() : null);
      }
    }

    /**
     * 发送数据 
     */
    public void sendSocketData(ushort wMainCmdID, ushort wSubCmdID)
    {
      if (_gameSocket != null)
      {
        _gameSocket.SendData(wMainCmdID, wSubCmdID, null);
      }
    }

    //正真的读取socket回调方法
    public void OnReadSocketDataCallback(bool bSuccess, ushort wMainCmdID, ushort wSubCmdID, TorleToReader reader, int wDataSize)
    {
    }

    /**
     * 是否链接socket
     */
    public bool isConnecting()
    {
      if (_gameSocket == null)
      {
        return false;
      }

      return _gameSocket.Connected;
    }

    public GameSocket getSocket()
    {
      return _gameSocket;
    }

    public void Dispose()
    {
      _instance = null;
      // Destroy triggers OnDestroy, which closes the socket.
      Destroy(gameObject);
    }

    private void OnDestroy()
    {
      closeSocket();
    }

    //add socket回调队列
    public void AddSocketCallback(SocketCallback callback)
    {
      _socketCallBack.Enqueue(callback);
    }

    //add 事件队列
    public void AddAction(Action a)
    {
      _actionQueue.Enqueue(a);
    }

    private void FixedUpdate()
    {
      if (_gameSocket != null)
      {
        if (_gameSocket.Connected && Time.time - lastInterval >= interval)
        {
          connectedToServer = true;
          lastInterval = Time.time;
          if ((DateTime.Now - _gameSocket.LasetAliveTime).TotalSeconds >= socketAliveTime)
          {
            _gameSocket.Close();
          }
        }

        if (!_gameSocket.Connected && connectedToServer)
        {
          connectedToServer = false;
          // Passes null event arguments, which TcpServerDisconnectedEvent tolerates through its
          // null-conditional reads.
          _gameSocket.ServerDisconnected.Invoke(null, null);
        }
      }

      if (_actionQueue.Count > 0)
      {
        // The loop rechecks Count on each pass, so actions enqueued while draining also run in
        // this same tick.
        while (_actionQueue.Count > 0)
        {
          Action action = _actionQueue.Dequeue();
          action.Invoke();
        }
      }

      if (_socketCallBack.Count > 0)
      {
        while (_socketCallBack.Count > 0)
        {
          SocketCallback callback = _socketCallBack.Dequeue();
          callback.action.Invoke(callback.bSuccess, callback.wMainCmdID, callback.wSubCmdID, callback.pszData,
            callback.wDataSize);
        }
      }
    }

    /// <summary>
    /// 绑定socket 事件
    /// </summary>
    public void initSocketEvent()
    {
      if (_gameSocket != null)
      {
        // Subscribed once for each new GameSocket; these handlers only log.
        _gameSocket.ServerConnected += TcpServerConnectedEvent;
        _gameSocket.ServerDisconnected += TcpServerDisconnectedEvent;
        _gameSocket.ServerExceptionOccurred += TcpServerExceptionOccurredEvent;
      }
    }

    public void TcpServerConnectedEvent(object obj, TcpServerConnectedEventArgs tcp)
    {
      Debug.Log("服务器链接成功IP：" + tcp.IpAddresses + ",PORT:" + tcp.Port);
    }

    public void TcpServerDisconnectedEvent(object obj, TcpServerDisconnectedEventArgs tcp)
    {
      Debug.Log("服务器的连接已断开IP：" + tcp?.IpAddresses + ",PORT:" + tcp?.Port);
    }

    public void TcpServerExceptionOccurredEvent(object obj, TcpServerExceptionOccurredEventArgs tcp)
    {
      Debug.Log("发生异常：" + tcp);
    }
  }
}
