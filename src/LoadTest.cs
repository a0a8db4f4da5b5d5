/*
 * Test switcher that loads the "Demo" scene when key 1 is pressed and the "Demo_Lst" scene when
 * key 2 is pressed, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadTest : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
            SceneManager.LoadScene("Demo");
        }
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
            SceneManager.LoadScene("Demo_Lst");
        }
	}
}
