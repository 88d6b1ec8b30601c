/*
 * Shows the timeline screen: fixes its scroll range to 0 through 460 and shows the footer.
 */
using UnityEngine;
using System.Collections;

public class Layout_TimeLine : L4_LayoutController {
	// Use this for initialization
	//レイアウトが表示された時に、一度だけ呼ばれます
	public override IEnumerator OnActiveLayout () {
		Find("TimeLine").GetComponent<ScrollController>().minY = 0;
		Find("TimeLine").GetComponent<ScrollController>().maxY = 460;

		//フッターを表示。最後でも問題なし
		SubLayout_Footer.View();

		yield return null;
	}
}
