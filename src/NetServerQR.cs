/*
 * Shows a QR code on this object's UITexture that carries the local network server's connection
 * details. Start joins a "vallanix:" prefix with the server IP, port, device id, player id and log
 * guid, separated by "&", and Encode turns that string into a black-and-white Texture2D through
 * ZXing.
 */
using com.vallanix.utils;
using System.Collections.Generic;
using UnityEngine;
using ZXing;
using ZXing.QrCode.Internal;
/// <summary>
/// 生成局域网发布的二维码
/// 二维码生成插件 Zxing
/// </summary>
public class NetServerQR : MonoBehaviour
{
    UITexture texture;
    private void Awake()
    {
        // Cached in Awake so Start can assign the QR texture; the UITexture must be on the same
        // GameObject.
        texture = GetComponent<UITexture>();
    }
    void Start()
    {
        string str = "vallanix:";
        str += NetServer.IP;
        str += "&";
        str += NetServer.Instance.Port;
        str += "&";
        str += GameManager.Ins.DeviceId;
        str += "&";
        str += playerId;
        str += "&";
        str += LogOutputHandler.guid;

        texture.mainTexture = Encode(str, 256, 256);
    }

    string playerId
    {
        get
        {
            // Uses the logged-in account id when the game manager is initialized and the id is
            // non-zero, else the id saved under PlayerIdKey, else the literal "00000".
            if (GameManager.IsInited && null != GameManager.Ins.AccountMgr && GameManager.Ins.AccountMgr.userData.id != 0)
            {
                return GameManager.Ins.AccountMgr.userData.id.ToString();
            }
            else
            {
                if (PlayerPrefs.HasKey("PlayerIdKey"))
                {
                    return PlayerPrefs.GetInt("PlayerIdKey").ToString();
                }
            }
            return "00000";
        }
    }
    void Update()
    {
    }

    //文字转成二维码
    public static Texture2D Encode(string text, int width, int height)
    {
        var writer = new ZXing.MultiFormatWriter();
        Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>()
        {
            { EncodeHintType.CHARACTER_SET, "UTF-8"},//设置字符集
            {EncodeHintType.MARGIN,1 },//设置边框
            { EncodeHintType.ERROR_CORRECTION,ErrorCorrectionLevel.M}//设置容错级别
        };
        // With UTF-8, a one-module margin and error correction level M, ZXing scales the code to
        // the requested size; the texture is then sized from the returned matrix.
        var result = writer.encode(text, BarcodeFormat.QR_CODE, width, height, hints);
        int boundW = result.Width;
        int boundH = result.Height;
        var texture = new Texture2D(boundW, boundH);
        for (int w = 0; w < boundH; w++)
        {
            for (int h = 0; h < boundW; h++)
            {
                // Set modules become black pixels and unset ones white; Apply uploads all the
                // SetPixel changes, without which the texture would not show them.
                if (result[w, h])
                {
                    texture.SetPixel(h, w, Color.black);
                }
                else
                {
                    texture.SetPixel(h, w, Color.white);
                }
            }
        }
        texture.Apply();
        return texture;
    }
}
