/*
 * Base component for tagged value animations run as coroutines. SetAnimation stops any animation
 * playing under the same tag, then starts one that waits and calls firstAction. Each frame it
 * passes the elapsed time to animationFunc, then hands the result and the change since the last
 * frame to runningAction. It finishes with the exact end value and then finishAction. Two
 * dictionaries keyed by tag hold each coroutine and whether it still plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class L4_MonoBehaviour : MonoBehaviour
{
	//タグごとのアニメーション実行判定
	private Dictionary< string, bool > isAnimating = new Dictionary< string, bool >();

	//アニメーションされているコルーチンを登録しておく辞書
	private Dictionary< string, Coroutine > animations = new Dictionary< string, Coroutine >();

	//アニメーション中かどうかを返す関数
	public bool IsPlaying( string tag )
	{
		// True only for a tag that was started, whose flag is still set and whose coroutine handle
		// exists.
		if( isAnimating.ContainsKey( tag ) != false && isAnimating[ tag ] != false && animations[ tag ] != null )
		{
			return true;
		}

		return false;
	}
	
	//===== アニメーション関数 =====//
	//tag→辞書にコルーチンを記録するキーワード
	//waitTime→アニメーションを開始するまでの待機時間
	//duration→アニメーションの持続時間
	//startValue→animationFunc( ) に与えられる initialValue の値
	//endValue→animationFunc( ) に与えられる changeValue の値
	//animationFunc→アニメーションしたい処理。引数に(float time, float initialValue, float changeValue, float duration) で、戻り値にアニメーション後の値
	//firstAction→最初に一回呼ばれるアクション
	//runningAction→アニメーションしている間フレーム毎に呼ばれ、第一引数に現在の値, 第二引数に前フレームの値
	//finishAction→アニメーション終了時に呼ばれるアクション
	//ex 引数のanimationFuncやrunningActionにはこうゆうの作ってね
	//float animationFieldOfView( float time, float initialValue, float changeValue, float duration )
	//{
	//     return Easing.CircERP( time, initialValue, changeValue, duration );
	//}
	
	//void runningFieldOfView( float nowValue, float beforeValue )
	//{
	//    L4.camera.fieldOfView = nowValue;
	//}
	
	public void SetAnimation(
		string tag = "",
		float waitTime = 0.0f,
		float duration = 0.0f,
		float startValue = 0.0f,
		float endValue = 0.0f,
		System.Func< float, float, float, float, float > animationFunc = null,
		System.Action firstAction = null,
		System.Action< float, float > runningAction = null,
		System.Action finishAction = null
	)
	{
		if (firstAction == null)
		{
			firstAction = delegate()
			{
				
			};
		}
		
		if (runningAction == null)
		{
			runningAction = delegate(float r, float g){
				
			};
		}

		if (finishAction == null)
		{
			finishAction = delegate()
			{
				
			};
		}
		
		//重複再生の阻止 二重にコルーチンが作られることがある
		if( IsPlaying( tag ) != false )
		{
			StopCoroutine( animations[ tag ] );
			Debug.LogWarning( "tag:[" + tag + "]の再生中に同じタグがセットされました。危険な設計の可能性があります。" );
		}
		
		// StartCoroutine runs the body up to its first yield before returning. With waitTime 0,
		// firstAction therefore runs inside this call; with duration 0 as well, the whole
		// animation ends before it returns. Calls without a tag share the key "" and replace each
		// other.
		animations[ tag ] = StartCoroutine(
			AnimationCoroutine(
				tag,
				waitTime,
				duration,
				startValue,
				endValue,
				animationFunc,
				firstAction,
				runningAction,
				finishAction
			)
		);
	}
	
	private IEnumerator AnimationCoroutine(
		string tag,
		float waitTime,
		float duration,
		float startValue,
		float endValue,
		System.Func< float, float, float, float, float > animationFunc,
		System.Action firstAction,
		System.Action< float, float > runningAction,
		System.Action finishAction
	)
	{
		isAnimating[ tag ] = true;

		//waitが0.0f以上だったら指定秒待つ
		if( waitTime > 0.0f )
		{
			yield return new WaitForSeconds( waitTime );
		}
		
		//最初に呼ばれるアクション
		firstAction();
		
		//スタート時の時間を記録
		float startTime = Time.time;
		
		//最初に呼ばれるのでデルタ値は0
		//endValueにはギャップ(initialValue - changeValue)を入れています
		float beforValue = startValue;
		float nowValue = startValue;
		// Example: start 2 and end 5 give changeValue 3, so a linear animationFunc returns 2 + 3 ×
		// t / duration.
		float changeValue = endValue - startValue;
		
		//再生中ずっと
		while( Time.time < startTime + duration )
		{
			// With start 0, end 10, duration 1 and a linear func, a frame at 0.25 s gives 2.5 and
			// passes a delta of 2.5.
			nowValue = animationFunc( Time.time - startTime, startValue, changeValue, duration );
			runningAction( nowValue, nowValue - beforValue );
			beforValue = nowValue;
			
			yield return null;
		}
		
		// One last call at exactly duration lands on the end value even when no frame hit it.
		// animationFunc is therefore required, because it runs here even when duration is 0.
		nowValue = animationFunc( duration, startValue, changeValue, duration );
		runningAction( nowValue, nowValue - beforValue );
		
		finishAction();
		
		isAnimating[ tag ] = false;
	}
	
	//タグ名でアニメーションを止める
	//コルーチンが破壊されたままフラグが倒されない場合がある
	public void StopAnimation( string tag )
	{
		//念のためにチェック
		if( IsPlaying( tag ) == false )
		{
			return;
		}
		
		// Stopping skips finishAction, and the value stays wherever the last frame left it.
		StopCoroutine( animations[ tag ] );
		
		//念のため
		isAnimating[ tag ] = false;
	}
	
	//全てのアニメーションを止める
	//コルーチンが破壊されたままフラグが倒されない場合がある
	public void StopAllAnimation()
	{
		foreach( KeyValuePair< string, Coroutine > item in animations )
		{
			// StopAnimation writes only isAnimating, so iterating animations here does not modify
			// the collection being enumerated.
			StopAnimation( item.Key );
		}
	}
}
