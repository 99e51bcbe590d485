/*
 * Shows one of two tip objects and makes it blink until hidden. It toggles the current tip every
 * 0.2 seconds while tipActive stays true.
 */
using System.Collections;
using UnityEngine;

public class PartyTipsControl : TabTale.GameView
{
    [SerializeField]
    GameObject oneTip;
    [SerializeField]
    GameObject FourTips;

    bool tipActive;

    GameObject curTip;
    public void ShowOneTip() {
        oneTip.SetActive(true);
        tipActive = true;
		curTip = oneTip;
        // Started by name so HideTips can stop it by the same name.
        StartCoroutine("FlashEffect");
    }
    public void ShowFourTips(Vector3 pos) {
        FourTips.SetActive(true);
		FourTips.transform.localPosition = pos;
		curTip = FourTips;
		tipActive = true;
        StartCoroutine("FlashEffect");
    }
    public void HideTips() {
		// Stops the blink loop first so it can't reactivate a tip after both are hidden.
		StopCoroutine("FlashEffect");
        oneTip.SetActive(false);
        FourTips.SetActive(false);
        tipActive = false;
    }

    IEnumerator FlashEffect() {
        while (tipActive) {
            yield return new WaitForSeconds(0.2f);
            curTip.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            curTip.SetActive(true);
        }
		yield break;
    }
}
