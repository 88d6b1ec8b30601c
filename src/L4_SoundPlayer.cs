/*
 * Plays one clip on an AudioSource added to its own GameObject, with the volume multiplied by
 * L4_Sound.masterVolume, and destroys that GameObject when playback ends or a fade-out completes.
 * FadeOut reads audioSource, so it needs Play to have run first.
 */
using System.Collections;
using UnityEngine;

public class L4_SoundPlayer : L4_MonoBehaviour
{
	private AudioSource audioSource;

	//デストロイするまでの待機時間
	private static WaitForSeconds autoDestroyWait = new WaitForSeconds(0.5f);
	
	//音声再生を開始する
	//第一引数はプレイヤーが再生する音声ファイルを指定
	//第二引数は再生音量に乗算する値
	//第三引数はループ再生するかを指定
	public void Play(AudioClip clip, float volume, bool isLoop)
	{
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = isLoop;
		audioSource.clip = clip;
		
		//マスター音量を参照して、ボリュームを設定
		audioSource.volume = L4_Sound.masterVolume * volume;
		audioSource.Play();

		// Looping clips never end on their own, so only a fade-out removes them.
		if (!isLoop)
		{
			//設定した条件を満たしたら自身を消去する処理
			StartCoroutine(AutoDestroy());
		}
	}
	
	//フェードアウトでサウンドを停止
	public void FadeOut(float fadeTime)
	{
		//フェードアウト
		SetAnimation
		(
			"FadeOut",
			0f,
			//処理にかかる時間
			fadeTime,
			//現在のボリュームから0まで
			audioSource.volume,
			0f,
			L4_Easing.Linear,
			null,
			delegate(float value, float timeCount)
			{
				//対象のボリュームを補間した値に設定
				audioSource.volume = value;
			},
			delegate()
			{
				//処理が終了したので削除
				Destroy(gameObject);
			}
		);
	}
	
	//デストロイするまでの待機時間プロセス
	private IEnumerator AutoDestroy()
	{
		//サウンドの再生が終わるまで待機する
		while (audioSource.isPlaying)
		{
			// Polling every half second means the object can remain up to that long after the
			// sound stops. One WaitForSeconds instance is shared by every player.
			yield return autoDestroyWait;
		}
		//消去処理
		Destroy(gameObject);
	}
}
