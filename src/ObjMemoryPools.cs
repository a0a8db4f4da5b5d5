/*
 * Keeps a free list of inactive clones of a template GameObject, all parented under one parent
 * object. Create, which the constructor also runs, clears the list and fills it with Max clones.
 * GetObj and GetObjAndAdd activate and remove the first free entry. SetObj resets an object's
 * transform, deactivates it and appends it unless it is already listed. Handed-out objects are not
 * tracked by the pool, so DestroyAll reaches only those currently in the free list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjMemoryPools
{
    private List<GameObject> ObjPoolsFREE;
    private int m_AddMax;
    private GameObject m_CLObj;
    private GameObject m_parent;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="Max">最大内存限制</param>
    /// <param name="obj">类型物体</param>
    /// <param name="parent">类型父物体</param>
    /// <param name="AddMax">可使用GameObject过少时一次创建的数量</param>
    public ObjMemoryPools(int Max, GameObject obj, GameObject parent, int AddMax = 1)
    {
        Create(Max, obj, parent, AddMax);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="Max"></param>
    /// <param name="obj"></param>
    /// <param name="parent"></param>
    /// <param name="AddMax"></param>
    public void Create(int Max, GameObject obj, GameObject parent, int AddMax)
    {
        m_AddMax = AddMax;
        m_CLObj = obj;
        m_parent = parent;
        if (ObjPoolsFREE == null)
        {
            ObjPoolsFREE = new List<GameObject>();
        }

        // A second Create call starts the list over with Max fresh clones; entries already in the
        // list are dropped from it but not destroyed.
        ObjPoolsFREE.Clear();

        for (int i = 0; i < Max; i++)
        {
            GameObject _obj = GameObject.Instantiate(m_CLObj);
            _obj.transform.parent = m_parent.transform;
            _obj.transform.localScale = Vector3.one;
            _obj.transform.localPosition = Vector3.zero;
            _obj.SetActive(false);
            ObjPoolsFREE.Add(_obj);
        }

    }

    /// <summary>
    /// 取出空闲物体，并对空闲物体列表进行维护
    /// </summary>
    /// <returns></returns>
    public GameObject GetObj()
    {
        // When the list is empty this logs an error and returns null, so callers must check the
        // result.
        if (ObjPoolsFREE.Count > 0)
        {
            // Taking index 0 hands objects out in the order they were added or returned.
            GameObject _GO = ObjPoolsFREE[0];
            _GO.SetActive(true);
            ObjPoolsFREE.RemoveAt(0);  //移除已使用GameObject
            return _GO;
        }
        else
        {
            Debug.LogError("可使用的GameObject缓存已经缓存完，将会返回NULL");
        }
        return null;
    }

    /// <summary>
    /// 取出空闲物体，并对空闲物体列表进行维护
    /// </summary>
    /// <returns></returns>
    public GameObject GetObjAndAdd()
    {
        if (ObjPoolsFREE.Count > 0)
        {
            GameObject _go = ObjPoolsFREE[0];
            _go.SetActive(true);
            ObjPoolsFREE.RemoveAt(0);  //移除已使用GameObject            
            return _go;
        }
        //列表空没有可用物体的时候自动创建
        else
        {
            Debug.LogError("自动创建" + m_AddMax + "个新的GameObject放入空闲列");
            // m_AddMax must be at least 1 here, because ObjPoolsFREE[0] is read right after this
            // loop; with the default of 1, one clone is made and handed out at once.
            for (int i = 0; i < m_AddMax; i++)
            {
                GameObject _obj = GameObject.Instantiate(m_CLObj);
                _obj.transform.parent = m_parent.transform;
                _obj.transform.localScale = Vector3.one;
                _obj.transform.localPosition = Vector3.zero;
                _obj.SetActive(false);
                ObjPoolsFREE.Add(_obj);
            }
            GameObject _go = ObjPoolsFREE[0];
            _go.SetActive(true);
            ObjPoolsFREE.RemoveAt(0);//移除已使用GameObject          
            return _go;
        }
    }

    /// <summary>
    /// 将已使用完的GameObject回收至空闲物体列表，并对空闲物体列表进行维护
    /// </summary>
    /// <param name="obj"></param>
    public void SetObj(GameObject obj)
    {
        // The transform is reset before the Contains check, so an object returned twice is still
        // re-parented and deactivated.
        obj.transform.parent = m_parent.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        obj.SetActive(false);

        // Skipping objects already listed keeps one object from appearing twice, which would let
        // two Get calls hand out the same instance.
        if (ObjPoolsFREE.Contains(obj) == false)
        {
            ObjPoolsFREE.Add(obj);//将使用完的GameObject放至空闲列表供下次使用
        }
    }

    /// <summary>
    /// 销毁对象池内所有的物体
    /// </summary>
    public void DestroyAll()
    {
        for (int i = 0; i < ObjPoolsFREE.Count; i++)
        {
            GameObject.Destroy(ObjPoolsFREE[i]);
        }
        ObjPoolsFREE.Clear();
    }
}
