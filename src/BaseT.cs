using UnityEngine;

/// <summary>
/// Base of the small self-managed UI items, tips and effects: T is created from its prefab with
/// Create, and the last one created (or the one in the scene) is Ins.
/// </summary>
public class BaseT<T> : MonoBehaviour where T : BaseT<T>
{
    private static T ins;

    public static T Ins
    {
        get
        {
            if (ins == null)
            {
                ins = FindObjectOfType<T>();
            }
            return ins;
        }
    }

    /// <summary>
    /// Loads the prefab of this type and name and creates it under parent (at the scene root when
    /// parent is null). Returns its T component, or null if the prefab is missing. Init is left to
    /// the caller.
    /// </summary>
    public static T Create(EAssetType type, string name, GameObject parent)
    {
        GameObject prefab = GameAssetMgr.LoadAsset<GameObject>(type, name);
        if (prefab == null)
        {
            return null;
        }
        GameObject go = parent != null ? Instantiate(prefab, parent.transform) : Instantiate(prefab);
        go.name = prefab.name;
        T item = go.GetComponent<T>();
        if (item == null)
        {
            Debug.LogError("BaseT.Create: prefab " + name + " has no " + typeof(T).Name);
            Destroy(go);
            return null;
        }
        ins = item;
        return item;
    }

    /// <summary>
    /// Sets the item up; items override it.
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// Destroys the item.
    /// </summary>
    public virtual void Close()
    {
        if (ins == this)
        {
            ins = null;
        }
        Destroy(gameObject);
    }
}
