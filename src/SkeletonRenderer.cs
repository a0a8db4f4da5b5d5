using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 骨骼小窗：把跟踪到的玩家关节点画到界面角落的窗口里（摄像头和 YD 模式用）
/// </summary>
public class SkeletonRenderer : MonoBehaviour
{
    private const int JOINT_NUM = 20;

    private static SkeletonRenderer instance;
    private static bool isShow = true;

    private UITexture window;
    private Transform jointRoot;
    private readonly Dictionary<int, List<UITexture>> allJoints = new Dictionary<int, List<UITexture>>();

    /// <summary>
    /// The window lives under the UI root, so a scene change removes it and the next call builds a
    /// new one.
    /// </summary>
    private static SkeletonRenderer GetInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("SkeletonRenderer");
            go.layer = LayerMask.NameToLayer("UI");
            go.transform.SetParent(GameUIRoot.Root.gameObject.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<SkeletonRenderer>();
            instance.window = go.AddComponent<UITexture>();
            instance.jointRoot = new GameObject("JointRoot").transform;
            instance.jointRoot.SetParent(go.transform);
            instance.jointRoot.localPosition = Vector3.zero;
            instance.jointRoot.localScale = Vector3.one;
            instance.jointRoot.gameObject.SetActive(isShow);
        }
        return instance;
    }

    /// <summary>
    /// 设置骨骼窗口的位置（窗口中心）、大小和缩放
    /// </summary>
    public static void SetRender(Vector2 pos, int width, int height, float scale)
    {
        SkeletonRenderer renderer = GetInstance();
        renderer.transform.localPosition = new Vector3(pos.x, pos.y, 0);
        renderer.transform.localScale = Vector3.one * scale;
        renderer.window.width = width;
        renderer.window.height = height;
    }

    /// <summary>
    /// 显示或隐藏骨骼窗口；窗口重建后沿用最后一次的设置
    /// </summary>
    public static void ShowRender(bool show)
    {
        isShow = show;
        GetInstance().jointRoot.gameObject.SetActive(show);
    }

    private List<UITexture> GetJoints(int playerId)
    {
        List<UITexture> joints;
        if (!allJoints.TryGetValue(playerId, out joints))
        {
            joints = new List<UITexture>();
            for (int i = 0; i < JOINT_NUM; i++)
            {
                GameObject go = new GameObject("joint");
                go.layer = LayerMask.NameToLayer("UI");
                go.transform.SetParent(jointRoot);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                UITexture point = go.AddComponent<UITexture>();
                point.width = 8;
                point.height = 8;
                point.depth = window.depth + 1;
                joints.Add(point);
            }
            allJoints.Add(playerId, joints);
        }
        return joints;
    }

    void LateUpdate()
    {
        if (!isShow || IMIPlayerManager.Instance == null || !DeviceController.IsInstance)
        {
            return;
        }
        foreach (var joints in allJoints.Values)
        {
            foreach (var joint in joints)
            {
                joint.enabled = false;
            }
        }

        float srcWidth = DeviceController.Instance.SkeletonWidth;
        float srcHeight = DeviceController.Instance.SkeletonHeight;
        if (srcWidth <= 0 || srcHeight <= 0)
        {
            return;
        }
        Dictionary<int, IPlayerInfo> players = IMIPlayerManager.Instance.GetAllPlayerInfo();
        foreach (var pair in players)
        {
            IPlayerInfo player = pair.Value;
            if (player == null || player.GetIsLostTime())
            {
                continue;
            }
            List<UITexture> joints = GetJoints(pair.Key);
            Vector3[] positions = player.GetPlayerJointsPos();
            bool[] tracked = player.GetPlayerJointsTracked();
            for (int j = 0; j < positions.Length && j < JOINT_NUM; j++)
            {
                // Source pixels map to window units around the window centre, as PlayerRenderer does.
                Vector3 uiPos = new Vector3((positions[j].x - srcWidth / 2f) / (srcWidth / 2f) * (window.width / 2f),
                    (positions[j].y - srcHeight / 2f) / (srcHeight / 2f) * (window.height / 2f), 0);
                joints[j].transform.localPosition = uiPos;
                joints[j].enabled = tracked[j] && Mathf.Abs(uiPos.x) <= window.width / 2f && Mathf.Abs(uiPos.y) <= window.height / 2f;
            }
        }
    }

    void OnDestroy()
    {
        allJoints.Clear();
        if (instance == this)
        {
            instance = null;
        }
    }
}
