/*
 * Exercises MyUnityWebRequest by hand: three seconds after Start it reads a log file from
 * persistent storage and uploads it. The JSON POST and GET helpers and their reply handlers can be
 * called separately. The plain classes mirror request and reply JSON for LitJson, which maps
 * fields by name.
 */
using At.Networking;
using LitJson;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Post_DataName
{
    public string captchaScene;
    public string code;
    public string imageId;
    public string phone;
}

public class Post_Recv_DataName
{
    public int code;
    public string msg;
    public string data;

}

public class Get_Recv_DataName
{
    public int code;
    public string msg;
    public bool data;
}

public class UpdateFile_Recv_DataName
{
    public int code;
    public string msg;
    public UpdateFile_Recv_Data data;

}

public class UpdateFile_Recv_Data
{
    public string md5;
    public int size;
    public string url;
    public string wxShareQr;
}

/// <summary>
/// Wraps SoundPage so the JSON has a nested page object.
/// </summary>
public class Post_SoundPage
{
    public SoundPage page;
}
public class SoundPage
{
    public int pageIndex; 
    public int pageSize; 
}

public class Post_Recv_SoundPage
{
    public int code;
    public string msg;
    public Post_SoundPageData data;
}

public class Post_SoundPageData
{ 
    public List<Post_SoundPageNode> list;
    public int count;
    public int pageSize;
    public int pages;
    public bool firstPage;
    public bool lastPage;
}

public class Post_SoundPageNode
{

}


public class HttpTest : MonoBehaviour
{
    public RawImage image;
    void Start()
    {
        // Invoke finds the method by its name string, so renaming ttttt silently breaks this call.
        Invoke("ttttt", 3.0f);
    }
    public void ttttt()
    {
        UpdateFile_LogicName();
    }



    public void Post_LogicName()
    {
        // Serializes to {"page":{"pageIndex":1,"pageSize":10}}.
        Post_SoundPage JsonData = new Post_SoundPage();
        JsonData.page = new SoundPage();
        JsonData.page.pageIndex = 1;
        JsonData.page.pageSize = 10;
        string json = LitJson.JsonMapper.ToJson(JsonData);
        Debug.Log(json);

        List<HandlerList> requestHandlerHeader = new List<HandlerList>();
        requestHandlerHeader.Add(new HandlerList("access-token", "ACCESS_TOKEN_PLACEHOLDER"));
        requestHandlerHeader.Add(new HandlerList("refresh-token", "REFRESH_TOKEN_PLACEHOLDER"));

        // Only queues the request; it goes out when something calls SendServer. Both token header
        // values are replaced with NetworkClass.token_access at send time.
        MyUnityWebRequest.Instance.Post("http://203.0.113.10:8008/dance/material/list", json, Post_Recv_LogicName, requestHandlerHeader);
    }
    public void Post_Recv_LogicName(UnityWebRequestNew wr)
    {
        Debug.Log(wr.url);
        Debug.Log(wr.responseCode);
        Debug.Log(wr.text);

        // Reads the untyped JsonData tree. The last two lines need at least two list items, each
        // with an info key.
        JsonData JsonTextRecv = JsonMapper.ToObject(wr.text);
        Debug.Log(JsonTextRecv["code"]);
        Debug.Log(JsonTextRecv["msg"]);
        Debug.Log(JsonTextRecv["data"]["count"]);
        Debug.Log(JsonTextRecv["data"]["firstPage"]);
        Debug.Log(JsonTextRecv["data"]["pageSize"]);
        Debug.Log(JsonTextRecv["data"]["pages"]);
        Debug.Log(JsonTextRecv["data"]["lastPage"]);
        Debug.Log(JsonTextRecv["data"]["list"][0]["info"]);
        Debug.Log(JsonTextRecv["data"]["list"][1]["info"]);
    }


    public void Get_LogicName()
    {
        // Queued like the POST above, with no extra headers.
        MyUnityWebRequest.Instance.Get("http://203.0.113.10:8009/oauth/imgcode/vevify?code=", Get_Recv_LogicName, null);
    }
    public void Get_Recv_LogicName(UnityWebRequestNew wr)
    {
        Debug.Log(wr.url);
        Debug.Log(wr.responseCode);
        // ToObject fills fields by name, so the reply's data must be a JSON boolean here.
        Get_Recv_DataName JsonTextRecv = JsonMapper.ToObject<Get_Recv_DataName>(wr.text);
        Debug.Log(JsonTextRecv.code);
        Debug.Log(JsonTextRecv.msg);
        Debug.Log(JsonTextRecv.data);
    }


    public void UpdateFile_LogicName()
    {
        Debug.Log(Application.persistentDataPath);

        //读取数据
        FileStream fs2 = new FileStream(Application.persistentDataPath + "/aaaa_2020_2_19.txt", FileMode.Open, FileAccess.Read);
        fs2.Seek(0, SeekOrigin.Begin);
        Debug.Log("数据大小：" + fs2.Length);
        // The whole file is held in one array, which the upload sends as-is under the given file
        // name.
        byte[] bytes = new byte[fs2.Length];     //创建一个缓存区         
        fs2.Read(bytes, 0, (int)fs2.Length);      //读取一个文件，直接读取到内存里面
        fs2.Close();
        fs2.Dispose();
        fs2 = null;

        // These values are read when UpDataLogFiles serializes m_UpLogData, so they must be set
        // before that call.
        MyUnityWebRequest.Instance.m_UpLogData.logType = "exception";
        MyUnityWebRequest.Instance.m_UpLogData.appChannel = "XBW";
        MyUnityWebRequest.Instance.m_UpLogData.appVersion = "1.1.1";
        MyUnityWebRequest.Instance.m_UpLogData.deviceId = "WDSEIOD123123KJLJSD222";
        MyUnityWebRequest.Instance.m_UpLogData.osVersion = "android 6.0";
        MyUnityWebRequest.Instance.m_UpLogData.remark = "热舞风暴AR";
        MyUnityWebRequest.Instance.UpDataLogFiles(bytes, "aaaa_2020_2_19.txt", "1000120", UpdateFile_Recv_LogicName);
    }
    public void UpdateFile_Recv_LogicName(UnityWebRequest wr)
    {
        Debug.Log(wr.url);
        Debug.Log(wr.responseCode);
        // Receives the raw request, so it reads downloadHandler.text directly whether or not the
        // upload succeeded.
        Debug.Log(wr.downloadHandler.text);
    }


}
