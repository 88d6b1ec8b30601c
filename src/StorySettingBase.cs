/*
 * Plain holder for a single string field, with no behavior.
 */
using UnityEngine;

public class StorySettingBase {
	public string data;
}
