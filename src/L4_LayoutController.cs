/*
 * Base for the layouts kept under L4_LayoutRoot. ChangeLayout fades to black and removes every
 * root child not flagged isDontDestroyLayout. It then instantiates the named layout under the
 * root, records its name and fades back in. Each layout, once enabled, waits a frame and hides its
 * OnlyEditor child, and outside debug mode its Debug child. In the develop scene it waits until
 * that scene is initialized, then runs the overridable OnActiveLayout.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// L4レイアウトコントローラ
/// </summary>
public class L4_LayoutController : L4_MonoBehaviour
{
	//アクティブなレイアウトの名前
	public static string activeLayoutName;

	//遷移中にこのレイアウトが破棄されないようにする
	[HideInInspector] public bool isDontDestroyLayout = false;

	public static void ChangeLayout( string layoutName )
	{
		L4_BlackOutController.ToBlack(delegate() {
			for (int i = 0, max = L4_LayoutRoot.TF.childCount; i < max; i++)
			{
				Transform tf = L4_LayoutRoot.TF.GetChild(i);
				// Every root child must carry an L4_LayoutController. Destroy is deferred to the
				// end of the frame, so childCount and the child indices stay valid through the
				// whole loop.
				if (tf.GetComponent<L4_LayoutController>().isDontDestroyLayout) continue;
				Destroy(tf.gameObject);
			}

			GameObject cloneObject = L4_Asset.Instantiate( layoutName );
			cloneObject.transform.parent = L4_LayoutRoot.TF;

			activeLayoutName = layoutName;

			L4_BlackOutController.FromBlack();

            AdController.MyAdOutPut();
        });
	}

	public virtual IEnumerator OnActiveLayout()
	{
		yield return null;
	}

	private void OnEnable()
	{
		if (string.IsNullOrEmpty(activeLayoutName))
		{
			// In DeveropScene, when no layout has been recorded yet, the first layout enabled
			// records its own object name.
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "DeveropScene")
			{
				activeLayoutName = gameObject.name;
			}
		}

		StartCoroutine (OneFrameWaiter ());
	}

	private IEnumerator OneFrameWaiter()
	{
		yield return null;

		if (!L4.isDebugMode && transform.Find("Debug") != null)
		{
			Hide("Debug");
			FindTransform("Debug").localPosition = new Vector3(10000, 0, 0);
		}

		if (transform.Find("OnlyEditor") != null)
		{
			Hide("OnlyEditor");
			FindTransform("OnlyEditor").localPosition = new Vector3(10000, 0, 0);
		}

		while(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "DeveropScene" && !DeveropSceneController.isInitialized)
		{
			yield return null;
		}

		yield return null;

		StartCoroutine(OnActiveLayout());
	}

	public GameObject Find(string target)
	{
		return transform.Find(target).gameObject;
	}

	public Transform FindTransform(string target)
	{
		return transform.Find(target);
	}

	public void Show(string target)
	{
		transform.Find(target).gameObject.SetActive(true);
	}
	
	public void Hide(string target)
	{
		transform.Find(target).gameObject.SetActive(false);
	}

	public void MonoPlatformObject(L4.PlatformMode targetPlatform, Transform tf)
	{
		MonoPlatformObject(targetPlatform, tf.gameObject);
	}
	
	public void MonoPlatformObject(L4.PlatformMode targetPlatform, GameObject obj)
	{
		// The match is exact: an object targeted at Auto stays active only while platformMode is
		// Auto. Every other object is moved to y 3000 and deactivated.
		if (L4.platformMode != targetPlatform)
		{
			obj.transform.localPosition = new Vector3(0, 3000, 0);
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);
		}
	}
}
