/*
 * Wraps a Java remote-server object and a native library for a Unity Android app: it starts a
 * remote device, opens streams, sets stream modes and device properties, and reads frames. A
 * lazily created singleton builds the Java object in its constructor and passes it a proxy through
 * which the Java side reports start results, stream readiness and errors. onStreamReady stores
 * each stream's handle by frame type, and ReadRemoteFrame passes that handle to the native read
 * call. The expected order is GetInstance, ConnectRemoteDevice, OpenRemoteDeviceStream, and then
 * ReadRemoteFrame once the stream-ready callback has fired.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class AndroidRemoveServer
{
    private AndroidJavaObject activityContext;
    private AndroidJavaObject helper;

    private RemoteServerCallback remoteServerCallback;
    private OnRemoteDeviceConnectState remoteDeviceConnectedCallback;
    private OnRemoteStreamOpenState remoteStreamOpenStateCallback;

    /// <summary>
    /// Native read of the next frame for a stream handle; ReleaeFrame binds the matching native
    /// release entry point for returned frames.
    /// </summary>
    [DllImport("HjNative", EntryPoint = "hj_read_remote_frame")]
    public static extern IntPtr ReadImiImageFrame(long handle);

    [DllImport("HjNative", EntryPoint = "hj_release_remote_frame")]
    public static extern void ReleaeFrame(IntPtr handle);

    /// <summary>
    /// Its methods are called from Java by name and reach the owner through the static instance, so
    /// they do nothing after Release.
    /// </summary>
    class RemoteServerCallback : AndroidJavaProxy
    {
        public RemoteServerCallback() : base("com.welvovio.imipm.RemoteServer$RemoteServerCallback") { }

        /// <summary>
        /// The start outcome goes to the delegate stored by ConnectRemoteDevice.
        /// </summary>
        void onStartDeviceEnd(int result, string msg)
        {
            if (instance != null)
            {
                instance.remoteDeviceConnectedCallback(result, msg);
            }
        }
        void onDeviceStateChanged(int state)
        {
            if (instance != null)
            {
            }
        }
        /// <summary>
        /// Only the first successfully opened handle per frame type is kept. Later stream-ready calls
        /// for that type are dropped and do not invoke the callback.
        /// </summary>
        void onStreamReady(bool openSuccess, int imiFrameType,int handle)
        {
            if (instance != null && !instance.streamHandles.ContainsKey(imiFrameType))
            {
                if (openSuccess)
                {
                    instance.streamHandles.Add(imiFrameType, handle);
                }
                instance.remoteStreamOpenStateCallback(openSuccess, imiFrameType, handle);
            }
        }
        /// <summary>
        /// Server errors reuse the connect delegate, so that delegate receives both start results
        /// and later error codes.
        /// </summary>
        void onServerError(int errorCode, string message)
        {
            if (instance != null)
            {
                instance.remoteDeviceConnectedCallback(errorCode, message);
            }
        }
    }

    #region RemoteDevice callback

    public delegate void OnRemoteDeviceConnectState(int errCode, string msg);
    public delegate void OnRemoteDeviceStateChanged(int state);
    public delegate void OnRemoteStreamOpenState(bool openSuccess, int imiFrameType, int handle);
    #endregion


    /// <summary>
    /// Private so that only GetInstance creates it; if the Java object cannot be built, helper
    /// stays null and every helper-backed method does nothing.
    /// </summary>
    private AndroidRemoveServer()
    {
        checkHelperNotNull();
    }
    
    private static AndroidRemoveServer instance = null;
    private static object _lock = new object();

    public static AndroidRemoveServer Instance
    {
        get { return instance; }
    }

    public static AndroidRemoveServer GetInstance()
    {
        if (instance == null)
        {
            lock (_lock)
            {
                if (instance == null)
                {
                    instance = new AndroidRemoveServer();
                }
            }
        }
        return instance;
    }

    /// <summary>
    /// The callback is stored before start so that an immediate onStartDeviceEnd reaches it.
    /// </summary>
    public bool ConnectRemoteDevice(OnRemoteDeviceConnectState remoteDeviceConnectedCallback)
    {
        if(helper != null)
        {
            this.remoteDeviceConnectedCallback = remoteDeviceConnectedCallback;
            return  helper.Call<bool>("start");
        }
        return true;
    }

    /// <summary>
    /// One shared delegate serves all frame types; each call replaces the delegate set by the
    /// previous call.
    /// </summary>
    public void OpenRemoteDeviceStream(int frameType,OnRemoteStreamOpenState state)
    {
        if (helper != null)
        {
            remoteStreamOpenStateCallback = state;
            helper.Call("startStream", frameType);
        }
    }

    public void SetRemoteStreamMode(int frameType, int pixelFormat, int width, int height)
    {
        if (helper != null)
        {
            helper.Call("setFramemode", frameType, pixelFormat, width, height);
        }
    }
    public void SetRemoteDeviceProperty(int propertyId, int value)
    {
        if (helper != null)
        {
            helper.Call("setDeviceProperty", propertyId, value);
        }
    }

    public void GetRemoteDeviceProperty(int propertyId)
    {
        if (helper != null)
        {
            helper.Call<int>("getDeviceProperty", propertyId);
        }
    }

    /// <summary>
    /// Shuts down the Java object and clears the static instance, so later proxy callbacks are
    /// ignored and GetInstance builds a new server.
    /// </summary>
    public void Release()
    {
        if (helper != null)
        {
            helper.Call("shutdown");
        }
        instance = null;
    }

    /// <summary>
    /// Looks up the handle saved by onStreamReady: if type 1 was opened with handle 7,
    /// ReadRemoteFrame(1) calls the native read with 7. An unopened type returns IntPtr.Zero
    /// without a native call.
    /// </summary>
    public IntPtr ReadRemoteFrame(int streamType)
    {
        if (streamHandles.ContainsKey(streamType))
        {
            IntPtr _handle = ReadImiImageFrame(streamHandles[streamType]);
            return _handle ;
        }
        return IntPtr.Zero;
    }

    /// <summary>
    /// Frame type to native stream handle, filled only from onStreamReady.
    /// </summary>
    Dictionary<int, int> streamHandles = new Dictionary<int, int>();

    /// <summary>
    /// The proxy is created once and handed to newInstance together with the activity, so the Java
    /// side can call back into this class.
    /// </summary>
    private bool checkHelperNotNull()
    {
        //! 获取应用程序主界面activity
        if (activityContext == null)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        if (helper == null)
        {
            using (var imiUtil = new AndroidJavaClass("com.welvovio.imipm.RemoteServer"))
            {
                if (imiUtil != null)
                {
                    if (remoteServerCallback == null)
                    {
                        remoteServerCallback = new RemoteServerCallback();
                    }
                    helper = imiUtil.CallStatic<AndroidJavaObject>("newInstance", activityContext, remoteServerCallback);

                }
            }
        }
        return helper != null;
    }
}
