/*
 * A side vote button that slides between a hidden and a shown local x, shows a percentage after a
 * vote and passes clicks to onVote. Init must run before ShowScore, because Init records the
 * percent badge's scale that ShowScore restores.
 */
using UnityEngine.UI;
using System.Collections;
using TabTale;
using UnityEngine;
using System;
using System.Collections.Generic;

public class VoteButton : CCButton
{
    [SerializeField] GameObject m_PercentObj;
    [SerializeField] Text m_TextScore;

    [SerializeField] float m_ShowPos_x;
    [SerializeField] float m_HidePos_x;

    /// <summary>
    /// Starts as an empty delegate, so a click before a handler is set does nothing.
    /// </summary>
    public Action<VoteButton> onVote = delegate { };

    Vector3 m_DefaultScale;

    protected override void Start()
    {
        base.Start();
    }

    public void Init()
    {
        m_DefaultScale = m_PercentObj.transform.localScale;
        m_PercentObj.transform.localScale = Vector3.zero;

        this.transform.SetLocal_X(m_HidePos_x);

        SetEnable(false);
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        onVote(this);
    }

    /// <summary>
    /// Kept so Hide can stop a pending show, which would otherwise slide the button back in and
    /// re-enable it after hiding.
    /// </summary>
    Coroutine showCoro;
    public void Show()
    {
        showCoro = StartCoroutine(CoroutineShow());
    }

    public void Hide()
    {
        if (showCoro != null)
            StopCoroutine(showCoro);
        StartCoroutine(CoroutineHide());
    }
    IEnumerator CoroutineShow()
    {
        // The button stays disabled until the 0.5 s slide ends.
        SetEnable(false);
        yield return new WaitForSeconds(0.3f);

        CCAction.Stop(gameObject);
        CCAction.MoveLocalX(gameObject, m_ShowPos_x, 0.5f, LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.5f);

        SetEnable(true);
    }
    IEnumerator CoroutineHide()
    {
        // Shrinks the badge first, then slides the button out 0.3 s later.
        yield return new WaitForEndOfFrame();
        SetEnable(false);


        CCAction.ScaleTo(m_PercentObj, Vector3.zero, 0.2f, LeanTweenType.linear);

        yield return new WaitForSeconds(0.3f);

        CCAction.Stop(gameObject);
        CCAction.MoveLocalX(gameObject, m_HidePos_x, 0.5f, LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.5f);

    }

    public void ShowScore(int score)
    {
        m_TextScore.text = string.Format("{0}%", score);

        CCAction.ScaleTo(m_PercentObj, m_DefaultScale, 0.2f, LeanTweenType.linear);

        SetEnable(false);
    }

}
