/*
 * Waits across frames until Initializer reports it is done, then loads MainScene, switches to the
 * title layout and destroys itself. DontDestroyOnLoad keeps the coroutine alive through the scene
 * load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BootSceneController : MonoBehaviour
{
	void Start ()
	{
        DontDestroyOnLoad(gameObject);
	 	StartCoroutine(WaitInitialize());
	}

    IEnumerator WaitInitialize()
    {
        while(!Initializer.isInitialized){
            yield return null;
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
        L4_LayoutController.ChangeLayout("Layout_Title");

        Destroy(this.gameObject);
    }
}
