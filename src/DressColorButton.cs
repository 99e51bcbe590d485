/*
 * A colour swatch for one dress item. A click either shows the rewarded-video prompt, when a lock
 * control is present and locked, or notifies onColorClick. AddDress then dispatches the category
 * change and puts the item on the main character, unless CheckIsApron has already handled the
 * item. A static field tracks the selected swatch, so selecting one swatch unselects the previous
 * one. Init writes this button's colour index onto the item data and selects the button when the
 * indexes match.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;

public class DressColorButton : CCButton
{
    [SerializeField]private Image m_ImageColor;
    [SerializeField]private GameObject m_Selected;
    [SerializeField]private int colorIndex = 1;
    public Action<DressColorButton> onColorClick = delegate { };
    public CCDressItemData dressItemData;
    /// <summary>
    /// Shared by every instance; it holds the one swatch currently shown as selected.
    /// </summary>
    private static DressColorButton m_SelectedButton;
    private ButtonStateControl m_StateControl; 
    private bool InSelected = false;

    protected override void Start()
    {
        base.Start();
    }

	protected override void AddListeners()
	{
		base.AddListeners();
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
	}

    protected override void OnButtonClick()
    {   
        if(m_StateControl != null && m_StateControl.IsLocked)
        {
            m_StateControl.ShowRV();              
            return;
        }
        base.OnButtonClick();
        onColorClick(this);
    }

    /// <summary>
    /// Shows the selection marker. If another swatch was the selected one, that swatch is
    /// unselected and this one is recorded. Selecting the already selected swatch changes nothing
    /// else.
    /// </summary>
    public void SetSelected()
    {
        InSelected = true;
        m_Selected.SetActive(true);
        if (m_SelectedButton != this)
        {
            if (m_SelectedButton != null)
            {
                m_SelectedButton.SetUnSeclected();
            }
            m_SelectedButton = this;
        }
    }

    public void SetUnSeclected()
    {
        InSelected = false;
        m_Selected.SetActive(false);
    }

    public void SetSprite(CCColorType type)
    {
        string _SpritePath = string.Empty ;
        m_ImageColor.sprite = CCLoad.LoadSprite(_SpritePath);
        m_ImageColor.SetNativeSize();
    }

    [Inject] public CCCharacterManager m_MainDress { get; set; }
    [Inject] public GameMainController m_MainCtrl { get; set; }
    [Inject] public DressSceneChangeDress dressChange { get; set; }

    /// <summary>
    /// The category change is dispatched before anything is worn. The normal AddDress runs only
    /// when CheckIsApron returns false.
    /// </summary>
    public void AddDress()
    {
        dressChange.Dispatch(dressItemData.category);
        if(!CheckIsApron(dressItemData))
        {
            m_MainDress.MainCharacter.Dress.AddDress(dressItemData);
        }
    }

    public void Init(CCDressItemData data)
    {
        dressItemData = data;
        dressItemData.colorIndex = colorIndex;
        // The swatch sprite name is built from the item data and this button's colour index.
        string _Name = m_MainCtrl.gameData.ChangeColorBtnSpriteName(data, colorIndex);
        m_ImageColor.sprite = CCLoad.LoadSprite(_Name);
        m_ImageColor.SetNativeSize();
        if (colorIndex == data.colorIndex)
        {
            SetSelected();
        }
    }

    //if apron need remove head, stockings, shoes
    private bool CheckIsApron(CCDressItemData item)
    {
        if(item.category == DressCategory.Suit && item.itemIndex == 7)
        {
            if (!m_MainDress.MainCharacter.Dress.HadDressItem(DressCategory.Suit))
            {
                m_MainDress.MainCharacter.Dress.AddApron(item);
                m_MainDress.MainCharacter.Dress.AddDressEffect(DressCategory.Suit);
            }
            else if (m_MainDress.MainCharacter.Dress.GetDressItem(DressCategory.Suit).itemIndex == 7)
            {
                m_MainDress.MainCharacter.Dress.RemoveDress(DressCategory.Suit);
                m_MainDress.MainCharacter.Dress.AddApron(item);
                m_MainDress.MainCharacter.Dress.AddDressEffect(DressCategory.Suit);
            }
            return true;
        }
        //add apron could not add suit apron
        else if(item.category == DressCategory.Suit && item.itemIndex != 7 && m_MainDress.MainCharacter.Dress.HadDressItem(DressCategory.Suit))
        {
            if (m_MainDress.MainCharacter.Dress.GetDressItem(DressCategory.Suit).itemIndex == 7)                      //if equip apron
            {
                m_MainDress.MainCharacter.Dress.RemoveDress(DressCategory.Suit);
            }
            return false;
        }
        // While an index-7 suit is worn, Dress, Shoes, Stocking and Headwear items go through
        // AddApron. For example, picking shoes removes the worn shoes, adds the new pair with
        // AddApron and a Shoes effect, and returns true.
        if (m_MainDress.MainCharacter.Dress.GetDressItem(DressCategory.Suit).itemIndex == 7)                        //if already have apron
        {
            if (item.category == DressCategory.Dress || item.category == DressCategory.Shoes || item.category == DressCategory.Stocking || item.category == DressCategory.Headwear)
            {
                m_MainDress.MainCharacter.Dress.RemoveDress(item.category);
                m_MainDress.MainCharacter.Dress.AddApron(item);
                m_MainDress.MainCharacter.Dress.AddDressEffect(item.category);
                return true;
            }
        }
       return false;
    }
}
