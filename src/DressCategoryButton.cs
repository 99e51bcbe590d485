/*
 * A scroll-drag button for one dress category. Create loads the prefab under a parent and sets the
 * icon from the category and scene type. Clicks reach onCategoryClick only while the button is not
 * selected. SetSelected and SetUnSeclected swap the background sprite and the InSelected flag
 * together, so the sprite and the flag stay in step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TabTale;
using System;
using TabTale.Zenmenia;

public class DressCategoryButton : CCScrollDragButton
{
    [SerializeField]
    private DressCategory m_Category;
    [SerializeField]
    private Sprite m_Selected;
    [SerializeField]
    private Sprite m_UnSelected;
    [SerializeField]
    private Image m_icon;

    private DressType m_SceneType;
    private Image m_Background;
    /// <summary>
    /// It starts as an empty delegate, so a click invokes it safely even when nothing has
    /// subscribed.
    /// </summary>
    public Action<DressCategoryButton> onCategoryClick = delegate { };
    public bool InSelected = false;
    /// <summary>
    /// Loads the "dress_category" prefab as a child of parent, then fills in its category and icon.
    /// </summary>
    public static DressCategoryButton Create(DressType _SceneType, DressCategory category, Transform parent)
    {
        DressCategoryButton _DressCategoryButton = CCLoad.Load<DressCategoryButton>("dress_category", parent);
        _DressCategoryButton.InitInfo(_SceneType, category);
        return _DressCategoryButton;
    }

    public DressCategory Category
    {
        get
        {
            return m_Category;
        }
    }

    /// <summary>
    /// Looks up the Image on this GameObject on first use and caches it for later sprite swaps.
    /// </summary>
    protected Image background
    {
        get
        {
            if (m_Background == null)
            {
                m_Background = GetComponent<Image>();
            }
            return m_Background;
        }
    }
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// A selected category ignores clicks, so tapping the current category neither runs the base
    /// click behaviour nor notifies listeners again.
    /// </summary>
    protected override void OnButtonClick()
    {
        if (!InSelected)
        {
            base.OnButtonClick();
            onCategoryClick(this);
        }
    }

    public void  SetBackground(Sprite bg)
    {
        background.sprite = bg;
    }

    public void SetSelected()
    {
        background.sprite = m_Selected;
        InSelected = true;
    }

    public void SetUnSeclected()
    {
        background.sprite = m_UnSelected;
        InSelected = false;
    }

    public void InitInfo(DressType _SceneType, DressCategory _category)
    {
        m_SceneType = _SceneType;
        m_Category = _category;
        string _IconPath = _category.GetSpriteName_Normal(_SceneType);
        CCLoad.SetSprite(m_icon, _IconPath);
        // Resizes the icon to the pixel size of the newly loaded sprite.
        m_icon.SetNativeSize();
    }
}
