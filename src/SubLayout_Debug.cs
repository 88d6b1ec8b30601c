/*
 * Shows a debug panel whose one button cycles an API error mode. Each tap calls
 * API.ChangeErrorStatus and shows a label for the mode it returns. View destroys the panel right
 * after creating it when debug mode is forced off.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class SubLayout_Debug : L4_LayoutController {

	public static bool isViewing;

	static GameObject GO;

   	public static void View()
	{
		if(GO != null) {
			return;
		}

		GO = L4_Asset.Instantiate("SubLayout_Debug");
		GO.transform.parent = L4_LayoutRoot.TF;

		// The panel is destroyed right after it is created when L4.forceDisableDebugMode is true.
		if(L4.forceDisableDebugMode){
			Hide();
		}
	}

    public static void Hide()
    {
        if (GO == null)
        {
            return;
        }

        GameObject.Destroy(GO);
    }

    int statusNumber;

    public override IEnumerator OnActiveLayout()
    {
        // The label is looked up once on activation and captured by the tap handler.
        TextMeshPro textStatus = transform.Find("errorStatus/status").GetComponent<TextMeshPro>();
        L4_ClickEvent.SetOnClickEvent(Find("errorStatus"), () =>
        {   
            statusNumber = API.ChangeErrorStatus();

			// 0 shows the normal label and 1 shows the first failure label. Any other value,
			// negatives included, shows the second failure label.
			if(statusNumber == 0){
                textStatus.text = "正常";
            }
			else if(statusNumber == 1){
                textStatus.text = "のぼり\n失敗";
            }
            else{
                textStatus.text = "くだり\n失敗";
            }
        }, true);
        yield return null;
    }


}
