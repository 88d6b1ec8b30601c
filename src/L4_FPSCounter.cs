/*
 * Counts the frames in each second of elapsed time and shows the count on the child TextMeshes
 * named Text and Text2. On enable it destroys its own object when isDebugMode is false.
 */
using System.Collections;
using UnityEngine;

public class L4_FPSCounter : MonoBehaviour
{
	private void OnEnable()
	{
		//DEBUGモードでないなら、破棄
		if (!L4.isDebugMode)
		{
			Destroy(gameObject);
			return;
		}

		StartCoroutine(FPS());
	}

	private IEnumerator FPS()
	{
		int count = -1;
		float timeCount = 1;

		TextMesh text = transform.Find("Text").GetComponent<TextMesh>();
		TextMesh text2 = transform.Find("Text2").GetComponent<TextMesh>();

		while (true)
		{
			yield return null;

			timeCount -= Time.deltaTime;
			count++;
			if (timeCount <= 0)
			{
				text.text = string.Empty + count;
				text2.text = string.Empty + count;
				timeCount = 1;
				count = -1;
			}
		}
	}
}
