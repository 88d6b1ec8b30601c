/*
 * Shows a server-error popup with Retry and Exit buttons after closing any connecting popup. A
 * caller stores a retry callback in retryAction before calling View. View moves that callback into
 * the Retry handler and clears the static slot so a later error can register its own. Exit quits
 * the application, and Hide destroys the popup and resets GO.
 */
using System;
using UnityEngine;


public class Popup_ServerError : MonoBehaviour {

	public static bool isViewing;

	static private Action _retryAction = null;
	static public Action retryAction {
		get {
			return Popup_ServerError._retryAction;
		}
		set {
			// Setting a second non-null action while one is still pending throws, but assigning
			// null always succeeds, which is how View clears the slot.
			if(Popup_ServerError._retryAction != null && value != null) {
				throw new Exception("Popup_ServerError.retryAction is not null.");
			}
			Popup_ServerError._retryAction = value;
		}
	}

	private static GameObject GO;
	private static Action acs;

	public static void View(bool onlyExit=false)
	{
		Popup_Connecting.Hide();

		GO = L4_Asset.Instantiate("Popup_ServerError");
		GO.transform.parent = L4_LayoutRoot.TF;
		GO.transform.localScale = new Vector3(1f,1f,0.1f);
		
		if(onlyExit){
			GO.transform.Find ("Button_Retry").gameObject.SetActive(false);
			// With Retry hidden, Exit is moved to local x 0 and keeps its own y and z.
			GO.transform.Find ("Button_Exit").localPosition=new Vector3(0f,GO.transform.Find ("Button_Exit").localPosition.y,GO.transform.Find ("Button_Exit").localPosition.z);
		}
		
		Action retryAction_copy = Popup_ServerError.retryAction;
		Popup_ServerError.retryAction = null;
		
		L4_ClickEvent.SetOnClickEvent(GO.transform.Find("Button_Retry"),() => {
			Debug.Log("リトライボタン");
			retryAction_copy();
			L4_Sound.PlaySE("se_tap");
		});

		L4_ClickEvent.SetOnClickEvent(GO.transform.Find ("Button_Exit"),() => {
			Application.Quit();
			L4_Sound.PlaySE("se_tap");
		});
	}


	public static void Hide()
	{
		if(GO == null) {
			return;
		}
		
		Destroy(GO);

		GO = null;
	}

}
