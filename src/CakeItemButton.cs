/*
 * Draggable scroll-list button for one cake design item. Create loads the generic prefab, and
 * InitInfo names the object, loads its icon at native size and reads whether the category's guide
 * is still active. Selection toggles the optional highlight object and InSelected. Starting a drag
 * hides the guide finger and marks the category's guide finished. Subclasses can call AddLockInfo
 * to add a lock state overlay chosen by the item's index.
 */
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;

public class CakeItemButton : CCScrollDragButton
{
    protected static CakeItemButton Selected_Button;

	public bool InSelected;
    protected CakeItemInfo m_ItemInfo;
    protected bool m_GuideEnable;
    protected bool m_ResultChanged;


    [SerializeField]
    public Image m_Icon;
    [SerializeField]
    private GameObject m_Selected;
    protected ButtonStateControl m_StateControl;

    public Image Icon
    {
        get { return m_Icon; }
    }

    public GameObject selected
    {
        get { return m_Selected; }
    }


    public static CakeItemButton Create(Transform parent, CakeItemInfo _data)
    {
        var button = CCLoad.Load<CakeItemButton>("cakeCategory/cakedesign_button_item", parent);
        button.InitInfo(_data);
        return button;
    }

    public virtual void InitInfo(CakeItemInfo _data)
    {
        m_ItemInfo = _data;
        // The object name comes from CakeItemInfo.GetUIName, for example "Topper_005".
        gameObject.name = m_ItemInfo.GetUIName();
        string spriteName = m_ItemInfo.GetSpriteName();
        m_Icon.sprite = CCLoad.LoadSprite(spriteName);
        m_Icon.SetNativeSize();
        m_GuideEnable = GameData.CakeUI.GetGuideEnable(_data.category);
    }

    private void OnReleased(ButtonStateControl state)
    {
    }

    public void SetSelected()
    {
        if (m_Selected != null)
        {
            m_Selected.SetActive(true);
        }
        InSelected = true;
    }

    public void SetUnSelected()
    {
        if (m_Selected != null)
        {
            m_Selected.SetActive(false);
        }
        InSelected = false;
    }

    public void Switch()
    {
        if (InSelected)
        {
            SetUnSelected();
        }
        else
        {
            SetSelected();
        }
    }

    protected override void OnStartDarg()
    {
        base.OnStartDarg();
        HideGuide();
    }

    /// <summary>
    /// Shows the highlight and enables its Image, so m_Selected is expected to carry an Image.
    /// </summary>
    private void OnDressSelected(bool pSelected)
    {
        if (pSelected)
        {
            SetSelected();
            selected.GetComponent<Image>().enabled = true;
        }
    }

    public void SetSelectedButton()
    {
    }

    protected virtual void AddLockInfo()
    {
        // Indexes are treated as 1-based, and index minus one modulo 3 picks the state. Index 1
        // gets no overlay, index 2 gets an overlay, index 3 gets one with foreverLock, and index 4
        // starts the pattern again. Indexes of 0 or less get nothing.
        int index = m_ItemInfo.index - 1;
        if (index < 0) return;

        int catIndex = index % 3;
        if (catIndex == 0) return;

        m_StateControl = CCLoad.Load<ButtonStateControl>("cake_button_state", transform);

        if (catIndex == 2)
        {
            m_StateControl.foreverLock = true;
        }

        // The name passed is the scene's name from CCFlurry, an underscore and the item's UI name.
        m_StateControl.InitRVInfo(GameProductID.AllItems, CCFlurry.getFlurrySceneName(GameData.Instance.CurSceneID) + "_" + m_ItemInfo.GetUIName());

        if (m_ItemInfo.category == CakeCategory.Topper)
        {
            // Topper buttons move their overlay down 15 units.
            m_StateControl.transform.SetLocal_Y(-15f);
        }
    }

    protected void HideGuide()
    {
        GameMainController.Guide.HideFinger();
        // Marks the guide finished for the whole category, not just this button.
        GameData.CakeUI.AddGuideFinished(m_ItemInfo.category);
        m_GuideEnable = false;
    }
}
