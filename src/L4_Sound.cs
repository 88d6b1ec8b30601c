/*
 * Plays BGM, SE and voice clips by creating one child GameObject with an L4_SoundPlayer for each
 * sound under an L4_Sound root object. The players are tracked in three static dictionaries, keyed
 * by file name or, for voices, by a name the caller chooses. Initialize must run first, because
 * the dictionaries and the root object don't exist before it. Stopping a sound fades its player
 * out and removes it from its dictionary. A global on/off switch mutes AudioListener and saves the
 * choice in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class L4_Sound
{
	public static float masterVolume = 1.0f;
	
	public static bool isEnable
	{
		get
		{
			return _isEnable;
		}
	}
	private static bool _isEnable = true;
	
	private static Transform parent;
	private static Dictionary<string, L4_SoundPlayer> BGM;
	private static Dictionary<string, L4_SoundPlayer> SE;
	private static Dictionary<string, L4_SoundPlayer> Voice;
	
	private static bool isInitialized = false;
	public static void Initialize()
	{
		if (isInitialized)
		{
			return;
		}
		//プレイヤー管理親子のオブジェクトを生成
		GameObject obj = new GameObject("L4_Sound");
		parent = obj.transform;
		L4.DontDestroyOnLoad(obj);
		
		BGM = new Dictionary<string, L4_SoundPlayer>();
		SE = new Dictionary<string, L4_SoundPlayer>();
		Voice = new Dictionary<string, L4_SoundPlayer>();
		
		//保存したデータを読込
		_isEnable = (PlayerPrefs.GetInt("L4_Sound_enable", 1) == 1);
		
		if (!_isEnable)
		{
			//サウンドオフ
			AudioListener.volume = 0;
		}
		
		isInitialized = true;
	}
	
	//引数に与えた名前の音声ファイルをBGMプレイヤーで再生
	//第二引数にはプレイする音声の音量を与えます
	//	指定した音量に対して、マスター音量を参照します
	public static void PlayBGM(string fileName, float volume = 1.0f)
	{
		// Asking for the BGM that is already registered does nothing, so repeated calls don't
		// restart the music.
		if (BGM.ContainsKey(fileName))
		{
			//何もしない
			return;
		}

		// Any other BGM fades out over 0.2 seconds while the new one starts, so at most one BGM
		// stays registered.
		StopBGM(0.2f);

		//プレイヤー役のオブジェクトを生成
		GameObject player = new GameObject("BGM_" + fileName);
		player.transform.parent = parent;
		BGM[fileName] = player.AddComponent<L4_SoundPlayer>();

		//音声を再生
		BGM[fileName].Play((AudioClip)L4_Asset.Load(fileName, typeof(AudioClip)), volume, true);
	}
	
	//BGMプレイヤーに登録されている全てのBGMを停止
	//第一引数には音声のフェードアウトタイムを与えます
	public static void StopBGM(float fadeTime = 1.5f)
	{
		foreach (KeyValuePair<string, L4_SoundPlayer> item in BGM)
		{
			//フェードアウトの処理
			item.Value.FadeOut(fadeTime);
		}

		//登録されているBGMを全て削除
		BGM = new Dictionary<string, L4_SoundPlayer>();
	}

	//引数に与えた名前の音声ファイルをSEプレイヤーで再生
	//第二引数にはプレイする音声の音量を与えます
	//	指定した音量に対して、マスター音量を参照します
	public static void PlaySE(string fileName, float volume = 1.0f)
	{
		// Stopping first means that replaying the same SE cuts off the previous instance instead
		// of layering on top of it.
		StopSE(fileName);

		//プレイヤー役のオブジェクトを生成
		GameObject player = new GameObject("SE_" + fileName);
		player.transform.parent = parent;
		SE[fileName] = player.AddComponent<L4_SoundPlayer>();
		
		//音声を再生
		SE[fileName].Play((AudioClip)L4_Asset.Load(fileName, typeof(AudioClip)), volume, false);
	}

	//引数に与えた名前の音声ファイルをSEプレイヤーで停止
	public static void StopSE(string fileName)
	{
		if (!SE.ContainsKey(fileName))
		{
			return;
		}
		else if (SE[fileName] != null)
		{
			SE[fileName].FadeOut(0);
		}

		SE.Remove(fileName);
	}

	//SEプレイヤーに登録されている全てのSEを停止
	public static void StopAllSE()
	{
		foreach (KeyValuePair<string, L4_SoundPlayer> item in SE)
		{
			if (item.Value == null)
			{
				continue;
			}
			//フェードアウトの処理
			item.Value.FadeOut(0);
		}

		//登録されているSEを全て削除
		SE = new Dictionary<string, L4_SoundPlayer>();
	}

	//第二引数に与えた名前の音声ファイルをVoicePlayerで再生
	//第一引数にはボイスの再生指定名を与えます
	//第三引数にはプレイする音声の音量を与えます
	//	指定した音量に対して、マスター音量を参照します
	public static void PlayVoice(string characterName, string fileName, float volume = 1.0f)
	{
		StopVoice(characterName);

		//プレイヤー役のオブジェクトを生成
		GameObject player = new GameObject("Voice_" + fileName);
		player.transform.parent = parent;
		// Keying voices by character name means a new line for the same character cuts off the
		// previous one, while different characters can overlap.
		Voice[characterName] = player.AddComponent<L4_SoundPlayer>();

		//音声を再生
		Voice[characterName].Play((AudioClip)L4_Asset.Load(fileName, typeof(AudioClip)), volume, false);
	}

	//引数に与えた再生指定名のボイスをVoicePlayerで停止
	public static void StopVoice(string characterName)
	{
		if (!Voice.ContainsKey(characterName))
		{
			return;
		}
		else if (Voice[characterName] != null)
		{
			Voice[characterName].FadeOut(0);
		}

		Voice.Remove(characterName);
	}

	//VoicePlayerに登録されている全てのVoiceを停止
	public static void StopAllVoice()
	{
		foreach (KeyValuePair<string, L4_SoundPlayer> item in Voice)
		{
			if (item.Value == null)
			{
				continue;
			}

			//フェードアウトの処理
			item.Value.FadeOut(0);
		}

		//登録されているVoiceを全て削除
		Voice = new Dictionary<string, L4_SoundPlayer>();
	}

	//登録されているBGM、登録されているSE、登録されているVoiceを
	//全て停止
	public static void StopAllSound()
	{
		StopBGM();
		StopAllSE();
		StopAllVoice();
	}

	//サウンドの再生を許可する
	public static void SetSoundEnable()
	{
		_isEnable = true;

		// Enabling sets the listener volume to 1, not back to any earlier value.
		AudioListener.volume = 1.0f;

		PlayerPrefs.SetInt("L4_Sound_enable", 1);
	}
	//サウンドの再生を許可しない
	public static void SetSoundDisable()
	{
		_isEnable = false;

		AudioListener.volume = 0;

		PlayerPrefs.SetInt("L4_Sound_enable", 0);
	}
}
