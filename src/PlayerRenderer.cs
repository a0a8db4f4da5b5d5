/*
 * Draws the skeletons of up to two tracked players over a UITexture, as joint sprites joined by
 * yellow lines. Init must be called before anything shows. It subscribes to camera width, height
 * and rotation messages, builds a root object under the texture, and creates 20 joints and 19 line
 * segments for each of player ids 1 and 2. Every LateUpdate hides all of them first. It then maps
 * each reported player's joint positions from skeleton-source pixels into texture-local UI
 * coordinates and re-enables the segments that lie inside the texture.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 将所有跟踪到的玩家骨架，渲染到界面上
/// </summary>
public class PlayerRenderer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; if several renderers exist, the last one to wake owns
    /// it.
    /// </summary>
    public static PlayerRenderer Instance;

    private UITexture texture;
    public Texture skeletonTex;
    private Transform rendererRoot;//骨架根节点
    private int rotation;                   // 图像显示旋转角度
    private int width;                      // 骨架数据源宽度
    private int height;                     // 骨架数据源高度

    private bool isInit;
    public bool IsInit {  get { return isInit; } }

    private bool isFrontCamera;             // 是否是前置摄像头
    private int showWidth;                  // 展示窗口宽度
    private int showHeight;                 // 展示窗口高度
    private bool isShowRenderer;            // 是否展示骨骼

    /// <summary>
    /// Refetched every frame in LateUpdate; its keys must be 1 or 2, the only ids Init builds sets
    /// for, or the dictionary lookups there throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, IPlayerInfo> allPlayers;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        allJoints.Clear();
        allSkeletons.Clear();

        Instance = null;

        // Init is the only place the three listeners are added, so an object that was never
        // initialised has nothing to remove.
        if (!isInit)
            return;
        Messenger.RemoveListener<int>(MessageId.Device_CameraWidthChanged.ToString(), OnWidthChanged);
        Messenger.RemoveListener<int>(MessageId.Device_CameraHeightChanged.ToString(), OnHeightChanged);
        Messenger.RemoveListener<int>(MessageId.Device_CameraRotationChanged.ToString(), OnRotationChanged);
    }

    public void Init(UITexture text)
    {
        // The texture is both the parent of every drawn object and the source of the display size,
        // so its width and height should already be final when Init runs.
        texture = text;

        // Later camera size changes overwrite width and height, which ParsePos reads every frame,
        // so the mapping follows the camera without running Init again.
        Messenger.AddListener<int>(MessageId.Device_CameraWidthChanged.ToString(), OnWidthChanged);
        Messenger.AddListener<int>(MessageId.Device_CameraHeightChanged.ToString(), OnHeightChanged);
        Messenger.AddListener<int>(MessageId.Device_CameraRotationChanged.ToString(), OnRotationChanged);

        //创建骨架根节点，Texture的子节点
        rendererRoot = new GameObject("RendererRoot").transform;
        rendererRoot.parent = texture.transform;
        rendererRoot.localPosition = Vector3.zero;
        rendererRoot.localEulerAngles = Vector3.zero;
        rendererRoot.localScale = Vector3.one;


        // These singletons must already exist when Init runs; the sizes read here are only
        // starting values until a change message arrives.
        isFrontCamera = USBCameraDetecter.Instance.IsFrontCamera;
        width = (int)DeviceController.Instance.SkeletonWidth;
        height = (int)DeviceController.Instance.SkeletonHeight;
        showWidth = texture.width;
        showHeight = texture.height;

        // Clearing first lets Init run again without Add throwing on duplicate keys; objects built
        // by an earlier call are not destroyed.
        allJoints.Clear();
        allSkeletons.Clear();
        // CreateSkeletons(i) reads allJoints[i], so the joints for an id must be added before its
        // segments.
        for (int i = 1; i <= 2; i++)
        {
            allJoints.Add(i, CreateJoints());
            allSkeletons.Add(i, CreateSkeletons(i));
        }


        isInit = true;
        isShowRenderer = true;
    }

    //创建20个节点，对应骨架的20个关节点
    private List<Joint> CreateJoints()
    {
        List<Joint> joints = new List<Joint>();
        // Joints are indexed 0 to 19, and every index is the end of some segment; LateUpdate
        // enables joint sprites only through the segments that use them.
        for (int i = 0; i < 20; i++)
        {
            Joint j = new Joint();
            j.gameObj = new GameObject("joint");
            j.gameObj.layer = LayerMask.NameToLayer("UI");
            SetParent(j.gameObj);
            j.skeletonPoint = j.gameObj.AddComponent<UITexture>();
            j.skeletonPoint.width = 16;
            j.skeletonPoint.height = 16;
            // skeletonTex must be assigned before Init, or the 16 by 16 sprites have no texture.
            j.skeletonPoint.mainTexture = skeletonTex;
            joints.Add(j);
        }
        return joints;
    }


    private Dictionary<int, List<Joint>> allJoints = new Dictionary<int, List<Joint>>();
    private Dictionary<int, List<Skeleton>> allSkeletons = new Dictionary<int, List<Skeleton>>();
    //创建骨架渲染对象，一共19个
    private List<Skeleton> CreateSkeletons(int id)
    {
        // Requires allJoints[id] to exist already, so CreateJoints for this id must run first.
        List<Joint> joints = allJoints[id];
        List<Skeleton> skeletons = new List<Skeleton>();

        //骨架连线数组，里面的数字代表关节点索引，相邻两个节点之间连一条线
        List<int[]> indexs = new List<int[]>() {
                new int[4]{ 0, 1, 2, 3 },
                new int[9]{ 7, 6, 5, 4, 2, 8, 9, 10, 11 },
                new int[9]{ 15, 14, 13, 12, 0, 16, 17, 18, 19 }
        };

        // Each chain of n indices yields n - 1 segments joining neighbours: chains of 4, 9 and 9
        // give 3 + 8 + 8 = 19. The chains share joints 0 and 2, so one joint can end several
        // segments. Render queue 4001 puts the lines after the Overlay queue of 4000.
        Material material = new Material(Shader.Find("Unlit/Color"));
        for (int i = 0; i < indexs.Count; i++)
        {
            int[] indexArray = indexs[i];
            for (int j = 0; j < indexArray.Length; j++)
            {
                // The last index has no neighbour, so it ends the chain without a segment of its
                // own.
                if (j + 1 < indexArray.Length)
                {
                    Skeleton skeleton = new Skeleton();
                    skeleton.gameObj = new GameObject("skeleton");
                    skeleton.gameObj.layer = LayerMask.NameToLayer("UI");
                    SetParent(skeleton.gameObj);
                    skeleton.start = joints[indexArray[j]];//起始节点
                    skeleton.end = joints[indexArray[j + 1]];//结束节点
                    skeleton.lineRenderer = skeleton.gameObj.AddComponent<LineRenderer>();
                    skeleton.lineRenderer.positionCount = 2;
                    skeleton.lineRenderer.material = material;
                    skeleton.lineRenderer.material.renderQueue = 4001;
                    skeleton.lineRenderer.material.color = Color.yellow;
                    skeleton.lineRenderer.widthMultiplier = 0.01f;
                    skeletons.Add(skeleton);
                }
            }
        }
        return skeletons;
    }

    //所有骨架节点，都是作为父节点的子节点
    private void SetParent(GameObject gameObj)
    {
        // The zeroed local transform puts each child at the root's origin, which is the point that
        // ParsePos output is measured from.
        gameObj.transform.SetParent(rendererRoot);
        gameObj.transform.localPosition = Vector3.zero;
        gameObj.transform.localEulerAngles = Vector3.zero;
        gameObj.transform.localScale = Vector3.one;
    }
    void OnRotationChanged(int rotation) { this.rotation = rotation; }
    void OnHeightChanged(int height) { this.height = height; }
    void OnWidthChanged(int width) { this.width = width; }

    private List<Skeleton> curSkeletons;
    private IPlayerInfo curPlayer;
    private List<Joint> curJoints;
    private Vector3[] curJointsPos;
    private Vector3 curPos = new Vector3();

    /// <summary>
    /// 将所有骨架点，渲染到屏幕
    /// </summary>
    void LateUpdate()
    {
        // Nothing is drawn before Init, after CloseRenderer, or once the root object is gone.
        if (!isInit)
            return;
        if (!isShowRenderer)
            return;
        if (rendererRoot == null)
            return;

        //先将人员都隐藏
        foreach(var id in allSkeletons.Keys)
        {
            // Hiding everything first keeps a player that is no longer reported from showing; only
            // players present in allPlayers are enabled again below.
            curSkeletons = allSkeletons[id];
            for (int i = 0; i < curSkeletons.Count; i++)
            {
                curSkeletons[i].lineRenderer.enabled = false;
                curSkeletons[i].start.skeletonPoint.enabled = false;
                curSkeletons[i].end.skeletonPoint.enabled = false;
            }
        }

        //逐个人设置位置，并显示
        allPlayers = IMIPlayerManager.Instance.GetAllPlayerInfo();
        // For each player, all joints are placed first and only then are its segments drawn or
        // hidden. A lost player's joints are still moved, but everything it owns stays hidden.
        foreach(var playerId in allPlayers.Keys)
        {
            curPlayer = allPlayers[playerId];
            curSkeletons = allSkeletons[playerId];
            curJoints = allJoints[playerId];

            curJointsPos = curPlayer.GetPlayerJointsPos();
            // Assumes at most 20 positions, one per joint index: position j moves joint j.
            for (int j = 0; j < curJointsPos.Length; j++)
            {
                curPos = curJointsPos[j];
                curJoints[j].pos = curPos;
                curJoints[j].uiPos = ParsePos(curJoints[j].pos);
                curJoints[j].gameObj.transform.localPosition = curJoints[j].uiPos;
            }

            if (curPlayer.GetIsLostTime())
            {
                for (int i = 0; i < curSkeletons.Count; i++)
                {
                    curSkeletons[i].lineRenderer.enabled = false;
                    curSkeletons[i].start.skeletonPoint.enabled = false;
                    curSkeletons[i].end.skeletonPoint.enabled = false;
                }
            }
            else
            {
                foreach (var skeleton in curSkeletons)
                {
                    // Lines take the joints' world positions, which the loop above moved this same
                    // frame. Placing the joints before this step keeps the lines from lagging a
                    // frame behind them.
                    skeleton.lineRenderer.SetPosition(0, skeleton.start.gameObj.transform.position);
                    skeleton.lineRenderer.SetPosition(1, skeleton.end.gameObj.transform.position);


                    // A segment shows only if both ends lie within half the display size on both
                    // axes; with showWidth 1280, an end at x = 700 exceeds 640 and hides it. A
                    // joint shared by several segments ends up with the value from the last
                    // segment processed.
                    isShowSkeleton = !(Mathf.Abs(skeleton.start.uiPos.x) > showWidth / 2f
                            || Mathf.Abs(skeleton.start.uiPos.y) > showHeight / 2f
                            || Mathf.Abs(skeleton.end.uiPos.x) > showWidth / 2f
                            || Mathf.Abs(skeleton.end.uiPos.y) > showHeight / 2f);
                    skeleton.lineRenderer.enabled = isShowSkeleton;
                    skeleton.start.skeletonPoint.enabled = isShowSkeleton;
                    skeleton.end.skeletonPoint.enabled = isShowSkeleton;
                }
            }
        }

        // The working references are dropped so that no player data is held between frames.
        curSkeletons = null;
        curPlayer = null;
        curJoints = null;
        curJointsPos = null;
    }

    private bool isShowSkeleton;


    //将20个节点都换算到UI界面上
    private Vector3 ParsePos(Vector3 pos)
    {
        // Centres source pixels on the root: subtract half the source size, divide by it, then
        // scale by half the display size. With width 640 and showWidth 1280, x = 480 gives (480 -
        // 320) / 320 * 640 = 320, and x = 320 gives 0. z is fixed at 0.1.
        return new Vector3((pos.x - width / 2f) / (width / 2f) * (showWidth / 2f), (pos.y - height / 2f) / (height / 2f) * (showHeight / 2f), 0.1f);
    }

    public void CloseRenderer()
    {
        // LateUpdate returns at once after this. The lookup tables are emptied, but the objects
        // already under rendererRoot stay in place, and Init must run again before anything is
        // drawn.
        isShowRenderer = false;
        allJoints.Clear();
        allSkeletons.Clear();
    }
}

/// <summary>
/// One joint's sprite object, plus its latest source position and the UI position that ParsePos
/// computes from it.
/// </summary>
public class Joint
{
    public GameObject gameObj;
    public UITexture skeletonPoint;
    public Vector3 pos;
    public Vector3 uiPos;
}

/// <summary>
/// A line segment between two joints. start and end are the same Joint objects held in the player's
/// joint list, so moving a joint moves every segment that uses it.
/// </summary>
public class Skeleton
{
    public int skeletonIndex; //骨架索引，由外部主动维护
    public GameObject gameObj;
    public LineRenderer lineRenderer;
    public Joint start;
    public Joint end;
}
