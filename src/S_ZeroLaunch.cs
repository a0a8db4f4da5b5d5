/*
 * Start-up step that hides the media view background, waits one second, then loads the S_First
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class S_ZeroLaunch : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(DelayEnter());
    }
    private IEnumerator DelayEnter()
    {
        ImiMediaView.Instance.HideBG();
        yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene("S_First");
    }
}
