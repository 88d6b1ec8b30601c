/*
 * Drags a transform vertically with the pointer, then lets it coast after release, keeping local y
 * between minY and maxY. Press starts a per-frame drag coroutine. Release stops it and turns the
 * last frame's pointer change into a slip animation. Both paths move only through Move, which
 * clamps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrollController : L4_MonoBehaviour
{

	//参照保管
	public Transform TF { get; private set; }

	//ドラッグ中の移動量の計算に使用
	float beforeYposition;
	float beforePosition;
	float distance;

	//ドラッグの列挙子用
	Coroutine tapping;

	//スクロールする上限と下限
	public float minY;
	public float maxY;

	//boundをする時に使用
	float afterMoveYPostion;

	//返しが付いたスクロール中の現在のベロシティを保持し、
	//前回のベロシティから差分を見て移動量を決定する
	float slipBeforeValueY;

	void Start()
	{
		TF = transform;
	}

	public void Press()
	{
		if (tapping != null) { return; }
		tapping = StartCoroutine(GetNowPosition());
		return;
	}

	public void Release()
	{
		if (tapping == null) { return; }
		StopCoroutine(tapping);
		tapping = null;

		// The release speed comes only from the last frame's pointer change, scaled by 2.08,
		// because beforePosition still holds the previous frame's y.
		OnReleaseDisplay((beforePosition - L4.camera.ScreenToWorldPoint(Input.mousePosition).y) * 2.08f);
	}

	void Move(float moveY)
	{
		afterMoveYPostion = TF.localPosition.y - moveY;
		if (afterMoveYPostion >= maxY) { afterMoveYPostion = maxY; }
		if (afterMoveYPostion <= minY) { afterMoveYPostion = minY; }
		TF.localPosition = new Vector3(TF.localPosition.x, afterMoveYPostion, TF.localPosition.z);
	}

	void OnReleaseDisplay(float distanse)
	{
		StopAllAnimation();

		slipBeforeValueY = 0;

		// A squared value under 50 means a magnitude below about 7.07, and then the object stops
		// without coasting.
		if (distanse * distanse < 50)
		{
			return;
		}

		SetAnimation("SlipY",
		0,
		1,
		0,
		distanse * 3,
		L4_Easing.QuinticOut,
		() =>
		{ },
		(float value1, float value2) =>
		{
			// Each update moves by the change since the previous update, so the total travel
			// equals the final value1.
			Move(value1 - slipBeforeValueY);
			slipBeforeValueY = value1;
		},
		() => { });
	}


	IEnumerator GetNowPosition()
	{
		StopAllAnimation();

		beforePosition = L4.camera.ScreenToWorldPoint(Input.mousePosition).y;
		while (true)
		{
			distance = beforePosition - L4.camera.ScreenToWorldPoint(Input.mousePosition).y;
			Move(distance);
			beforePosition = L4.camera.ScreenToWorldPoint(Input.mousePosition).y;
			yield return null;
		}
	}
}
