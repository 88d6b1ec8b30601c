/*
 * Plain data record holding an id, stage and step numbers, text, choices and timing counts.
 */
using UnityEngine;

public class RealTalkData {
	public string niceGuyId;

	public int stage;
	public int step;

	public string body;
	public ChoiceSettingBase[] choiceSettingBase;
	
	public int waitTimeSecond;
	public int readTimeSecond;
	public int maxStepCount;
}
