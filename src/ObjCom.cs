/*
 * Close deactivates this object, hiding it together with all of its children.
 */
using UnityEngine;

public class ObjCom : MonoBehaviour {

	public void Close()
    {
        gameObject.SetActive(false);
    }
}
