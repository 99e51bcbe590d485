/*
 * Turns a UI object into a touch button driven by the event system. Pointer down scales it to 1.1
 * times the scale captured in Awake and raises onPress, and pointer up restores that scale. A
 * click plays the configured sound and raises onClick. m_Enable gates press scaling and click
 * handling, but not the press-down and press-up hooks.
 */
using System;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;

public class CCButton : GameView, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IPointerClickHandler
{
    public bool PressAnimation = true;

    [SerializeField]
    private GameButtonID m_ButtonID;

    [SerializeField]
    protected bool m_Enable = true;

    /// <summary>
    /// Scale captured in Awake. Press scaling always multiplies this stored value, so repeated
    /// presses never compound.
    /// </summary>
    private Vector3 _localScale;

    [SerializeField]
    protected GameAudioType m_SoundType = GameAudioType.Button_Normal;

    /// <summary>
    /// Starts as an empty delegate so Invoke never meets null; subscribers add handlers with +=.
    /// </summary>
    public Action<CCButton> onClick = (CCButton t) =>
    {
    };

    public Action<CCButton, bool> onPress = (CCButton button, bool press) =>
    {
    };

    public GameButtonID ButtonID
    {
        get
        {
            return this.m_ButtonID;
        }
        set
        {
            this.m_ButtonID = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this._localScale = base.transform.localScale;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!this.m_Enable)
        {
            return;
        }
        this.OnButtonClick();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The virtual hooks run after the scale change, and they run even when the button is
        // disabled.
        this.OnButtonPress(true);
        this.OnButtonPressDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.OnButtonPress(false);
        this.OnButtonPressUp(eventData);
    }

    protected virtual void OnButtonPress(bool press)
    {
        if (!this.m_Enable)
        {
            return;
        }
        if (!this.PressAnimation)
        {
            return;
        }
        // Example: a captured scale of (2,2,2) becomes (2.2,2.2,2.2) while pressed and returns to
        // (2,2,2) on release; onPress is raised only when both flags allow it.
        float scale = (!press) ? 1f : 1.1f;
        base.transform.localScale = this._localScale * scale;
        this.onPress.Invoke(this, press);
    }

    protected virtual void OnButtonClick()
    {
        CCSound.Play(this.m_SoundType);
        this.onClick.Invoke(this);
    }

    public void SetEnable(bool enable)
    {
        this.m_Enable = enable;
    }

    public virtual void OnButtonPressDown(PointerEventData eventData)
    {
    }

    public virtual void OnButtonPressUp(PointerEventData eventData)
    {
    }
}
