/*
 * Keeps a stamina display in step with StaminaModel. Each time it is enabled, it waits until
 * UserData.IsLogin is true, then refreshes the gauge bar's x position, the current/max text and
 * the countdown text every 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class StaminaChecker : MonoBehaviour
{
    public void OnEnable()
    {
        StartCoroutine(StaminaGauage());
    }

    private IEnumerator StaminaGauage()
    {
        //ログインの受信が終わるまで空転
        while (!UserData.IsLogin) yield return null;

        WaitForSeconds wait = new WaitForSeconds(0.2f);
        Transform gaugeValueTF = transform.Find("GaugeValue");
        Transform TFtimeText = transform.Find("RepairTime");
        Transform TFstaminaText = transform.Find("NowStamina");
        while (true)
        {
            // The bar's x moves from -212 at zero to -0.4 at full and is clamped there; for
            // example, 25/50 gives -212 + 211.6 × 0.5 = -106.2.
            gaugeValueTF.localPosition = new Vector3(StaminaModel.SetGuageValue(-212f, -0.4f, StaminaModel.GetCurrentStamina(), StaminaModel.GetStaminaMax()),
                                                        gaugeValueTF.localPosition.y, gaugeValueTF.localPosition.z);
            TFstaminaText.GetComponent<TextMeshPro>().text = StaminaModel.GetStaminaString();
            TFtimeText.GetComponent<TextMeshPro>().text = StaminaModel.GetWaitTime();
            yield return wait;
        }
    }
}
