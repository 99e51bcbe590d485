/*
 * A scroll-drag button for one dress item in a list. Create only loads the "dress_item" prefab.
 * The item data is attached later, either by LoadIconPrefabs (which spawns an icon prefab) or by
 * SetIconImage (which uses a sprite). The Index, Category and ItemData properties depend on that
 * data. SetLockState adds a DressButtonState child, and while that child is locked a click shows
 * the rewarded video instead of notifying onDressItemClick.
 */
using strange.extensions.signal.impl;
using System;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;

public class DressItemButton : CCScrollDragButton
{
    [SerializeField]
    private GameObject m_Selected;
    [SerializeField]
    private Image m_icon;

    public bool m_MoveSelectSprite;

    public Action<DressItemButton> onDressItemClick = delegate { };

    public bool InSelected = false;

    private DressButtonState m_StateControl;
    private CCDressItemData m_ItemData;

    [Inject] public CCCharacterManager m_CharacterMgr { get; set; }

    #region Properties

    public GameObject selected { get { return m_Selected; } }
    public int Index { get { return m_ItemData.itemIndex; } }
    public DressCategory Category { get { return m_ItemData.category; } }
    public CCDressItemData ItemData { get { return m_ItemData; } }

    #endregion

    /// <summary>
    /// Returns the bare prefab instance; item data must still be set with LoadIconPrefabs or
    /// SetIconImage.
    /// </summary>
    public static DressItemButton Create(Transform parent, CCDressItemData _data)
    {
        DressItemButton _DressItemButton = CCLoad.Load<DressItemButton>("dress_item", parent);
        return _DressItemButton;
    }

    public void LoadIconPrefabs(CCDressItemData _data)
    {
        m_ItemData = _data;
        this.gameObject.name = _data.GetDressItemName();
        string _Path = _data.GetDressIconPath();
        GameObject m_Item = CCLoad.LoadGameObject(_Path, transform);
        RectTransform m_ItemRect = m_Item.GetComponent<RectTransform>();
        // Pushing the icon back in Z and making it the first sibling makes it draw behind the
        // button's other children.
        m_Item.transform.SetLocal_Z(-2);
        m_Item.transform.SetAsFirstSibling();
        // The spawned icon is forced to 138 × 138 whatever size the prefab has.
        m_ItemRect.SetSize(new Vector2(138, 138));
    }

    public void SetIconImage(CCDressItemData _data)
    {
        this.gameObject.name = _data.GetDressItemName();
        m_ItemData = _data;
        m_icon.gameObject.SetActive(true);
        m_icon.sprite = CCLoad.LoadSprite(_data.GetDressIconImage());
        m_icon.SetNativeSize();
    }

    /// <summary>
    /// Reads m_ItemData.category, so this must run after the item data is set. The lock overlay
    /// sits at Z -3 and is lowered by 10 on Hair buttons.
    /// </summary>
    public void SetLockState(bool foreverLock , string key)
    {
        m_StateControl = CCLoad.Load<DressButtonState>("DressButtonState", transform);
        m_StateControl.foreverLock = foreverLock;
        m_StateControl.transform.SetLocal_Z(-3);
        m_StateControl.InitRVInfo(GameProductID.AllItems, key);
        if(m_ItemData.category == DressCategory.Hair)
        {
            m_StateControl.transform.SetLocal_Y(-10);
        }
    }

    protected override void OnButtonClick()
    {
        if (m_StateControl != null && m_StateControl.IsLocked)
        {
            m_StateControl.ShowRV();            
            return;
        }
        base.OnButtonClick();
        onDressItemClick(this);
    }

    public void SetSelected()
    {
        m_Selected.SetActive(true);
        InSelected = true;
    }

    public void SetUnSelected()
    {
        m_Selected.SetActive(false);
        InSelected = false;
    }

    public void Switch()
    {
        if(InSelected)
        {
            SetUnSelected();
        }
        else
        {
            SetSelected();
        }
    }

    /// <summary>
    /// The item with index 0 cannot be selected; every other index can.
    /// </summary>
    public bool EnableSelcted()
    {
        if (Index == 0)
            return false;
        return true;
    }

    /// <summary>
    /// Only a true value has an effect: it selects the button and enables the Image on the selected
    /// marker. False leaves the button unchanged.
    /// </summary>
    void OnDressSelected(bool pSelected)
    {
        if (pSelected)
        {
            SetSelected();
            selected.GetComponent<Image>().enabled = true;
        }
    }
}
