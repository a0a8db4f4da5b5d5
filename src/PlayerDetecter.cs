/*
 * Copies each frame rendered by buffCamera into a byte array and passes it, with its size and a
 * device-orientation code, to the native setData function. InitDetecter sizes the render target,
 * byte buffer and readback texture from WebCamPlayer's source size, turns on the gyroscope and
 * starts the OnFrame coroutine. Update turns gravity into a rotation code from 0 to 3 each frame,
 * and OnFrame sends whatever code is current at the end of that frame. OnDestroy turns the
 * gyroscope off and stops the loop.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections;


public class PlayerDetecter : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at the last instance that woke.
    /// </summary>
    public static PlayerDetecter Instance = null;

    public Camera buffCamera;

    private RenderTexture targetRT;
    private RenderTextureDescriptor frameDesc;
    private byte[] buff;
    private Texture2D buffTex2D;
    private Coroutine task = null;

    private int rotation;


    [DllImport("native-lib-tt", EntryPoint = "setData")]
    private static extern void setData(ref byte data, int size, int width, int height,int rotation);




    private void Awake()
    {
        Instance = this;
    }

    public void InitDetecter()
    {
        // Orthographic size scales with source height against 1080: a 720-pixel source gives about
        // 0.667, and a 1080 source gives 1.
        buffCamera.orthographicSize = WebCamPlayer.Instance.GetSourceHeight / 1080f;
        
        frameDesc = new RenderTextureDescriptor(WebCamPlayer.Instance.GetSourceWidth, WebCamPlayer.Instance.GetSourceHeight, RenderTextureFormat.ARGB32, 24);
        targetRT = RenderTexture.GetTemporary(frameDesc);
        // Four bytes per pixel matches the RGBA32 texture below, so its raw data fills buff
        // exactly; a 1280x720 source gives 3,686,400 bytes.
        buff = new byte[targetRT.width * targetRT.height * 4];
        buffTex2D = new Texture2D(targetRT.width, targetRT.height, TextureFormat.RGBA32, false);
        Input.gyro.enabled = true;

        // The guard stops a second call from starting a second capture loop.
        if (task == null)
        {
            task = StartCoroutine(OnFrame());
        }

    }


    void OnDestroy()
    {
        // Pairs with the gyroscope being turned on in InitDetecter.
        Input.gyro.enabled = false;
        if (task != null)
        {
            StopCoroutine(task);
        }
        task = null;
    }

    private IEnumerator OnFrame()
    {
        var yielder = new WaitForEndOfFrame();

        while (true)
        {
            // Waiting for end of frame lets the frame's rendering and Update's rotation change
            // finish first.
            yield return yielder;

            RenderTexture prevActiveRT = RenderTexture.active;
            RenderTexture prevTargetRT = buffCamera.targetTexture;

            RenderTexture.active = targetRT;
            buffCamera.targetTexture = targetRT;

            buffCamera.Render();
            // ReadPixels reads from RenderTexture.active, which is why targetRT is made active
            // above.
            buffTex2D.ReadPixels(new Rect(0, 0, targetRT.width, targetRT.height), 0, 0, false);
            buffTex2D.Apply();

            buffTex2D.GetRawTextureData().CopyTo(buff, 0);




            // Passing the first element by ref gives the native code a pointer into the whole
            // array for the length of the call.
            setData(ref buff[0], buff.Length, targetRT.width, targetRT.height,rotation);

            RenderTexture.active = prevActiveRT;
        }
    }



    // Update is called once per frame
    void Update()
    {
        //下握り
        if(Input.gyro.gravity.y < -0.5f)
        {
            // Gravity regions map to codes: y below -0.5 with x within ±0.5 gives 0; y from -0.5
            // to 0.5 with x under -0.5 gives 3, or over 0.5 gives 1; y above 0.5 with x within
            // ±0.5 gives 2. For example, gravity (0.8, -0.2) gives 1. A diagonal reading such as
            // (-0.6, -0.6) falls in no region and keeps the previous code.
            if(Input.gyro.gravity.y >= -1)
            {
                if(Input.gyro.gravity.x <= 0)
                {
                    if(Input.gyro.gravity.x >=-0.5f)
                    {
                        rotation = 0;
                    }
                }
                if(Input.gyro.gravity.x <= 0.5f)
                {
                    if(Input.gyro.gravity.x >= 0)
                    {
                        rotation = 0;
                    }
                }
            }
        }
        //右横持ち
        if(Input.gyro.gravity.y <= 0)
        {
            if(Input.gyro.gravity.y >= -0.5f)
            {
                if(Input.gyro.gravity.x < -0.5f)
                {
                    if(Input.gyro.gravity.x >= -1)
                    {
                        rotation = 3;
                    }
                }
                if(Input.gyro.gravity.x <= 1)
                {
                    if(Input.gyro.gravity.x > 0.5f)
                    {
                        rotation = 1;
                    }
                }
            }
        }
        //右横持ち少し重力感度
        if (Input.gyro.gravity.y <= 0.5f)
        {
            // This block covers y from 0 to 0.5, so with the block above the side-hold range runs
            // from -0.5 to 0.5. At y exactly 0 both blocks run, and they assign the same codes.
            if (Input.gyro.gravity.y >= 0)
            {
                if (Input.gyro.gravity.x < -0.5f)
                {
                    if (Input.gyro.gravity.x >= -1)
                    {
                        rotation = 3;
                    }
                }
                if (Input.gyro.gravity.x <= 1)
                {
                    if (Input.gyro.gravity.x > 0.5f)
                    {
                        rotation = 1;
                    }
                }
            }
        }

        //上握り
        if (Input.gyro.gravity.y <= 1)
        {
            if (Input.gyro.gravity.y > 0.5f)
            {
                if (Input.gyro.gravity.x <= 0)
                {
                    if (Input.gyro.gravity.x >= -0.5f)
                    {
                        rotation = 2;
                    }
                }
                if (Input.gyro.gravity.x <= 0.5f)
                {
                    if (Input.gyro.gravity.x >= 0)
                    {
                        rotation = 2;
                    }
                }
            }
        }

        
    }


}
