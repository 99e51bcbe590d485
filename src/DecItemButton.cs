/*
 * Scrollable, draggable button for one decoration item. Init loads its icon from the item's
 * category and index, and the selection methods show or hide a highlight. SetLockState attaches a
 * lock overlay that intercepts clicks while the item is locked.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DecItemButton : CCScrollDragButton
{
    public Action<DecItemButton> itemButtonClick = (t) => { };

    public DecItemData itemData;

    public bool isSelected;

    [SerializeField]
    public GameObject m_select;

    [SerializeField]
    public Image m_iconImage;

    public PartyButtonState m_StateControl;

    protected override void Start()
    {
        base.Start();
    }

    public void Init(DecItemData itemData)
    {
        this.itemData = itemData;
        
        // The index is padded to two digits, so index 3 gives a name ending in _03 after the text
        // CCEnum.Get returns for the category.
        string iconName = string.Format("party_icon_{0}_{1:D2}", CCEnum.Get(itemData.category), itemData.index);
        
        Sprite tIconSprite = CCLoad.LoadSprite(iconName);
        // If no sprite loads, the icon keeps whatever sprite it already had.
        if (tIconSprite == null)
        {
            return;
        }

        m_iconImage.sprite = tIconSprite;
        m_iconImage.SetNativeSize();
        tIconSprite = null;
    }

    public void OnSelected()
    {
        isSelected = true;

        m_select.SetActive(isSelected);
    }

    public void UnSelected()
    {
        isSelected = false;

        m_select.SetActive(isSelected);
    }
    
    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
    }

    public override void MoveBackFinish()
    {
        base.MoveBackFinish();
    }

    protected override void OnButtonClick()
    {
        // A locked item shows the reward-video offer and swallows the click. When no state control
        // is set, the button behaves as unlocked.
        if (m_StateControl != null && m_StateControl.IsLocked)
        {
            m_StateControl.ShowRV();
            return;
        }

        base.OnButtonClick();
    }

    public void SetLockState(bool foreverLock, string key)
    {
        // Each call loads a new overlay under this button and moves it to local z of -3.
        m_StateControl = CCLoad.Load<PartyButtonState>("PartyButtonState", this.transform);

        m_StateControl.foreverLock = foreverLock;
        CCPosition.SetLocal_Z(m_StateControl.transform, -3);
        m_StateControl.InitRVInfo(GameProductID.AllItems, key);
    }
}
