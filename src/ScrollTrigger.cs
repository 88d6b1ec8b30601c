/*
 * Finds the nearest ScrollController among the parent and up to four further ancestors, then
 * routes this object's press and release events to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrollTrigger : MonoBehaviour
{

	ScrollController scrollController;

	void OnEnable()
	{
		StartCoroutine(SetEvent());
	}

	IEnumerator SetEvent()
	{

		yield return null;
		yield return null;
		yield return null;
		yield return null;

		Transform targetParent = transform.parent;
		// The loop stops early at the hierarchy root or at the first ancestor that has the
		// component.
		for (int i = 1; i <= 5 && targetParent != null; i++)
		{
			scrollController = targetParent.GetComponent<ScrollController>();
			if (scrollController != null) { break; }
			targetParent = targetParent.parent;
		}

		if (scrollController == null)
		{
			Debug.LogWarning("ScrollControllerが見つかりません！");
			yield break;
		}

		L4_ClickEvent.SetOnPressEvent(gameObject, () =>
			{
			scrollController.Press();
			});

		L4_ClickEvent.SetOnReleaseEvent(gameObject, () =>
			{
			scrollController.Release();
			});
		yield break;
	}
}
