/*
 * A sliding colour bar that holds DressColorButton children. One signal initialises every button
 * with a dress item, and another shows or hides the bar. A swatch click is accepted only while the
 * bar is shown: it selects the swatch, applies the dress and saves the character's dress. Show and
 * Hide move the bar along local X between 0 and 120 through a single coroutine, stopping any move
 * already running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;

public class DressColorControl : GameView
{
    private const float ShowPos = 0;
    private const float HidePos = 120;

    private bool Inited = false;
    /// <summary>
    /// Starts true, so a show signal is ignored until a hide has happened.
    /// </summary>
    private bool InShow = true;

    private Coroutine m_MoveCoroutine;

    [SerializeField]private GameObject m_Collider;
    private DressColorButton[] m_buttons;

    #region Singal property
    [Inject] public DressColorInitSignal m_ColorInitSignal { get; set; }
    [Inject] public DressColorBarShowSignal m_ShowSingal { get; set; }
    [Inject] public CCCharacterManager m_CharacterManager { get; set; }
    #endregion

    protected override void AddListeners()
    {
        base.AddListeners();
        m_ColorInitSignal.AddListener(ColorButtonInit);
        m_ShowSingal.AddListener(SetEnable);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_ColorInitSignal.RemoveListener(ColorButtonInit);
        m_ShowSingal.RemoveListener(SetEnable);
    }

    protected override void Start()
    {
        base.Start();
        InitColor();
    }

    void InitColor()
    {
        // m_buttons is filled here, so ColorButtonInit reaches the buttons only after Start has
        // run.
        m_buttons = GetComponentsInChildren<DressColorButton>();
        foreach (var item in m_buttons)
        {
            item.onColorClick = OnColorClick;
        }
    }

    void OnColorClick(DressColorButton button)
    {
        if(!InShow)
        {
            return;
        }
        button.SetSelected();
        button.AddDress();
        // The dress is saved after every accepted click, not only when the bar closes.
        m_CharacterManager.SaveCharacterDress();
    }

    void SetEnable(bool enable)
    {
        if(enable)
        {
            Show();
        }
        else
        {
            Hide();
        }
     
    }

    void Show()
    {
        if(InShow)
        {
            return;
        }
        InShow = true;
        if(m_MoveCoroutine != null)
        {
            StopCoroutine(m_MoveCoroutine);
        }
        m_MoveCoroutine = StartCoroutine(Move(ShowPos , false));
    }

    void Hide()
    {
        if (!InShow)
        {
            return;
        }
        InShow = false;
        if (m_MoveCoroutine != null)
        {
            StopCoroutine(m_MoveCoroutine);
        }
        m_MoveCoroutine = StartCoroutine(Move(HidePos, true));
    }

    /// <summary>
    /// The first call only snaps the bar to end, with no animation, and leaves the collider as it
    /// is. Later calls keep the collider active while moving at 380 units per second, then set it
    /// to colliderEnable. For example, 0 to 120 takes 120 / 380 ≈ 0.32 s, and after a hide the
    /// collider stays active.
    /// </summary>
    IEnumerator Move(float end , bool colliderEnable)
    {
        if(!Inited)
        {
            Inited = true;
            transform.SetLocal_X(end);
            yield break;
        }
        m_Collider.SetActive(true);
        float time = Mathf.Abs(transform.localPosition.x - end) / 380;
        CCAction.MoveLocalX(gameObject, end, time);
        yield return new WaitForSeconds(time);
        m_Collider.SetActive(colliderEnable);
    }

    void ColorButtonInit(CCDressItemData itemdata)
    {
        foreach (var item in m_buttons)
        {
            item.Init(itemdata);
        }
    }


}
