/*
 * A tip panel that Awake hides by zeroing the dialog parent's scale. Play runs a timed sequence:
 * slide in to x = 390, pop the dialog open, hold for m_ShowTime, shrink it, slide back to 0, then
 * destroy the whole object, so each instance plays once.
 */
using UnityEngine;
using System.Collections;

public class ContestPlayTip : MonoBehaviour {

    [SerializeField]
    private GameObject m_dialogParent;
    [SerializeField]
    private GameObject m_Dialog;
    [SerializeField]
    private float m_ShowTime = 1.5f;

    void Awake()
    {
        m_dialogParent.transform.localScale = Vector3.zero;
        transform.SetLocal_X(0);
    }

    public void Play()
    {
        StartCoroutine(ShowDialog());
    }

    public IEnumerator ShowDialog()
    {
        m_dialogParent.transform.localScale = Vector3.one;
        transform.SetLocal_X(0);
		gameObject.MoveLocalX(390, 0.5f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.5f);
        CCSound.Play(GameAudioType.Contest_Tip_Appear);
        m_Dialog.ScaleTo(Vector3.one, 0.5f, LeanTweenType.linear).setEase(LeanTweenType.easeOutBack);
        CCSound.Play(GameAudioType.Thinkpop);
        yield return new WaitForSeconds(0.5f);
        // The dialog stays fully visible for m_ShowTime after its 0.5-second open tween, which is
        // 2 seconds of visible time with the default.
        yield return new WaitForSeconds(m_ShowTime);
        m_Dialog.ScaleTo(Vector3.zero, 0.5f, LeanTweenType.linear).setEase(LeanTweenType.easeInBack);
        CCSound.Play(GameAudioType.Thinkpop);
        yield return new WaitForSeconds(0.5f);
		gameObject.MoveLocalX(0, 0.5f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
