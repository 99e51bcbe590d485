/*
 * Tab button for one decoration category. A click passes the button itself to onCategoryClick, and
 * the two selection methods swap the background sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



public class DecCategoryButton : CCButton
{
    /// <summary>
    /// It starts as an empty handler, so a click works even before anyone subscribes.
    /// </summary>
    public Action<DecCategoryButton> onCategoryClick = (t) => { };

    public PartyDecorateCategory category;

    public bool isSelected;

    [SerializeField]
    private Sprite selectedSpr;

    [SerializeField]
    private Sprite disSelectedSpr;

    [SerializeField]
    private Image iconBg;

    protected override void OnButtonClick()
    {
        base.OnButtonClick();

        onCategoryClick(this);
    }

    public void OnSelected()
    {
        isSelected = true;

        iconBg.sprite = selectedSpr;
    }

    public void UnSelected()
    {
        isSelected = false;

        iconBg.sprite = disSelectedSpr;
    }
}
