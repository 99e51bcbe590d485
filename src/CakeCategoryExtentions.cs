/// <summary>
/// Extension methods on CakeCategory that map each category to a step number, a grid layout for its
/// item list and a drag flag. GetFrurryStep numbers the six cake categories 1 to 6 and gives 1 to
/// every other value. GetGridInfo builds a new GridInfo on each call. All branches share the same
/// padding and spacing, and only the cell height changes. GetDragEnable returns true whatever the
/// category.
/// </summary>
public static class CakeCategoryExtentions
{
    /// <summary>
    /// The numbers follow the order of the cases: Frosting 1, Patten 2, Topper 3, Decoration3d 4,
    /// Cream 5, Ribbon 6.
    /// </summary>
    public static int GetFrurryStep(this CakeCategory category)
    {
        switch (category)
        {
            case CakeCategory.Frosting:
                return 1;
            case CakeCategory.Patten:
                return 2;
            case CakeCategory.Topper:
                return 3;
            case CakeCategory.Decoration3d:
                return 4;
            case CakeCategory.Cream:
                return 5;
            case CakeCategory.Ribbon:
                return 6;
        }

        // The cupcake categories, DrinkStraw and any other value end here, so they share
        // Frosting's step 1.
        return 1;
    }

    public static GridInfo GetGridInfo(this CakeCategory category)
    {
        GridInfo gridData;
        gridData = new GridInfo();

        // Every branch sets padding as RectOffset(left 0, right 0, top 20, bottom 40) and spacing
        // (0, 15), so only the cell width 146 and a height between 100 and 132 change per
        // category.
        switch (category)
        {
            case CakeCategory.Frosting:
                gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 128);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
            // Patten has the shortest cells: 146 x 100 instead of 146 x 128.
            case CakeCategory.Patten:
                gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 100);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
            case CakeCategory.Topper:
                gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 128);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
            case CakeCategory.Decoration3d:
                gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 128);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
            case CakeCategory.Cream:
				gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 128);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
            case CakeCategory.Ribbon:
                gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 128);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
            // Cupcake frosting and cupcake topper use a 130 height. Cupcake 3D decoration and
            // drink straw use 132.
            case CakeCategory.CupCakeFrosting:
                gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 130);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
            case CakeCategory.CupCakeTopper:
                gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 130);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
            case CakeCategory.CupCakeDecoration3d:
                gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 132);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
            case CakeCategory.DrinkStraw:
                gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
                gridData.cellSize = new UnityEngine.Vector2(146, 132);
                gridData.spacing = new UnityEngine.Vector2(0, 15);
                return gridData;
        }

        // Any category without a case gets the same 146 x 128 layout as Frosting.
        gridData.padding = new UnityEngine.RectOffset(0, 0, 20, 40);
        gridData.cellSize = new UnityEngine.Vector2(146, 128);
        gridData.spacing = new UnityEngine.Vector2(0, 15);
        return gridData;
    }

    /// <summary>
    /// The category is ignored, so every category can be dragged.
    /// </summary>
    public static bool GetDragEnable(this CakeCategory category)
    {
        return true;
    }
}
