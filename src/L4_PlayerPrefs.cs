/*
 * Keeps string, long and double settings in static dictionaries of wrapped values and persists
 * them as one string under the UserData key of Unity's PlayerPrefs. Initialize must run before any
 * get or set, because it creates the dictionaries. Save serializes every entry as an escaped key,
 * value and type triple, encodes the text twice with L4_Blowfish, and stores it. Load decodes with
 * the two keys in reverse order. When loading fails, the stored data is replaced with an empty set
 * and the exception is thrown again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class L4_PlayerPrefs
{
	/// <summary>
	/// With unitTest true the stored data is skipped and the dictionaries start empty. Later calls
	/// return at once, so the mode chosen by the first call stays in effect.
	/// </summary>
	public static void Initialize(bool unitTest =false)
	{
		if (Initialized)
			return;

		if (!unitTest)
			Load();
		else Reset();
		Initialized = true;
	}
	private static bool Initialized = false;

	public static void SetString(string key, string value)
	{
		// An existing wrapper is updated in place rather than replaced.
		if (!stringValue.ContainsKey(key))
		{
			stringValue[key] = new L4_EVariable.EString(value);
		}
		else
		{
			stringValue[key].Value = value;
		}
	}
	public static void SetLong(string key, long value)
	{
		if (!longValue.ContainsKey(key))
		{
			longValue[key] = new L4_EVariable.ELong(value);
		}
		else
		{
			longValue[key].Value = value;
		}
	}
	public static void SetDouble(string key, double value)
	{
		if (!doubleValue.ContainsKey(key))
		{
			doubleValue[key] = new L4_EVariable.EDouble(value);
		}
		else
		{
			doubleValue[key].Value = value;
		}
	}

	/// <summary>
	/// A missing key reads as an empty string or zero, the same values a new wrapper holds by
	/// default, so a missing key can't be told from a stored default.
	/// </summary>
	public static string GetString(string key)
	{
		if (!stringValue.ContainsKey(key))
		{
			return string.Empty;
		}

		return stringValue[key].Value;
	}
	public static long GetLong(string key)
	{
		if (!longValue.ContainsKey(key))
		{
			return 0;
		}

		return longValue[key].Value;
	}
	public static double GetDouble(string key)
	{
		if (!doubleValue.ContainsKey(key))
		{
			return 0;
		}

		return doubleValue[key].Value;
	}

	private static string firstEncodeKey = "FIRST_ENCODE_KEY_PLACEHOLDER";
	private static string secondEncodeKey = "SECOND_ENCODE_KEY_PLACEHOLDER";

	private static Dictionary<string, L4_EVariable.EString> stringValue;
	private static Dictionary<string, L4_EVariable.ELong>   longValue;
	private static Dictionary<string, L4_EVariable.EDouble> doubleValue;

	private static void Reset()
	{
		stringValue = new Dictionary<string, L4_EVariable.EString>();
		longValue = new Dictionary<string, L4_EVariable.ELong>();
		doubleValue = new Dictionary<string, L4_EVariable.EDouble>();
	}

	private const string PARAMETERS_SEPERATOR = ";";
	private const string KEY_VALUE_SEPERATOR = ":";
	private static string[] seperators = new string[] { PARAMETERS_SEPERATOR, KEY_VALUE_SEPERATOR };

	private static string output_Encode;
	private static string realSaveData;
	private static System.IO.StreamWriter fileWriter;
	public static void Save()
	{
		// Encoding applies the first key and then the second, which is the mirror of the decoding
		// order in Load.
		output_Encode = L4_Blowfish.GetWebclapBlowfishEncodedText(Serialize(), firstEncodeKey);
		realSaveData = L4_Blowfish.GetWebclapBlowfishEncodedText(output_Encode, secondEncodeKey);

		PlayerPrefs.SetString("UserData", realSaveData);

		Debug.Log("ユーザーデータを保存 " + realSaveData.Length + "バイト" + "\n" + "保存先：UnityEngine.PlayerPrefs");
	}

	private static string loadData;
	private static string decodeData;
	private static string decodeData2;
	private static void Load()
	{
		try
		{
			loadData = LoadFromStrage();
			if (string.IsNullOrEmpty(loadData))
			{
				Reset();
				return;
			}

			decodeData = L4_Blowfish.GetWebclapBlowfishDecodedText(loadData, secondEncodeKey);
			decodeData2 = L4_Blowfish.GetWebclapBlowfishDecodedText(decodeData, firstEncodeKey);

			DeSerialize(decodeData2);
		}
		catch (Exception e)
		{
			CatchException(e);
		}
	}

	private static string LoadFromStrage()
	{
		return PlayerPrefs.GetString("UserData");
	}

	private static string Serialize()
	{
		string setData = string.Empty;

		// Example: key a holding the long 5 serializes as "a : 5 : Long ; ". The spaces around
		// each separator are part of the delimiter that DeSerialize splits on.
		string keyValueSepa = " " + KEY_VALUE_SEPERATOR + " ";
		string paramSepa = " " + PARAMETERS_SEPERATOR + " ";

		foreach (KeyValuePair<string, L4_EVariable.EString> item in stringValue)
		{
			setData += EscapeNonSeperators(item.Key) + keyValueSepa +
				EscapeNonSeperators(item.Value.Value) + keyValueSepa +
				"String" + paramSepa;
		}
		foreach (KeyValuePair<string, L4_EVariable.ELong> item in longValue)
		{
			setData += EscapeNonSeperators(item.Key) + keyValueSepa +
				EscapeNonSeperators(string.Empty + item.Value.Value) + keyValueSepa +
				"Long" + paramSepa;
		}
		foreach (KeyValuePair<string, L4_EVariable.EDouble> item in doubleValue)
		{
			setData += EscapeNonSeperators(item.Key) + keyValueSepa +
				EscapeNonSeperators(string.Empty + item.Value.Value) + keyValueSepa +
				"Double" + paramSepa;
		}

		return setData;
	}

	private static string EscapeNonSeperators(string target)
	{
		// Backslashes are doubled first, so the backslashes added before separators in the next
		// step are not doubled as well. Example: a:b becomes a\:b.
		target = target.Replace("\\", "\\\\");
		foreach (var separator in seperators)
		{
			target = target.Replace(separator, "\\" + separator);
		}

		return target;
	}

	private static void DeSerialize(string dataString)
	{
		//初期化
		Reset();

		string keyValueSepa = " " + KEY_VALUE_SEPERATOR + " ";
		string paramSepa = " " + PARAMETERS_SEPERATOR + " ";

		// Empty pieces are dropped, so the trailing separator and an empty input add no entries.
		string[] setDatas = dataString.Split(new string[] { paramSepa }, StringSplitOptions.RemoveEmptyEntries);

		//キー
		//値
		//型
		foreach (string setData in setDatas)
		{
			string[] datas = setData.Split(new string[] { keyValueSepa }, StringSplitOptions.RemoveEmptyEntries);
			// An empty value leaves only the key and the type after the split, because
			// RemoveEmptyEntries removes the empty middle piece, so the triple is rebuilt with an
			// empty value.
			if (datas.Length <= 2)
			{
				datas = new string[] { datas[0], string.Empty, datas[1] };
			}

			// Unknown type names are ignored, and a key repeated within one type keeps its last
			// value.
			switch (datas[2])
			{
				case "String":
					stringValue[DeEscapeNonSeperators(datas[0])] = new L4_EVariable.EString(DeEscapeNonSeperators(datas[1]));
					break;
				case "Long":
					longValue[DeEscapeNonSeperators(datas[0])] = new L4_EVariable.ELong(long.Parse(DeEscapeNonSeperators(datas[1])));
					break;
				case "Double":
					doubleValue[DeEscapeNonSeperators(datas[0])] = new L4_EVariable.EDouble(double.Parse(DeEscapeNonSeperators(datas[1])));
					break;
			}
		}
	}

	private static string DeEscapeNonSeperators(string target)
	{
		// Reverses EscapeNonSeperators in the opposite order: escaped separators first, then
		// doubled backslashes.
		foreach (var separator in seperators)
		{
			target = target.Replace("\\" + separator, separator);
		}
		target = target.Replace("\\\\", "\\");

		return target;
	}
	
	/// <summary>
	/// Clears every entry and immediately overwrites the stored data with the empty set.
	/// </summary>
	public static void DeleteAll()
	{
		Reset();
		Save();
	}

	private static void CatchException(Exception e)
	{
		UnityEngine.Debug.LogWarning("L4_PlayerPrefs : 例外をキャッチ！");

		//ゲーム全体が複数回初期化してるのか、ロードしていないのかの判別は不可能
		Reset();
		// Resetting and saving replaces stored data that could not be decoded with an empty set,
		// before the exception reaches the caller of Initialize or Load.
		Save();

		throw e;
	}

	/// <summary>
	/// These wrappers expose private steps to tests.
	/// </summary>
	public static string UnitTest_Serialize()
	{
		return Serialize();
	}

	public static string UnitTest_LoadFromStrage()
	{
		return LoadFromStrage();
	}

	public static void UnitTest_Load()
	{
		Load();
	}
}
