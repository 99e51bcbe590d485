/*
 * Runs a result countdown as a coroutine: it shows the tip dialog and waits for it to finish, then
 * plays three number sprites in turn and hides itself after a further half second. Each number
 * shrinks from triple size with a sound and stays for one second, so the countdown takes about 3.5
 * seconds after the tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContestResultCountdown : MonoBehaviour {
    [SerializeField]
    private Image m_ImageNum;
    [SerializeField]
    private ContestPlayTip m_tip;
    [SerializeField]
    private List<Sprite> m_Sprites;

    public IEnumerator Show() {
		m_ImageNum.gameObject.SetActive (false);
		gameObject.SetActive(true);
        yield return m_tip.ShowDialog();
        yield return ShowCountDown();
        yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
    }
    IEnumerator ShowCountDown() {
		m_ImageNum.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		m_ImageNum.gameObject.SetActive (true);
        // m_Sprites needs at least three entries, and they play in list order, so index 0 appears
        // first.
        yield return PlayNum(m_Sprites[0]);
        yield return PlayNum(m_Sprites[1]);
        yield return PlayNum(m_Sprites[2]);
        // Zero scale hides the last number without deactivating it, and Show then deactivates the
        // whole object.
        m_ImageNum.transform.localScale = Vector3.zero;
    }

    IEnumerator PlayNum(Sprite _sprite) {
        m_ImageNum.sprite = _sprite;
        m_ImageNum.SetNativeSize();
        m_ImageNum.transform.localScale = Vector3.one * 3f;
        CCAction.ScaleTo(m_ImageNum.gameObject, Vector3.one, 0.3f, LeanTweenType.easeInSine);
        CCSound.Play(GameAudioType.Contest_Result_CountDown);
        yield return new WaitForSeconds(1);
    }
}
