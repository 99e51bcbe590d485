/*
 * Identifies one design item by category and index, and derives its object name, sprite name and
 * button from them. CreateButton picks the button factory for the category and falls back to the
 * generic CakeItemButton.
 */
using UnityEngine;
using TabTale.Zenmenia;

public class CakeItemInfo
{
    public CakeCategory category;
    public int index;

    public CakeItemInfo(CakeCategory _category, int _index)
    {
        category = _category;
        index = _index;
    }

    public string GetUIName()
    {
        // The enum is formatted by its name and the index is padded to three digits. For example,
        // Topper and 5 give "Topper_005", while 1234 stays "Topper_1234".
        return string.Format("{0}_{1:D3}", category, index);
    }

    public string GetSpriteName()
    {
        // GameData decides the sprite name from the category and index.
        return GameData.Instance.GetSpriteName(category, index);
    }

    public CakeItemButton CreateButton(Transform parent)
    {
        switch (category)
        {
            case CakeCategory.Frosting:
                return CakeFrostingButton.CreateButton(parent, this);
            case CakeCategory.Patten:
                return CakePattenButtom.CreateButton(parent, this);
            case CakeCategory.Topper:
                return CakeTopperButton.CreateButton(parent, this);
            case CakeCategory.Decoration3d:
                return CakeDecorationButton.CreateButton(parent, this);
            case CakeCategory.Cream:
                return CakeCreamButton.CreateButton(parent, this);
            case CakeCategory.Ribbon:
                return CakeRibbonButton.CreateButton(parent, this);
            case CakeCategory.CupCakeFrosting:
                return CupCakeFrostingButton.CreateButton(parent, this);
            case CakeCategory.CupCakeDecoration3d:
                return CupCakeDecoration3dButton.CreateButton(parent, this);
            case CakeCategory.CupCakeTopper:
                return CupCakeTopperButton.CreateButton(parent, this);
            case CakeCategory.DrinkStraw:
                return DrinkStrawButton.CreateButton(parent, this);
            // Cream, Ribbon and the other cake categories have their own buttons above. Any other
            // value gets the plain button.
            default:
                return CakeItemButton.Create(parent, this);
        }
    }
}
