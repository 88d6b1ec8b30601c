/*
 * Builds the talk list: one row per enabled character, cloned from a template, showing name, icon,
 * unread count, the latest line with its time, and story notices. OnActiveLayout counts
 * promo-popup showings, unlocks characters, waits for TalkManager to initialise, hooks incoming
 * messages to a rebuild, and builds the list only once the save upload's callback runs. Each
 * rebuild records a sort key per row in beforeData and queues the old rows for removal.
 * AddMovieImage then decides where rows start, rows are stacked newest first, and AddPRImage
 * places the last button and sets the scroll range.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;
using UniLinq;

public class Layout_TalkList : L4_LayoutController {
	/// <summary>
	/// Y of the last placed row, kept between rebuilds; AddPRImage places its button one slot below
	/// it.
	/// </summary>
	private float maxYPosition = 0;
	/// <summary>
	/// Maps each new row to its sort key, its last message time or 0. Every row gets exactly one
	/// entry per rebuild, so rows keyed 0 sink to the bottom.
	/// </summary>
	Dictionary<Transform, int> beforeData = new Dictionary<Transform, int>();

	/// <summary>
	/// When set before this layout opens, the next activation counts one showing and clears the
	/// flag again.
	/// </summary>
	public static bool myAdOutPutFlag;

	// Use this for initialization
	//レイアウトが表示された時に、一度だけ呼ばれます
	public override IEnumerator OnActiveLayout () {
		if(myAdOutPutFlag) {
			SaveData.SetMyAdOutPutNumber(SaveData.GetMyAdOutPutNumber() + 1);
			// The popup appears on every third counted activation: counts 3, 6 and 9 show it, the
			// others do not.
			if (SaveData.GetMyAdOutPutNumber() % 3 == 0) {
				Popup_MyAd.View();
			}

			myAdOutPutFlag = false;
		}
		
		//開幕時に音楽止める
		L4_Sound.StopBGM(0.5f);


		//開発時のみ表示する（削除したポップアップを含む）ボタンを表示
		if(! L4.forceDisableDebugMode) {
			SubLayout_Debug.View();
		}

		//セリフ等取得できるように
		SaveData.SetTalkManagerStartFlag(true);


		//全員の話を開放してない場合は開放する予定
		FlagChecker();

		//フッターを表示。最後でも問題なし
		SubLayout_Footer.View();

		//トークマネージャーが準備中（_isInitialize == false）の間は処理を待つ
		while(! TalkManager.isInitialized) {
			yield return null;
		}

		//通知を受けられるように。
		TalkManager.receivedAction = (niceGuyId, stage, step) => {
			ReceiveAction(niceGuyId, stage, step);
		};


		// The list is built inside this callback, so no rows are rebuilt until the save upload
		// calls back.
		UserData.SendSaveData(()=>{
			SetImage();
		});

		yield return null;
	}

	/// <summary>
	/// Switching to this same layout reruns OnActiveLayout and with it the whole rebuild.
	/// </summary>
	public static void ReChangeLayout(){
		L4_LayoutController.ChangeLayout("Layout_TalkList");
	}

	void SetImage () {
		// The coroutine has no yield before its last line, so StartCoroutine performs the whole
		// rebuild immediately within this call.
		StartCoroutine(SetImageCoroutine());
	}

	IEnumerator SetImageCoroutine () {
		beforeData = new Dictionary<Transform, int>();


		GameObject guyTalkBase = transform.Find("TalkList/MassageListBase").gameObject;
		Transform guyTalkTF = transform.Find("TalkList/MassageListParent");

		// guyTalkTFの子要素をすべて削除
		destroyList = new List<GameObject>();
		// Old rows are only collected here and are destroyed after the new ones are built, so the
		// loop below clones without touching them.
		for (var i = 0; i < guyTalkTF.childCount; i++) {
			destroyList.Add(guyTalkTF.GetChild(i).gameObject);
		}

		// Slot index for the positioning loop; reset so the first sorted row takes slot 0.
		count = 0;
		//トーク中キャラを上から見る
		var enableNiceGuyList = NiceGuyModel.GetEnableNiceGuyList();
		
		//動かすときにやる
		guyTalkBase.SetActive(true);



		
		foreach(var niceGuy in enableNiceGuyList){
			GameObject newTalkBase = Instantiate(guyTalkBase);
			newTalkBase.transform.parent = guyTalkTF;
			// Rows are named after the character id.
			newTalkBase.name = niceGuy.id;


			Transform newTF = newTalkBase.transform;

			int nowStage = SaveData.GetPlayingStage(niceGuy.id);


				//トーク中の人の名前を右上に書く。
				TextMeshPro nameValue = newTF.Find("NameValue").GetComponent<TextMeshPro>();
				nameValue.text = niceGuy.fullName;
				// For rows whose opening story was watched, SetImageNiceGuyMessage supplies the
				// sort key. SetImageWatchStoryIcon runs after it, so its story notice overwrites
				// the message preview.
				newTF.Find("icon").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Global/iconImage/" + niceGuy.iconImageName);



			//オープニングストーリー見た場合
			if(niceGuy.isAlreadyOpStpry) {
				//新着通知数を見る
				SetImageNotReadNumber(niceGuy.id,  newTF);

				//受信メッセージを見る{
				SetImageNiceGuyMessage(niceGuy.id, newTF);

				//ストーリー発生中のアイコンを表示
				SetImageWatchStoryIcon(niceGuy.id, nowStage, newTF);

				//一連のイベントを発生させる

				L4_ClickEvent.SetOnClickEvent(newTF.Find("TalkUnit"), () => {
					// foreach gives each iteration its own niceGuy, so every row's handler keeps
					// its own character.
					Layout_Talk.talkingGuy = niceGuy;
					Layout_Talk.beforeLayout = "Layout_TalkList";

					L4_LayoutController.ChangeLayout("Layout_Talk");
				}, false);
			
			//しない場合
			} else {
				// The new row: the old row of the same name is destroyed only after the rebuild.
				newTF.Find("TextValue").GetComponent<TextMeshPro>().text = "<color=red>オープニングストーリー発生";
				// Unwatched rows hide the time and show the story badge instead.
				newTF.Find("TimeText").gameObject.SetActive(false);
				newTF.Find("enabaleStoryBase").gameObject.SetActive(true);
				newTF.Find("enabaleStoryBase").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/TalkList/Image/enableWatchStory");
				L4_ClickEvent.SetOnClickEvent(newTF.Find("TalkUnit"), () => {
					Layout_Story.talkingGuy = niceGuy;
					// Only the character and the OP story id are passed; beforeLayout and
					// mikaeshiFlag keep whatever values they last held.
					Layout_Story.storyID = "OP";
					L4_LayoutController.ChangeLayout("Layout_Story");
				}, false);

				// Key 0 places these rows after every row that has a message time.
				beforeData.Add(newTF, 0);

			}

		}

		// Hidden after cloning so the template itself never shows among the rows.
		guyTalkBase.SetActive(false);

		for (var i = 0; i < destroyList.Count; i++) {
			// Unity carries out Destroy at the end of the current frame, so old and new rows
			// coexist until then.
			Destroy(destroyList[i]);
		}


		// Deferred query: the sort happens when the foreach below enumerates it, newest message
		// time first.
		var newData = from x in beforeData orderby x.Value descending select x;


		// Must run before the positioning loop because it sets ajustPosition: 440 without the
		// banner, 295 with it.
		AddMovieImage();


		foreach(KeyValuePair<Transform, int> x in newData )
		{
			// With the banner shown, rows land at 295, 150, 5 and so on, leaving 440 to the
			// banner; without it the first row takes 440.
			maxYPosition = ajustPosition - (count * 145);
			x.Key.localPosition = new Vector3(0,maxYPosition,0);
			count++;
		}

		// Runs after positioning so maxYPosition holds the last row's Y. With no rows it keeps the
		// previous build's value, or 0 on the first build.
		AddPRImage();

		yield return null;

	}

	/// <summary>
	/// Y of the first row slot; AddMovieImage resets it on every rebuild.
	/// </summary>
	private float ajustPosition = 440f;
	private int count = 0;
	private int countTest = 0;
	List<GameObject> destroyList = new List<GameObject>();

	public void AddPRImage(){

	
		//動画再生用ボタンを生成

		GameObject prBase = transform.Find("TalkList/PRBase").gameObject;


		// One slot below the last row: with three rows and no banner the last row is at 150, so
		// the button goes to 5 and maxY becomes -5 - 340 = -345.
		maxYPosition -= 145;
		prBase.transform.localPosition = new Vector3(0,maxYPosition,0);


		Find("TalkList").GetComponent<ScrollController>().minY = 0;
		Find("TalkList").GetComponent<ScrollController>().maxY = -1 * maxYPosition - 340f;

		//決定ボタン
		GameObject PRButton = Find("TalkList/PRBase/TalkUnit");
		L4_ClickEvent.SetOnClickEvent(PRButton, ()=>{
			URL.OpenMilezaStore();

			L4_Sound.PlaySE("se_tap");

		}, false);

	}

	public void AddMovieImage(){

		GameObject addMovieBase = transform.Find("TalkList/AddMovieBase").gameObject;

		// Banner is hidden while stamina is enough or the saved watch time has not yet passed.
		if (StaminaModel.GetCurrentStamina() >= StaminaModel.enableWatchMovieStamina || SaveData.GetWatchMovieTime() >= TimeManager.GetUnixTime() ) {
			// Resetting to 440 is needed because an earlier build may have left 295.
			addMovieBase.SetActive(false);
			ajustPosition = 440f;
			return;
		}
		addMovieBase.SetActive(true);

		// Rows start one 145-unit slot lower, so the top slot at 440 holds the banner.
		ajustPosition = 295f;



		//動画再生用ボタンを生成

		addMovieBase.transform.localPosition = new Vector3(0,440,0);


		Find("TalkList").GetComponent<ScrollController>().minY = 0;
		// maxYPosition still holds the previous layout's value here; AddPRImage sets the final
		// range later.
		Find("TalkList").GetComponent<ScrollController>().maxY = -1 * maxYPosition - 340f;

		//決定ボタン
		GameObject decideButton = Find("TalkList/AddMovieBase/TalkUnit");
		L4_ClickEvent.SetOnClickEvent(decideButton, ()=>{
			Debug.Log("広告表示します");
			Popup_ConfirmRepairStaminaByMovie.thisAddID = 4;
			Popup_ConfirmRepairStaminaByMovie.View();
			L4_Sound.PlaySE("se_tap");

		}, false);

	}

	


	void ReceiveAction(string niceGuyId, int stage, int step){

		Debug.Log(niceGuyId+"　←のIDからメッセージ届きました");


		// 以前の設定をクリア
		beforeData = new Dictionary<Transform, int>();
		// Triggers a full rebuild; SetImageCoroutine also clears beforeData at its start.
		SetImage();
	}



	//ここから細かいパーツを設定していく
	void SetImageNotReadNumber(string niceGuyId, Transform newTF){
		//未読数
		if(SaveData.GetNotReadNumber(niceGuyId) > 0) {
			// When the count is 0, the badge stays in whatever state the template clone had.
			Transform numberSet = newTF.Find("numberBase");
			numberSet.gameObject.SetActive(true);
			numberSet.Find("number").GetComponent<TextMeshPro>().text = "" + SaveData.GetNotReadNumber(niceGuyId);

		}
	}


	//受信メッセージ設定
	void SetImageNiceGuyMessage(string niceGuyId, Transform newTF){
		//トーク一覧画面に表示しているのでフォーム使ってない & 関数の名前を2人のTALKNASIBESE書く
		int stage = SaveData.GetPlayingStage(niceGuyId);
		// step is the current step in the playing stage; the step - 1 lookup below gives the
		// previous line.
		int step = SaveData.GetPlayingStep(niceGuyId, stage);

		//自分、女性に開かれてるトーク
		RealTalkData beforeTalkData = TalkSetting.GetRealTalkData(niceGuyId ,stage, step - 1);


		//相手、男性に開かれているトーク
		RealTalkData talkData = TalkSetting.GetRealTalkData(niceGuyId, stage, step);
		int receiveMessage_Time;
		string body;
		// While the next message is awaited the current step has nothing to show yet, so the
		// preview uses step - 1.
		if(TalkManager.GetStatus(niceGuyId) == "waitReceive") {



			// With no previous step the preview is blank and the key is 0, sending the row to the
			// bottom; returning here also skips the time text.
			if(step <= 1) {
				//テキストを消す
				newTF.Find("TextValue").GetComponent<TextMeshPro>().text = "";

				beforeData.Add(newTF, 0);
				return;
			}

			// A previous step without choices was a received line and uses its received time. One
			// with choices was the player's reply, so the chosen option's body and the send time
			// are used.
			if(beforeTalkData.choiceSettingBase == null) {

				//自分の発言じゃない時
				body = beforeTalkData.body;
				receiveMessage_Time = SaveData.GetReceivedTime(niceGuyId, stage, step - 1);

			} else {
				//自分の発言時
				body = beforeTalkData.choiceSettingBase[SaveData.GetSendChooseNumber(niceGuyId,stage ,step - 1)].body;
				receiveMessage_Time = SaveData.GetSendTime(niceGuyId, stage, step - 1); ;

			}


		} else {
			Debug.Log("相手のセリフを表示");
			body = talkData.body; ;
			receiveMessage_Time = SaveData.GetReceivedTime(niceGuyId, stage, step);


		}

		//bodyを表示情報と分ける

		var fechedText = body.Split('\n');
		//2行以上になるようなら、2行になるように整える
		if (fechedText.Length > 2) {
			// Lines after the second are dropped, so "a\nb\nc" becomes "a\nb".
			body = fechedText[0] + "\n" + fechedText[1];
		}

		//名前を入力してもらう
		//luaからして自分の
		body = body.Replace("（名前）", SaveData.GetFirstName());

		//luaからして自分の
		body = body.Replace("（苗字）", SaveData.GetFamilyName());

		//テキストを消す
		newTF.Find("TextValue").GetComponent<TextMeshPro>().text = body;

		countTest++;

		// The message time becomes this row's sort key.
		beforeData.Add(newTF, receiveMessage_Time);

		//時間を表示
		newTF.Find("TimeText").GetComponent<TextMeshPro>().text = TimeManager.GetUnixTimeForHour(receiveMessage_Time);

	}

	//ストーリー発生中のアイコンを表示
	void SetImageWatchStoryIcon(string niceGuyId, int stage, Transform newTF) {
		//ストーリーみて解禁のアイコンをだす
		if(SaveData.GetIsEnableWatchStory(niceGuyId, "Stage" + stage)) {
			//新着メッセージ見て解禁後、ストーリーみる前に戻ってくると、見てあるのにこれが表示される。
			Debug.Log(niceGuyId + "fdgfsdgfsd");
			// This overwrites the preview text that SetImageNiceGuyMessage set earlier.
			newTF.Find("enabaleStoryBase").gameObject.SetActive(true);
			newTF.Find("enabaleStoryBase").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/TalkList/Image/enableWatchStory");
			newTF.Find("TextValue").GetComponent<TextMeshPro>().text = "<color=red>ストーリー発生!";

			// A final clear replaces the story notice with the happy-end text while the badge
			// stays shown.
			if (SaveData.GetFinalCleaCharaFlag(niceGuyId)){
				newTF.Find("TextValue").GetComponent<TextMeshPro>().text = "ハッピーエンド";
			}

		}
	}

	string GetShapMessageText(string text) {
		//bodyを表示情報と分ける

		var fechedText = text.Split('\n');
		//2行以上になるようなら、2行になるように整える
		if (fechedText.Length > 2) {
			text = fechedText[0] + "\n" + fechedText[1];
		}
		print(fechedText[0] + " 表示するメッセの1行目");
		return text;
	}

	void FlagChecker(){

		// The first character is always unlocked. Each later one unlocks once any earlier
		// character's open stage reaches its threshold; the third unlocks when the first reaches 3
		// or the second reaches 2.
		SaveData.SetOpenCharaFlag("Tamura", true);

		if ( SaveData.GetOpenStage("Tamura") >= 2 ){
			SaveData.SetOpenCharaFlag("Yasu", true);	
		}
		if ( SaveData.GetOpenStage("Tamura") >= 3 || SaveData.GetOpenStage("Yasu") >= 2 ){
			SaveData.SetOpenCharaFlag("Kubo", true);	
		}
		if ( SaveData.GetOpenStage("Tamura") >= 5 || SaveData.GetOpenStage("Yasu") >= 4 || SaveData.GetOpenStage("Kubo") >= 3 ){
			SaveData.SetOpenCharaFlag("Kurihara", true);	
		}
		// Flags are only ever set to true here, never cleared.
		if ( SaveData.GetOpenStage("Tamura") >= 6 || SaveData.GetOpenStage("Yasu") >= 5 || SaveData.GetOpenStage("Kubo") >= 5 || SaveData.GetOpenStage("Kurihara") >= 4 ){
			SaveData.SetOpenCharaFlag("Vikuter", true);	
		}
	}




}
