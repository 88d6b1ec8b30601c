/*
 * Opens store pages and support web pages through Application.OpenURL.
 */
using UnityEngine;

public class URL
{

	public static void OpenStore()
	{
		// Builds a market-scheme link from this app's own identifier, so it opens this app's
		// listing.
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public static void OpenLosmemoliaStore()
	{
		Application.OpenURL("market://details?id=jp.example.losmemoria");
	}

	public static void OpenMilezaStore()
	{
		Application.OpenURL("market://details?id=jp.example.mileza");
	}

	public static void OpenInformationKakin()
	{
		// The three information pages each get the current user id appended as the user_id query
		// parameter.
		Application.OpenURL("http://www.talkinfo.example/ikementalk/info/index.html?user_id=" + UserData.userId);
	}

	public static void OpenInformationHuguai()
	{
		Application.OpenURL("http://www.talkinfo.example/ikementalk/error_report/index.html?user_id=" + UserData.userId);
	}

	public static void OpenInformationYoubou()
	{
		Application.OpenURL("http://www.talkinfo.example/ikementalk/demand/index.html?user_id=" + UserData.userId);
	}
}
