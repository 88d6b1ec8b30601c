/*
 * Plain data holder pairing a text body with one integer value.
 */
using UnityEngine;

public class ChoiceSettingBase {
	public string body;
	public int sensitivity;
}
