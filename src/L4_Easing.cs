/*
 * Collects easing curves as static delegates that take the current time or progress, the start
 * value, the total change and the duration, and return the interpolated value. Every curve except
 * QuinticJump returns the start value at time 0 and start plus change at the full duration.
 * QuinticJump chains QuinticOut and QuinticIn so the value goes out and comes back to the start.
 * The duration must be nonzero, because each curve divides by it.
 */
using System;
using UnityEngine;

//気分的には補間の式、パラメタ
//時間or数値or再生率、始点、終点、総時間or総数値
public class L4_Easing : MonoBehaviour
{
	//指定された式を行う時に
	//第一引数は現在の数値or再生率
	//第二引数は始点
	//第三引数は変化量
	//第四引数は総時間or総数値

	/// <summary>
	/// 等速
	/// </summary>
	public static Func<float, float, float, float, float> Linear = delegate(float currentTime, float startValue, float changeInValue, float duration)
	{
		// Example: time 0.5, start 10, change 20 and duration 1 give 20.
		return changeInValue * currentTime / duration + startValue;
	};

	/// <summary>
	/// イージングは2次式に沿って増加していく
	/// </summary>
	public static Func<float, float, float, float, float> QuadraticIn = delegate(float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		return changeInValue * currentTime * currentTime + startValue;
	};

	/// <summary>
	/// イージングは2次式に沿って減少していく
	/// </summary>
	public static Func<float, float, float, float, float> QuadraticOut = delegate (float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		return - changeInValue * currentTime * (currentTime - 2) + startValue;
	};

	/// <summary>
	/// イージングは始終2次式に沿って変化していく
	/// </summary>
	public static Func<float, float, float, float, float> QuadraticInOut = delegate (float currentTime, float startValue, float changeInValue, float duration)
	{
		// Time is measured in half-durations here, so values below 1 are the first half, which
		// speeds up, and the remainder slows down.
		currentTime /= duration / 2;
		if (currentTime < 1)
		{
			return changeInValue / 2 * currentTime * currentTime + startValue;
		}
		currentTime--;
		// At the full duration currentTime is 1 after the decrement, and -c/2 * (1 * (-1) - 1) =
		// c, so the result reaches start plus change.
		return -changeInValue / 2 * (currentTime * (currentTime - 2) - 1) + startValue;
	};

	/// <summary>
	/// イージングは始終4次式に沿って変化していく
	/// </summary>
	public static Func<float, float, float, float, float> QuarticIn = delegate (float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		return changeInValue * currentTime * currentTime * currentTime * currentTime + startValue;
	};

	/// <summary>
	/// イージングは始終4次式に沿って変化していく
	/// </summary>
	public static Func<float, float, float, float, float> QuarticOut = delegate (float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		// Shifting time to run from -1 to 0 makes the fourth power fall from 1 to 0, so the value
		// settles onto start plus change.
		currentTime--;
		return -changeInValue * (currentTime * currentTime * currentTime * currentTime - 1) + startValue;
	};

	/// <summary>
	/// イージングは始終5次式に沿って変化していく
	/// </summary>
	public static Func<float, float, float, float, float> QuinticIn = delegate (float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		return changeInValue * currentTime * currentTime * currentTime * currentTime * currentTime + startValue;
	};

	/// <summary>
	/// イージングは始終5次式に沿って変化していく
	/// </summary>
	public static Func<float, float, float, float, float> QuinticOut = delegate (float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		currentTime--;
		return changeInValue * (currentTime * currentTime * currentTime * currentTime * currentTime + 1) + startValue;
	};

	/// <summary>
	/// イージングは始終5次式に沿って変化していく
	/// がさらに跳ねて戻ってきます
	/// </summary>
	public static Func<float, float, float, float, float> QuinticJump = delegate (float currentTime, float startValue, float changeInValue, float duration)
	{
		// The second half runs QuinticIn backwards from start plus change, so at the full duration
		// the value is back at the start. Both halves meet at the midpoint at start plus 31/32 of
		// change, for example 31 when the start is 0 and the change is 32.
		return currentTime < duration / 2 ? QuinticOut(currentTime, startValue, changeInValue, duration) : QuinticIn(currentTime, (startValue + changeInValue), -changeInValue, duration);
	};
}
