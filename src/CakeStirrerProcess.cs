/*
 * Shows a progress bar on the UI canvas that slides in from above and fills by added or set
 * fractions. It reports each change and completion through its two callbacks, and Hide slides it
 * back up and destroys it.
 */
using UnityEngine;
using System;

public class CakeStirrerProcess : MonoBehaviour
{
    [SerializeField]
    RectTransform m_ProcessMask;

    public Action onFinished = () => { };

    public Action<float> onScoreChanged = (t) => { };

    float m_Persent;

    public static CakeStirrerProcess Create()
    {
        return CCLoad.Load<CakeStirrerProcess>("stirrer/cake_stirrer_bar", GameMainController.Canvas_UI.transform);
    }

    void Awake()
    {
        this.transform.SetLocal_Y(450f);
        m_ProcessMask.SetWidth(0);
    }

    void Start()
    {
        CCAction.MoveLocalY(gameObject, 320, 0.5f);
    }

    public void AddPersent(float persent)
    {
        // Once the bar is full, further adds are ignored, so repeated adds do not fire onFinished
        // again.
        if (m_Persent >= 1f)
        {
            return;
        }
        m_Persent += persent;
        m_Persent = Mathf.Clamp(m_Persent, 0f, 1f);
        // The width runs from 12 when empty to 488 when full; a value of 0.5 gives 250.
        float width = 12 + 476 * m_Persent;
        if (m_ProcessMask != null) m_ProcessMask.SetWidth(width);
        onScoreChanged(m_Persent);
        if (m_Persent == 1f)
        {
            onFinished();
        }
    }

    public void SetPercent(float persent)
    {
        m_Persent = persent;
        m_Persent = Mathf.Clamp(m_Persent, 0f, 1f);
        float width = 12 + 476 * m_Persent;
        m_ProcessMask.SetWidth(width);
        onScoreChanged(m_Persent);
        // SetPercent has no such guard, so every call that lands on 1 fires onFinished.
        if (m_Persent == 1f)
        {
            onFinished();
        }
    }

    public void Hide()
    {
        LeanTween.moveLocalY(gameObject, 450f, 0.5f).setOnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
