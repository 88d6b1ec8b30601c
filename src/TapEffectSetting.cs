/*
 * Static tuning values for tap effects: effect counts, durations in seconds and a numeric
 * constant.
 */
using UnityEngine;
using DG.Tweening;

public class TapEffectSetting
{
	//タップエフェクトの初期状態で使用するエフェクトの総数を指定
	public static int tapeffectNumberByTalk = 2;

	//shopで使うときに必要な固定エフェクト総数を引く数
	public static int tapeffectNumberByShop = 2;

	/// <summary>
	/// 600 and 180 seconds.
	/// </summary>
	public static int tapeffectSecondByTalkDia = 1 * 60 * 10;
	public static int tapeffectSecondByTalkMovie = 1 * 60 * 3;

	public static int tapEffectPrime = 200;
}
