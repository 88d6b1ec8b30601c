/*
 * Runs one HTTP GET at a time on a thread-pool worker and delivers the result on Unity's main
 * thread. GetServerResponceAsync creates the L4_WWW object if needed and starts a coroutine. The
 * coroutine waits a frame, marks a request as in progress and queues WorkerProcess. The worker
 * reads the whole body as UTF-8 and stores a success or error delegate through CallBack, which the
 * CallBackAction coroutine polls each frame and then runs. The static callBackAction and
 * isConnecting fields are the only link between the two threads, so starting a request while one
 * is pending throws.
 */
using System.Collections;
using System.Threading;
using UnityEngine;
using System;
using System.Net;
using System.IO;
using System.Text;

public class L4_WWW : MonoBehaviour
{
	private static L4_WWW L4_WWW_Component;
	private static Action callBackAction;
	
	//通信中かどうか
	private static bool isConnecting = false;

	//----
	//サーバーとの接続関連

	private static void Initialize()
	{
		if (L4_WWW_Component != null)
		{
			return;
		}

		GameObject l4_www = new GameObject("L4_WWW");
		L4.DontDestroyOnLoad(l4_www);
		L4_WWW_Component = l4_www.AddComponent<L4_WWW>();
	}

	//指定したURLのAPIを叩く
	//第一指定には、L4_EasyNetworkModuleのAPIのみ指定可能
	//第二引数には、サーバーに返答しきれなかった場合のタイムアウト時を指定(この時間を超えるとErrorActionが呼ばれる)
	//第三引数には、通信を行い成功した場合の返り値を受け取るメソッド
	//第四引数には、サーバーの反応が帰ってこなかったり、うまくいかなかった場合の帰り値を取得するメソッド
	public static void GetServerResponceAsync(string url, float timeoutSecond = 10.0f, Action<string> successAction = null, Action<string> errorAction = null)
	{
		//初期化
		Initialize();

		// Null callbacks are replaced by empty delegates so the worker can call them without
		// checks.
		successAction = (successAction == null) ? delegate { } : successAction;
		errorAction = (errorAction == null) ? delegate { } : errorAction;

		//Serverと接続を行うスレッドを起動
		SetThread(url, timeoutSecond, successAction, errorAction);
	}

	public static void SetThread(string url, float timeoutSecond, Action<string> successAction, Action<string> errorAction)
	{
		if (L4_WWW_Component.gameObject == null)
		{
			Initialize();
		}

		L4_WWW_Component.StartCoroutine(L4_WWW_Component.SetThreadCoroutine(url, timeoutSecond, successAction, errorAction));
	}

	private IEnumerator SetThreadCoroutine(string url, float timeoutSecond, Action<string> successAction, Action<string> errorAction)
	{
		//不安定なのでネットワーク系の処理は分けた方がよさそう
		yield return null;

		// The flag is cleared only after the previous result's callback has run, so a request
		// started before then throws inside this coroutine.
		if (isConnecting)
		{
			Debug.LogError("API 通信が並列で行われようとしています。設計を見直してください");
			throw new System.Exception("L4_WWW Internet connection is not permission Simultaneous connection");
		}
		
		//Serverと接続を行うスレッドを定義
		WaitCallback callback = new WaitCallback(new WorkerClass().WorkerProcess);

		//Serverと接続を行うために、必要な値を格納
		WorkerClass.Setting setting = new WorkerClass.Setting()
		{
			url = url,
			timeoutSecond = timeoutSecond,
			successAction = successAction,
			errorAction = errorAction,
		};

		//通信が並列で行わないように
		isConnecting = true;

		// Cleared before the worker starts, so a leftover delegate can't be taken for this
		// request's result.
		callBackAction = null;

		//setting変数を渡して、Serverと接続を行うスレッドを起動
		ThreadPool.QueueUserWorkItem(callback, setting);
		StartCoroutine(CallBackAction());
	}

	//内部クラス
	private class WorkerClass
	{
		public class Setting
		{
			public string url;
			public float timeoutSecond;
			public Action<string> successAction;
			public Action<string> errorAction;
		}

		/// <summary>
		/// Created on the first request and reused after that.
		/// </summary>
		private static System.Net.Security.RemoteCertificateValidationCallback Callback;

		//指定したURLにおけるサーバーの反応を受け取る
		public void WorkerProcess(object state)
		{
			//stateの値はSetThreadでのsetting変数
			Setting setting = (Setting)state;

			//serverの反応をresultに格納
			StringBuilder result = new StringBuilder();

			//サーバー証明書の検証処理を設定
			Callback = (Callback == null) ? RemoteCertificateValidationCallback : Callback;
			// This sets the validation callback process-wide, for every HttpWebRequest and not
			// only this one.
			ServicePointManager.ServerCertificateValidationCallback = Callback;

			//接続を行うためにネットワーク関連の初期化
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(setting.url);
			// Example: the default of 10 seconds becomes a 10000 ms timeout.
			req.Timeout = (int)(setting.timeoutSecond * 1000);
			req.UserAgent = "Android";

			try
			{
				//通信を開始
				HttpWebResponse resp = (HttpWebResponse)req.GetResponse();

				//通信して返ってきた値と取得した設定値のストリームを生成
				Stream st = resp.GetResponseStream();
				Encoding enc = Encoding.GetEncoding("utf-8");
				StreamReader sr = new StreamReader(st, enc);

				//型とサイズを指定
				char[] readChars = new char[256];
				// Reads up to 256 characters at a time until Read returns 0 at the end of the
				// stream.
				int total = sr.Read(readChars, 0, 256);

				while (0 < total)
				{
					//値をチェック
					string readCharsString = new string(readChars, 0, total);

					//返答結果をresultに追記する
					result.Append(readCharsString);

					//次の値をチェック
					total = sr.Read(readChars, 0, 256);
				}

				//ストリームを解放して、
				//このグループサーバーの接続を解放
				sr.Close();
				resp.Close();
			}
			catch (System.Exception e)
			{
				// Any exception inside the try, including a timeout, a non-success HTTP status
				// raised by GetResponse, or a read error, goes to errorAction with the exception
				// text.
				L4_WWW_Component.CallBack(delegate
				{
					setting.errorAction(e.ToString());
				});
				return;
			}

			//行った通信に成功したら実行されるActionに、サーバーから帰ってきた値を渡す
			L4_WWW_Component.CallBack(delegate
			{
				setting.successAction(result.ToString());
			});
		}
	}

	//メインスレッドに通信結果を返す
	//通信のメインスレッドが行われている状態で、Unityの操作をすると処理に不都合がでるので
	//メインスレッドに戻してから処理を行う
	public void CallBack(Action action)
	{
		// Called on the worker thread; it only stores the delegate and leaves the Unity calls to
		// the main-thread coroutine.
		callBackAction = action;
	}

	//Callbackに受け取った値があるかチェックして値を受け取ったら実行される
	//通信に成功した時の処理(setting.successAction)と
	//失敗した時の処理(setting.errorAction)もこの処理となる
	private IEnumerator CallBackAction()
	{
		//CallBackからメインスレッドに戻ってくるのを待つ
		while (callBackAction == null)
		{
			yield return null;
		}

		//CallBackが呼んだActionを実行
		try
		{
			// The finally block clears the state even if the handler throws, so a failing handler
			// doesn't block later requests.
			callBackAction();
		}
		finally
		{
			//次の通信ができるように値を初期化して並列での通信を防ぐ
			callBackAction = null;
			isConnecting = false;
		}
	}

	//サーバー証明書を検証する
	private static bool RemoteCertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
	{
		// Accepts a certificate only when the platform reported no SSL policy errors.
		return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
	}
}
