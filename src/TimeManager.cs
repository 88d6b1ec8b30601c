/*
 * Formats times for display: a Unix time as a local hour and minute, or a seconds count as minutes
 * and seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour
{

	private static string hour;
	private static string minute;
	private static string second;

	/// <summary>
	/// Every time here comes from server time, not the device clock.
	/// </summary>
	public static int GetUnixTime()
	{
		return ServerTime.GetUnixTime();
	}

	/// <summary>
	/// 時と分で表示形式に変換
	/// </summary>
	/// <returns>The unix time hour.</returns>
	/// <param name="timetext">Timetext.</param>
	public static string GetUnixTimeForHour(int timetext)
	{


		// UNIX_EPOCH has an unspecified kind, which ToLocalTime treats as UTC, so the result is in
		// the device's zone.
		DateTime local = UNIX_EPOCH.AddSeconds(timetext).ToLocalTime();

		hour = string.Empty + local.Hour;
		minute = string.Empty + local.Minute;
		if (local.Minute < 10)
		{
			minute = "0" + local.Minute;
		}


		return hour + ":" + minute;
	}

	/// <summary>
	/// 分と秒で表示形式に変換
	/// </summary>
	/// <returns>The unix time second.</returns>
	/// <param name="timetext">Timetext.</param>
	public static string GetTimeText(int timetext)
	{
		// E.g. 125 gives 2:05; minutes are not capped at 60.
		minute = string.Empty + timetext / 60;
		second = string.Empty + timetext % 60;

		if (int.Parse(second) < 10)
		{
			second = "0" + second;
		}

		return minute + ":" + second;
	}

	static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);
}
