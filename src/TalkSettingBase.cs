/// <summary>
/// One talk message's stage, step, text, choices and timing values.
/// </summary>
public class TalkSettingBase {
	public int stage;
	public int step;
	public string body;
	public ChoiceSettingBase[] choiceSettingBase;
	public int waitTimeSecond;
	public int readTimeSecond;
}
