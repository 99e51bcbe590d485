/// <summary>
/// Maps each CakeJuiceType to the resource path of its juice bowl prefab and its flour fruit
/// prefab. Both methods return an empty string for a value with no case.
/// </summary>
public static class CakeJuiceTypeExtensions
{
    /// <summary>
    /// Paths take the form "juice/juice_bow_" plus the fruit. For example, Mango gives
    /// "juice/juice_bow_mango".
    /// </summary>
    public static string GetJuicePrefabsName(this CakeJuiceType type)
    {
        switch (type)
        {
            case CakeJuiceType.Apple:
                return "juice/juice_bow_apple";
            case CakeJuiceType.Banana:
                return "juice/juice_bow_banana";
            case CakeJuiceType.Kiwi:
                return "juice/juice_bow_kiwi";
            // The enum member StawBerry maps to the lowercase "strawberry" in the path.
            case CakeJuiceType.StawBerry:
                return "juice/juice_bow_strawberry";
            case CakeJuiceType.Mango:
                return "juice/juice_bow_mango";
            case CakeJuiceType.Cherry:
                return "juice/juice_bow_cherry";
            case CakeJuiceType.Ice:
                return "juice/juice_bow_ice";
        }
        return string.Empty;
    }

    /// <summary>
    /// Same cases as above under "flour/flour_fruit_". For example, Kiwi gives
    /// "flour/flour_fruit_kiwi".
    /// </summary>
    public static string GetFlourPrefabsName(this CakeJuiceType type)
    {
        switch (type)
        {
            case CakeJuiceType.Apple:
                return "flour/flour_fruit_apple";
            case CakeJuiceType.Banana:
                return "flour/flour_fruit_banana";
            case CakeJuiceType.Kiwi:
                return "flour/flour_fruit_kiwi";
            case CakeJuiceType.StawBerry:
                return "flour/flour_fruit_strawberry";
            case CakeJuiceType.Mango:
                return "flour/flour_fruit_mango";
            case CakeJuiceType.Cherry:
                return "flour/flour_fruit_cherry";
            case CakeJuiceType.Ice:
                return "flour/flour_fruit_ice";
        }
        return string.Empty;
    }
}
