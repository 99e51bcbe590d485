/*
 * Maps a CakeShapeType to resource path strings: pour prefabs, cupcake or drink models, and oven
 * prefabs numbered by layer. The six cupcake shapes share one pour prefab and one "cupcake" oven
 * name, while each cupcake and drink shape has its own model path. A shape missing from a switch
 * gives an empty string, or an empty name segment for the oven path.
 */
using UnityEngine;

public static class CakeShapeTypeExtensions {

    /// <summary>
    /// 根据自定义Shape类型查找Prefab名称。
    /// </summary>
    public static string GetPourPrefabsName(this CakeShapeType shape) {
        switch (shape) {
            case CakeShapeType.Round: return "pour/cake_pour_round";
            case CakeShapeType.Heart: return "pour/cake_pour_heart";
            case CakeShapeType.Ball: return "pour/cake_pour_ball";
            // All six cupcake variants share this pour prefab.
            case CakeShapeType.CupCake1: return "pour/cake_over_cupcake";
            case CakeShapeType.CupCake2: return "pour/cake_over_cupcake";
            case CakeShapeType.CupCake3: return "pour/cake_over_cupcake";
            case CakeShapeType.CupCake4: return "pour/cake_over_cupcake";
            case CakeShapeType.CupCake5: return "pour/cake_over_cupcake";
            case CakeShapeType.CupCake6: return "pour/cake_over_cupcake";
        }
        // Reached by any shape not listed above, including the drink shapes.
        return string.Empty;
    }

    /// <summary>
    /// 根据自定义Shape类型查找CupCake名称。
    /// </summary>
    public static string GetCupCakeName(this CakeShapeType shape) {
        switch (shape) {
            case CakeShapeType.CupCake1: return "CupCake/cake_cupcake01_01";
            case CakeShapeType.CupCake2: return "CupCake/cake_cupcake02_01";
            case CakeShapeType.CupCake3: return "CupCake/cake_cupcake03_01";
            case CakeShapeType.CupCake4: return "CupCake/cake_cupcake04_01";
            case CakeShapeType.CupCake5: return "CupCake/cake_cupcake05_01";
            case CakeShapeType.CupCake6: return "CupCake/cake_cupcake06_01";
            //饮料类型。
            case CakeShapeType.Drink1: return "juice/cake_drink01_01";
            case CakeShapeType.Drink2: return "juice/cake_drink02_01";
            case CakeShapeType.Drink3: return "juice/cake_drink03_01";
            case CakeShapeType.Drink4: return "juice/cake_drink04_01";
            case CakeShapeType.Drink5: return "juice/cake_drink05_01";
            case CakeShapeType.Drink6: return "juice/cake_drink06_01";
        }
        // Reached by Round, Heart, Ball and any other shape not listed.
        return string.Empty;
    }

    /// <summary>
    /// 根据自定义Shape类型查找Prefab名称。
    /// </summary>
    public static string GetBakingPrefabsName(this CakeShapeType shape, int layer) {
        // Stays empty for unmatched shapes, which yields a path such as "oven/cake_oven__03".
        string shapeName = string.Empty;
        switch (shape) {
            case CakeShapeType.Round: shapeName = "round"; break;
            case CakeShapeType.Heart: shapeName = "heart"; break;
            case CakeShapeType.Ball: shapeName = "ball"; break;
            case CakeShapeType.CupCake1: shapeName = "cupcake"; break;
            case CakeShapeType.CupCake2: shapeName = "cupcake"; break;
            case CakeShapeType.CupCake3: shapeName = "cupcake"; break;
            case CakeShapeType.CupCake4: shapeName = "cupcake"; break;
            case CakeShapeType.CupCake5: shapeName = "cupcake"; break;
            case CakeShapeType.CupCake6: shapeName = "cupcake"; break;
        }
        // D2 pads the layer to two digits: Round with layer 1 gives "oven/cake_oven_round_01",
        // layer 12 gives "_12", and -1 gives "_-01".
        return string.Format("oven/cake_oven_{0}_{1:D2}", shapeName, layer);
    }

}
