/*
 * Provides extension methods for transforms, GameObjects, vectors and Animators: single-axis
 * position setters, hierarchy walks, ground snapping, distance and area tests, and physics target
 * queries. Most geometry works on the XZ plane, with z as the second coordinate and height
 * ignored. CheckInTriangle and CheckInRect first gather candidates with CheckInSphere and then
 * filter them with plane tests. IterateGameObject backs SetAllLayer. The static hit, p1 and p2
 * fields are scratch storage shared by every call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public static class UnityExtension
{
    /// <summary>
    /// The whole position is rebuilt because Transform.position returns a copy, whose components
    /// cannot be assigned back one at a time.
    /// </summary>
    public static void SetX(this UnityEngine.Transform trans, float x)
    {
        trans.position = new Vector3(x, trans.position.y, trans.position.z);
    }

    /// <summary>
    /// Swaps two entries in place; both indexes must be valid for the list's indexer.
    /// </summary>
    public static void SwitchAt(this IList list, int i1, int i2)
    {
        var temp = list[i1];
        list[i1] = list[i2];
        list[i2] = temp;
    }
    public static void SetY(this UnityEngine.Transform trans, float y)
    {
        trans.position = new Vector3(trans.position.x, y, trans.position.z);
    }

    public static void SetZ(this UnityEngine.Transform trans, float z)
    {
        trans.position = new Vector3(trans.position.x, trans.position.y, z);
    }

    public static void SetLocalX(this UnityEngine.Transform trans, float x)
    {
        trans.localPosition = new Vector3(x, trans.localPosition.y, trans.localPosition.z);
    }

    public static void SetLocalY(this UnityEngine.Transform trans, float y)
    {
        trans.localPosition = new Vector3(trans.localPosition.x, y, trans.localPosition.z);
    }

    public static void SetLocalZ(this UnityEngine.Transform trans, float z)
    {
        trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, z);
    }

    /// <summary>
    /// The target is given the transform's own height, so the result only turns about the vertical
    /// axis and never tilts.
    /// </summary>
    public static void LookAtXZ(this Transform trans, Vector3 target)
    {
        trans.LookAt(new Vector3(target.x, trans.position.y, target.z));
    }

    //广度优先遍历
    public static void IterateGameObject(this GameObject go, Action<GameObject> handle)
    {
        // Visits go and every descendant breadth-first, level by level.
        Queue<GameObject> q = new Queue<GameObject>();
        q.Enqueue(go);
        while(q.Count != 0)
        {
            GameObject obj = q.Dequeue();
            // Children are queued before handle runs on their parent, so children the handle adds
            // to that object are not visited; a null handle still walks the whole tree.
            foreach(Transform tran in obj.transform)
            {
                q.Enqueue(tran.gameObject);
            }
            if(handle != null) handle(obj);
        }
    }

    private static Ray ray;
    private static RaycastHit hit;
    //获取地面位置
    public static Vector3 GetGroundPos(this Vector3 p, int groundLayer)
    {
        // Casts from 10000 units above p to 10000 below, and turns the layer index into a one-bit
        // mask: layer 8 gives 2^8 = 256.
        if (Physics.Linecast(p + new Vector3(0, 10000, 0), p + new Vector3(0, -10000, 0), out hit, (int) Mathf.Pow(2, groundLayer)))
        {
            // On a hit, p is lifted 0.03 above the ground point; otherwise p comes back unchanged.
            return new Vector3(p.x, hit.point.y + 0.03f, p.z);
        }
        else
            return p;
    }

    public static void SetAllLayer(this GameObject go, int layer)
    {
        go.IterateGameObject((g) => { g.layer = layer;});
    }

    /// <summary>
    /// Scratch vectors that DistanceXZ and DistanceXY fill before each Vector2.Distance call.
    /// </summary>
    private static Vector2 p1;
    private static Vector2 p2;
    /// <summary>
    /// Measures horizontal distance only: (0,5,0) to (3,-2,4) gives sqrt(9+16) = 5.
    /// </summary>
    public static float DistanceXZ(this Vector3 pos, Vector3 target)
    {
        p1.x = pos.x;
        p1.y = pos.z;

        p2.x = target.x;
        p2.y = target.z;

        return Vector2.Distance(p1, p2);
    }

    /// <summary>
    /// Drops z instead of y and measures in the XY plane.
    /// </summary>
    public static float DistanceXY(this Vector3 pos, Vector3 target)
    {
        p1.x = pos.x;
        p1.y = pos.y;

        p2.x = target.x;
        p2.y = target.y;

        return Vector2.Distance(p1, p2);
    }

    /// <summary>
    /// 重置局部坐标和局部选择
    /// </summary>
    /// <param name="go"></param>
    public static void Reset(this GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    /// <summary>
    /// 创建子物体并且设置成这个子物体
    /// </summary>
    /// <param name="go"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject CreateGameObject(this GameObject go, string name)
    {
        // The object is parented first and then reset, so it sits at the parent's origin with unit
        // scale and no rotation.
        GameObject subGo = new GameObject(name);
        subGo.transform.parent = go.transform;
        subGo.Reset();
        return subGo;
    }

    /// <summary>
    /// 每一帧靠近指定位置
    /// </summary>
    /// <param name="p"></param>
    public static void MoveToPerFrame(this Transform t, Vector3 p,float speed)
    {
        // Each call steps a fixed speed*deltaTime toward p whatever the remaining distance; at p
        // itself the normalized direction is zero, so the transform stays put.
        t.position = t.position + (p - t.position).normalized * speed * Time.deltaTime;
    }

    /// <summary>
    /// 删除所有子物体
    /// </summary>
    public static void DeleteAllChildren(this Transform t)
    {
        // Goes from the last child to the first; Destroy is deferred to the end of the frame, so
        // childCount does not shrink during the loop.
        for (int i = t.childCount - 1; i > -1; i--)
        {
            MonoBehaviour.Destroy(t.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Checks go itself and then each ancestor upward, returning the first T found, or null once
    /// the root has been checked; the queue never holds more than one transform.
    /// </summary>
    public static T GetComFromParent<T>(this GameObject go) where T:Component
    {
        Queue<Transform> q = new Queue<Transform>();
        q.Enqueue(go.transform);

        while (q.Count > 0)
        {
            Transform t = q.Dequeue();
            if (t.GetComponent<T>() != null)
                return t.GetComponent<T>();
            if (t.parent != null)
                q.Enqueue(t.parent);
            else
                return default(T);
        }
        return default(T);
    }

    /**Vector3运算**/
    public static Vector3 SimplePlus(this Vector3 v1, Vector3 v)
    {
        // Multiplies component by component, as Vector3.Scale does: (1,2,3) with (2,2,0) gives
        // (2,4,0).
        return new Vector3(v1.x * v.x, v1.y * v.y, v1.z * v.z);
    }

    /// <summary>
    /// Unlike GetComFromParent, this skips t itself and starts at its parent, recursing upward
    /// until a T is found or the root is passed.
    /// </summary>
    public static T GetParentComponent<T>(this Transform t) where T : Component
    {
        if (t.parent == null)
            return default(T);

        if (t.parent.GetComponent<T>() != null)
            return t.parent.GetComponent<T>();
        return GetParentComponent<T>(t.parent);
    }

    /// <summary>
    /// Returns the existing T if there is one, so repeated calls do not stack extra components.
    /// </summary>
    public static T GetMissingComponent<T>(this GameObject g) where T:Component
    {
        T t = g.GetComponent<T>();
        if (t == null)
            t = g.AddComponent<T>();
        return t;
    }

    /// <summary>
    /// 重置Transform
    /// </summary>
    /// <param name="t"></param>
    public static void ResetTransformView(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// 是否为一个合法的Vector3
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public static bool IsLegal(this Vector3 v)
    {
        // False when any component is NaN or positive or negative infinity.
        return !(float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z) || float.IsInfinity(v.x) || float.IsInfinity(v.y) || float.IsInfinity(v.z));
    }

    /// <summary>
    /// 播放动画片段方法，规定播放动画文件中相邻两个动画的过渡时间。
    /// animator:动画控制器
    /// name: 动画文件中动画的名字。
    /// transitionDuration：切换动画时候的过渡时间，（注意：此时间是指动画在动画文件中的时间，不是切换动画控制器中状态的时间）。
    /// layer：控制器中转换动画状态时候的层级
    /// normalizedTime：从动画的第几秒开始切换，如果是负数代表从头开始播放。一般传递-Inf即可。这里要特别注意因为动画控制器中transitionDuration*(0-1)的范围才是动画控制器中的过渡时间。
    /// 所以决定normalizedTime的值就是transitionDuration/60.0f
    /// </summary>
    /// <param name="animator">动画播放的动画控制器。</param>
    /// <param name="name">动画名称</param>
    /// <param name="transitionDuration">切换动画的过渡时间(这个时间是动画文件中的时间)，一般是1.0,60.0f，即一秒钟可以切换60桢</param>
    /// <param name="layer"></param>
    /// <param name="normalizedTime"></param>
    public static void ForceCrossFade(this Animator animator, string name, float transitionDuration, int layer = 0, float normalizedTime = Mathf.NegativeInfinity)
    {
        // Update(0) applies pending state changes without advancing time, so the next-state query
        // below sees a transition that was already requested.
        animator.Update(0);//立即刷新当前正在播放的动画
        // A zero hash means no transition is under way on this layer. Otherwise the Animator is
        // jumped straight to the transition's target and updated again, so the new CrossFade
        // starts from that state and is not blended against the half-finished one.
        if (animator.GetNextAnimatorStateInfo(layer).fullPathHash == 0)
        {
            // 如果是当前的动画控制器没有切换动画状态的时候直接播放即可
            animator.CrossFade(name, transitionDuration, layer, normalizedTime);
        }
        else
        {
            //将下一阵的动画切换到新的动画动作中强制刷新当前的动画控制器。然后播放，真正的解决了自动切换动作的问题。
            animator.Play(animator.GetNextAnimatorStateInfo(layer).fullPathHash, layer);
            animator.Update(0);
            animator.CrossFade(name, transitionDuration, layer, normalizedTime);
        }
    }

    /// <summary>
    /// Puts Pitch into x, Yaw into y and Roll into z.
    /// </summary>
    public static Vector3 ToAngle(this HjPosture.EulerAngle euler)
    {
        return new Vector3(euler.Pitch,euler.Yaw,euler.Roll);
    }

    /// <summary>
    /// Returns the shared material, so changes made to it reach every renderer that uses that
    /// material asset.
    /// </summary>
    public static Material GetMaterial(this Renderer render)
    {
        return render.sharedMaterial;
    }

    //球形区域检测目标点
    //参数startPos:检测的起点，radius:检测范围半径
    public static List<T> CheckInSphere<T>(this Vector3 startPos, float radius) where T:Component
    {
        List<T> hits = new List<T>();
        // radius is halved, so it acts as a diameter: passing 10 checks a sphere of radius 5.
        Collider[] colliders = Physics.OverlapSphere(startPos, radius/2);

        for (int i = 0; i < colliders.Length; i++)
        {
            // Only components on the collider's own GameObject count, and an object with two
            // colliders in range adds its component twice.
            T com = colliders[i].gameObject.GetComponent<T>();
            if (com != null)
            {
                hits.Add(com);
            }
        }
        return hits;
    }

    //扇形区域检测目标点
    //参数startPos:检测的起点，angle:检测的角度
    public static List<T> CheckInTriangle<T>(this Vector3 startPos, Vector3 endPos, float angle) where T : Component
    {
        float d = Vector3.Distance(startPos, endPos);
        // CheckInSphere halves d*2, so the candidates are the objects within d of startPos.
        List<T> hits = CheckInSphere<T>(startPos, d * 2);

        Quaternion q;
        q = new Quaternion();
        q.SetFromToRotation(Vector3.forward, (endPos - startPos).normalized);
        // The two rotations turn the start-to-end direction by angle/2 to either side about the
        // vertical, and the edge points below lie d from startPos along them.
        Quaternion leftRot = q * Quaternion.AngleAxis(angle / 2, Vector3.up);
        Quaternion rightRot = q * Quaternion.AngleAxis(angle / 2, Vector3.down);

        Vector3 leftV = startPos + rightRot * Vector3.forward * d;
        Vector3 rightV = startPos + leftRot * Vector3.forward * d;

        // A target is kept if it lies in either triangle formed by an edge point, endPos and
        // startPos, so the sector is approximated by two triangles meeting on the centre line;
        // angle 90 gives two triangles of 45 degrees each. The loop runs backward so that removals
        // do not skip entries.
        for (int i = hits.Count - 1; i > -1; i--)
        {
            if (!IsINTriangle(hits[i].transform.position, leftV, endPos, startPos)) 
            {
                if (!IsINTriangle(hits[i].transform.position, rightV, endPos, startPos)) hits.Remove(hits[i]);
            }
        }
        return hits;
    }

    private static bool IsINTriangle(Vector3 point, Vector3 v0, Vector3 v1, Vector3 v2)
    {
        float px = point.x;
        float pz = point.z;

        float v0x = v0.x;
        float v0y = v0.z;
        float v1x = v1.x;
        float v1y = v1.z;
        float v2x = v2.x;
        float v2y = v2.z;

        // A point is inside when the three sub-triangles it forms with the corners add up to the
        // whole area, within 0.01; a point outside gives a larger sum.
        float areaAll = TriangleArea(v0x, v0y, v1x, v1y, v2x, v2y);
        float area = TriangleArea(v0x, v0y, v1x, v1y, px, pz) + TriangleArea(v0x, v0y, px, pz, v2x, v2y) + TriangleArea(px, pz, v1x, v1y, v2x, v2y);

        if (Mathf.Abs(areaAll - area) <= 0.01f)
            return true;
        return false;
    }

    private static float TriangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
    {
        // Shoelace formula: (0,0), (4,0), (0,3) gives |0+12+0-0-0-0|/2 = 6.
        return Mathf.Abs((v0x * v1y + v1x * v2y + v2x * v0y - v1x * v0y - v2x * v1y - v0x * v2y) / 2);
    }

    //矩形范围检测
    //参数startPos:矩形起点，endPos:矩形方向，width:矩形宽度
    public static List<T> CheckInRect<T>(this Vector3 startPos, Vector3 endPos, float width) where T : Component
    {
        float length = Vector3.Distance(startPos, endPos);

        // r is the distance from startPos to a far corner, which is more than the half-diagonal,
        // so a sphere of radius r around the centre covers the rectangle; length 4 and width 2
        // give sqrt(16+1) ≈ 4.12.
        float r = Mathf.Sqrt(length * length + width * width * 0.25f);
        Vector3 center = (startPos + endPos) / 2;

        List<T> g = CheckInSphere<T>(center, r * 2);
        List<T> hits = new List<T>();

        Quaternion q = Quaternion.LookRotation(endPos - startPos);
        // These are the near corners, width/2 to each side of startPos, and the far point, length
        // along the facing direction.
        Vector3 leftV = startPos + q * Vector3.left * width / 2;
        Vector3 rightV = startPos + q * Vector3.right * width / 2;
        Vector3 endV = startPos + q * Vector3.forward * length;

        for (int i = g.Count - 1; i > -1; i--)
        {
            Vector3 dir = (endPos - startPos).normalized;
            Vector3 dir1 = g[i].transform.position - startPos;

            // A negative dot product puts the target behind startPos, so it is skipped.
            if (Vector3.Dot(dir, dir1) >= 0)
            {
                Vector3 e = g[i].transform.position;
                Vector3 v = e - leftV;
                Vector3 v1 = e - rightV;

                Vector3 v2 = e - endV;

                Vector3 vv = startPos - leftV;
                Vector3 vv1 = startPos - rightV;

                Vector3 vv2 = startPos - endV;

                // Each angle test keeps the target on the inner side of one edge: the left side,
                // the right side and the far side. Together with the dot test, they bound all four
                // sides.
                if (Vector3.Angle(v, vv) <= 90 && Vector3.Angle(v1, vv1) <= 90 && Vector3.Angle(v2, vv2) <= 90) hits.Add(g[i]);
            }
        }
        return hits;
    }

    /// 判断点是否在多边形内
    /// </summary>
    /// <param name="p"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static bool IsInArea(this Vector3 p, List<Vector3> pos)
    {
        // Even-odd crossing test on the XZ plane: each edge that straddles the point's z and
        // crosses to its right toggles oddNodes, and an odd count means inside. An empty list
        // returns false.
        if (pos.Count > 0)
        {
            var count = pos.Count;
            int j = 0;
            bool oddNodes = false;

            float x = p.x;
            float y = p.z;

            float pax, pay, pbx, pby;

            // Starting from the last vertex pairs it with the first, which closes the polygon.
            var vec = pos[count - 1];
            pbx = vec.x;
            pby = vec.z;
            while (j < count)
            {
                pax = pbx;
                pay = pby;
                vec = pos[j++];
                pbx = vec.x;
                pby = vec.z;

                // The straddle check runs first, and && skips the division on edges where pay
                // equals pby, since those cannot straddle.
                oddNodes ^= ((pby > y) ^ (pay > y)) && ((x - pbx) < (y - pby) * (pax - pbx) / (pay - pby));
            }
            return oddNodes;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Moves z into the Vector2's y component.
    /// </summary>
    public static Vector2 IgnoreY(this Vector3 p)
    {
        return new Vector2(p.x, p.z);
    }

    //点到直线的垂足
    public static Vector3 GetVerticalPointOfLine(this Vector3 p, Vector3 p1, Vector3 p2)
    {
       
        // Projects p onto the line through p1 and p2 in the XZ plane and keeps p's y. When the x
        // values are equal, or the difference is NaN (the only case where xdis != xdis), the run
        // becomes 0.01.
        float xdis = p2.x - p1.x;
        if (xdis != xdis || xdis == 0)
        {
            xdis = 0.01f;
        }
        float k = (p2.z - p1.z) / xdis;
        k = Mathf.Clamp(k,float.MinValue,float.MaxValue);
        Vector3 vp = p;
        // A slope of 0 means the line runs along x, so the foot keeps p.x and takes p1.z.
        if (k == 0)
        {
            vp.x = p.x;
            vp.z = p1.z;
            return vp;
        }
        else
        {
            // Solves the line z = p1.z + k(x - p1.x) against its perpendicular through p, which
            // has slope -1/k. With p1 (0,0), k 1 and p (2,0), x = (0+2+0-0)/2 = 1 and z =
            // -1*(1-2)+0 = 1.
            vp.x = (k * p1.x + p.x / k + p.z - p1.z) / (1 / k + k);
            vp.z = -1 / k * (vp.x - p.x) + p.z;
        }
        return vp;
    }

    public static Vector3 GetCenter(this List<Vector3> vets)
    {
        float x = 0, z = 0;
        for (int i = 0; i < vets.Count; i++)
        {
            x += vets[i].x;
            z += vets[i].z;
        }
        // Averages x and z over every point and takes y from the first, so the list needs at least
        // one point.
        return new Vector3(x / vets.Count, vets[0].y, z / vets.Count);
    }
}
