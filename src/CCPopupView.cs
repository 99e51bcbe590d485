/*
 * Base of the game's popups, which the modality manager opens from a prefab. Start runs Init, then
 * Show, whose returned tween time passes before OnShow, after which the back button closes the
 * popup. ClosePopup runs Hide and, once its time has passed, OnDelayClose removes the popup and
 * sends OnPopupClosedSingnal with popupkey. When the scene ends, CCPopupViewCloseSignal reaches
 * PlayEnd, which removes a popup still open without that signal.
 */
using System;
using System.Collections;
using TabTale;
using UnityEngine;

public enum PopupStatus
{
    Open,
    Show,
    Close,
}

public class CCPopupView : GameView, IBackButtonListener
{
    [Inject]
    public GameMainController m_MainCtrl { get; set; }

    [Inject]
    public IBackButtonService backButtonService { get; set; }

    [Inject]
    public CCPopupViewCloseSignal m_PopupViewCloseSignal { get; set; }

    [Inject]
    public OnPopupClosedSingnal m_OnPopupClosedSignal { get; set; }

    protected AppModalView _view;

    /// <summary>
    /// Sent with the closed signal; defaults to the prefab name, e.g. "Cake_Shot".
    /// </summary>
    protected string popupkey;

    /// <summary>
    /// Open while showing, Show once shown, Close from the moment closing starts.
    /// </summary>
    protected PopupStatus m_status = PopupStatus.Open;

    private Action m_OnClosed;
    private bool m_BackSubscribed;

    protected override void Awake()
    {
        base.Awake();
        _view = GetComponent<AppModalView>();
        popupkey = name.Replace("(Clone)", string.Empty);
        // Subclasses that assign onClick afterwards replace this handler.
        foreach (CCButton btn in GetComponentsInChildren<CCButton>(true))
        {
            btn.onClick += OnButtonClick;
        }
    }

    protected override void Start()
    {
        base.Start();
        // The modality manager adds the modal view after Awake when the prefab has none.
        if (_view == null)
        {
            _view = GetComponent<AppModalView>();
        }
        Init();
        StartCoroutine(PlayShow());
    }

    protected override void OnDestroy()
    {
        UnSubscribeFromBackButtonEvent();
        base.OnDestroy();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_PopupViewCloseSignal.AddListener(PlayEnd);
    }

    protected override void RemoveListeners()
    {
        m_PopupViewCloseSignal.RemoveListener(PlayEnd);
        base.RemoveListeners();
    }

    protected virtual void Init()
    {
    }

    private IEnumerator PlayShow()
    {
        yield return new WaitForSeconds(Show());
        if (m_status != PopupStatus.Open)
        {
            yield break;
        }
        m_status = PopupStatus.Show;
        OnShow();
    }

    /// <summary>
    /// Returns the time the opening tween takes.
    /// </summary>
    protected virtual float Show()
    {
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
        LeanTween.scale(gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutSine);
        return 0.5f;
    }

    protected virtual float Hide()
    {
        LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutSine);
        return 0.5f;
    }

    protected virtual void OnShow()
    {
        SubscribeToBackButtonEvent();
    }

    protected virtual void OnButtonClick(CCButton button)
    {
        if (button.ButtonID == GameButtonID.Popup_Close)
        {
            ClosePopup();
        }
    }

    public virtual bool OnBackButtonPress()
    {
        ClosePopup();
        return true;
    }

    /// <summary>
    /// A second call while closing does nothing, so the callback runs once.
    /// </summary>
    protected void ClosePopup(Action pOnClosed = null)
    {
        if (m_status == PopupStatus.Close)
        {
            return;
        }
        m_status = PopupStatus.Close;
        m_OnClosed = pOnClosed;
        UnSubscribeFromBackButtonEvent();
        StartCoroutine(DelayClose(Hide()));
    }

    private IEnumerator DelayClose(float pTime)
    {
        yield return new WaitForSeconds(pTime);
        OnDelayClose();
    }

    public virtual void OnDelayClose()
    {
        RemovePopup();
        m_OnPopupClosedSignal.Dispatch(popupkey);
        if (m_OnClosed != null)
        {
            m_OnClosed();
        }
    }

    protected virtual void PlayEnd()
    {
        if (m_status == PopupStatus.Close)
        {
            return;
        }
        m_status = PopupStatus.Close;
        UnSubscribeFromBackButtonEvent();
        RemovePopup();
    }

    private void RemovePopup()
    {
        if (_view != null)
        {
            _view.Close();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
        m_BackSubscribed = true;
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        if (!m_BackSubscribed)
        {
            return;
        }
        m_BackSubscribed = false;
        backButtonService.RemoveListener(this);
    }

    public bool HandleBackButtonPress()
    {
        return OnBackButtonPress();
    }
}
