/*
 * Asks the server through API.APIRequest whether game data exists for a unique key, and links a
 * user id to that key. Both methods build a JSON body with MiniJSON and hand the request two
 * delegates, one for success and one for error. CheckExistGameData also copies the found record's
 * id and last update time into the static oldId and oldLastUpdateTime fields, so code that reads
 * them should run after its callback reports true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AccountLink
{
	/// <summary>
	/// Set only when a response contains an id, so after a response without one they keep their
	/// previous values.
	/// </summary>
	public static string oldId = string.Empty;
	public static int oldLastUpdateTime = -1;
	
	//引き継ぎしたいゲームデータが存在するかチェック
	public static void CheckExistGameData(string uniqueKey,
		Action<bool> successAction)
	{
		var values = new Dictionary<string, object>();
		values["uniqueKey"] = uniqueKey;

		string action = "AccountLinkOldData";
		string param =
			MiniJSON.Json.Serialize(values);

		//成功した時の処理
		Action<object> successActionWwwNet =
			delegate (object response)
			{
				//リクエストが成功した際の処理
				Dictionary<string, object> pairs = response as Dictionary<string, object>;

				bool exists = false;//存在しない

				// A response that is not a dictionary is reported as no data.
				if (pairs == null)
				{
					successAction(exists);
					return;
				}

				//キーが含まれていたら
				if (pairs.ContainsKey("id"))
				{
					exists = true;//存在する

					oldId = (string)pairs["id"];
					oldLastUpdateTime = int.Parse((string)pairs["lastUpdateTime"]);
				}

				successAction.Invoke(exists);//処理成功
			};

		//リクエストが失敗した際の処理
		Action errorActionWwwNet =
			delegate ()
			{
			};

		//APIを実行する
		API.APIRequest(action, param, successActionWwwNet, errorActionWwwNet);
	}

	//引き継ぎする
	public static void LinkGameData(string targetId, string uniqueKey,
	Action successAction)
	{
		var values = new Dictionary<string, object>();
		values["userId"] = targetId;
		values["uniqueKey"] = uniqueKey;

		string action = "AccountLinkSet";
		string param =
			MiniJSON.Json.Serialize(values);

		//成功した時の処理
		Action<object> successActionWwwNet =
			delegate (object response)
			{
				//リクエストが成功した際の処理
				successAction.Invoke();//処理成功
			};

		//リクエストが失敗した際の処理
		Action errorActionWwwNet =
			delegate ()
			{
			};

		//APIを実行する
		API.APIRequest(action, param, successActionWwwNet, errorActionWwwNet);
	}
}
