/*
 * Builds the history screen for one character: a header with the character's name and icon, then
 * one row per story stage cloned from a template. OnActiveLayout wires the back and profile
 * buttons, turns off talk notifications, falls back to a default character when none was set, then
 * calls SetImage. Stages within the finished count get a heart-percentage gauge and buttons that
 * pass the stage number to the story, retry-popup or past-talk layouts through their static
 * fields. Later stages get placeholder sprites and no handlers, and the row positions also set the
 * scroll range.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;

public class Layout_TalkHistory : L4_LayoutController {
	/// <summary>
	/// Static so the calling layout can set it before switching here; the click handlers read it
	/// when tapped, not when bound.
	/// </summary>
	public static RealNiceGuyData talkingGuy;
	/// <summary>
	/// Y of the most recently placed row; after the loop it holds the last row's position, from
	/// which the scroll limit is taken.
	/// </summary>
	private float maxYPosition;

	// Use this for initialization
	//レイアウトが表示された時に、一度だけ呼ばれます
	public override IEnumerator OnActiveLayout () {
		SubLayout_Footer.View();

		//開発時のみ表示する（削除したポップアップを含む）ボタンを表示
		if(! L4.forceDisableDebugMode) {
			SubLayout_Debug.View();
		}
		Find("TalkHistoryList").GetComponent<ScrollController>().minY = 0;

		//戻るボタンを押したら履歴一覧に。
		L4_ClickEvent.SetOnClickEvent(Find("Header/DirectionLeft"), ()=>{
			L4_LayoutController.ChangeLayout("Layout_List");
			L4_Sound.PlaySE("se_tap");
		}, false);


		//通知を受けられるように。
		TalkManager.receivedAction = (niceGuyId, stage, step) => {
		};


		//開発中にLayout_TalkHistory.talkingGuy == nullのときは初期キャラを表示する
		if (talkingGuy == null){
			Debug.Log("開発用");
		talkingGuy = NiceGuySetting.GetRealNiceGuyData("Tamura");
		}


	    L4_ClickEvent.SetOnClickEvent(Find("TalkHistoryList/Profile/Butoon_Profile"), () => {
			Layout_Profile.beforeLayout = "Layout_TalkHistory";
			Layout_Profile.niceGuyId = talkingGuy.id;
			L4_LayoutController.ChangeLayout("Layout_Profile");
			L4_Sound.PlaySE("se_tap");
		}, false);



		SetImage();
		yield return null;
	}


	void SetImage () {

		//名前設定
		transform.Find("TalkHistoryList/Profile/TextValue").GetComponent<TextMeshPro>().text = talkingGuy.fullName;
		//アイコン
		transform.Find("TalkHistoryList/Profile/icon").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Global/iconImage/" + talkingGuy.iconImageName);

		//ヒストリーを追加する
		GameObject historyBase = transform.Find("TalkHistoryList/TalkHistoryBase").gameObject;
		Transform historyTF = transform.Find("TalkHistoryList/TalkHistoryParent");

		int totalStageCount = TalkSetting.GetTotalStageCount(talkingGuy.id);
		// Rows numbered up to this value are treated as finished; an open stage of 3 makes rows 1
		// and 2 show results. A final clear raises it to 10, covering every stage up to 10.
		int nowStage = SaveData.GetOpenStage(talkingGuy.id) - 1;
		if ( SaveData.GetFinalCleaCharaFlag(talkingGuy.id) ){
			   nowStage = 10;	 
		}
				
		for(int i = 1; i <= totalStageCount; i++) {
			// A C# for-loop variable is shared by every closure made in the loop, so without this
			// copy every button would see totalStageCount + 1 when tapped.
			int i_copy = i;
			//パフォーマンスをあげる
			GameObject newHistoryBase = Instantiate(historyBase);

			//削除と生成を繰り返す？
			newHistoryBase.transform.parent = historyTF;

			//名前設定（初期の名前から変える必要なく配置もいいならこれいらない）
			newHistoryBase.name = "" + i;

			//ここを設定
			historyTF.Find(newHistoryBase.name + "/ChapterNumber").GetComponent<TextMeshPro>().text = "第"  + i +  "章";
			// Each clone is named after its stage number, which is how the historyTF.Find(i +
			// "/...") paths reach its children. A row needs both a stage within nowStage and the
			// story flag; otherwise the else branch greys it out.
			if(i <= nowStage && SaveData.GetOpenStoryFlag (talkingGuy.id)) {
				//ゲージ首まってたら男性スプライトの表示時間にして
				var enjoyMent = (int)(100 * TalkManager.FinalHeartRatioTotal(talkingGuy.id, i));
				// The ratio is turned into a whole percentage by truncation, so 0.456 becomes 45.
				historyTF.Find(newHistoryBase.name + "/EnjoyMent/HeartNumber").GetComponent<TextMeshPro>().text = enjoyMent + "<size=200>%";
				//ゲージ。黒部分
				Transform heartBarBlack = historyTF.Find(newHistoryBase.name + "/EnjoyMent/HeartBaseBlack");
				// The black overlay covers the unfilled part: at 40% SetGuageValue returns 68,
				// giving a y scale of 170 - 68 = 102. At 100% or above the scale is 0.
				heartBarBlack.localScale = new Vector3(heartBarBlack.localScale.x, 170f - SetGuageValue(0f, 170f, enjoyMent, 100), heartBarBlack.localScale.z);
				L4_ClickEvent.SetOnClickEvent(historyTF.Find(newHistoryBase.name + "/See"), () => {
					Layout_Story.talkingGuy = talkingGuy;
					// Story ids take the form "Stage" plus the number, alongside "OP" for the
					// opening.
					Layout_Story.storyID = "Stage" + i_copy;
					Layout_Story.beforeLayout = "Layout_TalkHistory";
					Layout_Story.mikaeshiFlag = true;

					L4_LayoutController.ChangeLayout("Layout_Story");
					
					L4_Sound.PlaySE("se_tap");	
				}, false);

				L4_ClickEvent.SetOnClickEvent(historyTF.Find(newHistoryBase.name + "/Retry"), () => {

					Debug.Log(talkingGuy.id + "talkingGuy.id");

					//やり直すポップアップに移動
					Popup_ConfirmDeleteTalk2.restartTargetStage = i_copy;
					Popup_ConfirmDeleteTalk2.niceGuyId = talkingGuy.id;
					Popup_ConfirmDeleteTalk2.View();
					L4_Sound.PlaySE("se_tap");	
				}, false);

				L4_ClickEvent.SetOnClickEvent(historyTF.Find(newHistoryBase.name + "/SeeTalk"), () => {
					Layout_PastTalk.talkingGuy = talkingGuy;
					Layout_PastTalk.pastStage = i_copy;

					L4_LayoutController.ChangeLayout("Layout_PastTalk");
					
					L4_Sound.PlaySE("se_tap");	
				}, false);

			} else {
				
				// Unreached stages keep no click handlers, only the placeholder sprites.
				historyTF.Find(newHistoryBase.name + "/EnjoyMent").gameObject.SetActive(false);
				historyTF.Find(newHistoryBase.name + "/See").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/TalkHistory/Image/noStory");
				historyTF.Find(newHistoryBase.name + "/Retry").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/TalkHistory/Image/noRetry");
				historyTF.Find(newHistoryBase.name + "/SeeTalk").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/TalkHistory/Image/noTalk");
			}

			// This block sits inside the loop, so it runs once per stage and sets the same handler
			// or sprite each time. With zero stages it never runs, and the OP row keeps its scene
			// state.
			if (SaveData.GetOpenStoryFlag (talkingGuy.id)) {
				L4_ClickEvent.SetOnClickEvent (Find ("TalkHistoryList/TalkHistoryOPBase/See"), () => {
					Layout_Story.talkingGuy = talkingGuy;
					Layout_Story.storyID = "OP";
					Layout_Story.beforeLayout = "Layout_TalkHistory";
					Layout_Story.mikaeshiFlag = true;
					L4_LayoutController.ChangeLayout ("Layout_Story");
					L4_Sound.PlaySE ("se_tap");
				}, false);
			} else {
				transform.Find("TalkHistoryList/TalkHistoryOPBase/See").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Scenes/MainScene/Layout/TalkHistory/Image/noStory");
			}

			// Rows step down 145 units from 293: stage 1 sits at 148, stage 2 at 3, stage 3 at
			// -142.
			maxYPosition = 293 - (i * 145);

			newHistoryBase.transform.localPosition = new Vector3(0,maxYPosition,0);

			// Overwritten on every pass, so the last row decides the limit: with five stages that
			// row is at -432 and maxY becomes 432 - 342 = 90.
			Find("TalkHistoryList").GetComponent<ScrollController>().maxY = -maxYPosition - 342f;

		}
		// The template stays active while cloning so the clones start active; only afterwards is
		// it hidden.
		historyBase.SetActive(false);

	}
	/// <summary>
	/// Maps nowValueNumber out of maxNumber linearly onto min..max and clamps only the upper end.
	/// (0, 170, 40, 100) gives 0 + 170 * 0.4 = 68, and 150 out of 100 gives 170.
	/// </summary>
	private float SetGuageValue(float min,float max,int nowValueNumber,int maxNumber){
		float width = max - min;
		float ratio = (float)nowValueNumber / maxNumber;
		float ajustRatio = width * ratio;
		return min + ajustRatio >= max ? max : min + ajustRatio;
	}

}
