/*
 * Holds the batter textures of the cake step (prefab "CakeTextureControl"), one set per batter
 * colour, and hands out the ones for the current recipe's colour (RecipeItemIdExtensions.GetColor):
 * the flour stages while mixing, the liquid batter, the baked cake, and the cupcake batter raw and
 * baked. Each array is indexed by CakeColorType; a texture not set in the prefab reads as null.
 */
using TabTale.Zenmenia;
using UnityEngine;

public class CakeColorTextureControl : MonoBehaviour
{
    [SerializeField]
    private Texture[] m_WhiteFlourTextures;

    [SerializeField]
    private Texture[] m_BrownFlourTextures;

    [SerializeField]
    private Texture[] m_PinkFlourTextures;

    [SerializeField]
    private Texture[] m_LiquidTextures;

    [SerializeField]
    private Texture[] m_BakingTextures;

    [SerializeField]
    private Texture[] m_CupTextures;

    [SerializeField]
    private Texture[] m_CupBakingTextures;

    private CakeColorType CurColor
    {
        get { return GameData.Instance.CurRecipeItemId.GetColor(); }
    }

    private static Texture Get(Texture[] pTextures, int pIndex)
    {
        if (pTextures == null || pIndex < 0 || pIndex >= pTextures.Length)
        {
            return null;
        }
        return pTextures[pIndex];
    }

    /// <summary>
    /// The flour stage pIndex of the current colour; 5 is the fully mixed batter.
    /// </summary>
    public Texture GetFlourTexture(int pIndex)
    {
        switch (CurColor)
        {
            case CakeColorType.Brown:
                return Get(m_BrownFlourTextures, pIndex);
            case CakeColorType.Pink:
                return Get(m_PinkFlourTextures, pIndex);
            default:
                return Get(m_WhiteFlourTextures, pIndex);
        }
    }

    public Texture GetLiquidTexture()
    {
        return Get(m_LiquidTextures, (int)CurColor);
    }

    public Texture GetBakingTexture()
    {
        return Get(m_BakingTextures, (int)CurColor);
    }

    public Texture GetCupTexture()
    {
        return GetCupTexture(CurColor);
    }

    public Texture GetCupTexture(CakeColorType pColor)
    {
        return Get(m_CupTextures, (int)pColor);
    }

    public Texture GetCupBakingTexture()
    {
        return GetCupBakingTexture(CurColor);
    }

    public Texture GetCupBakingTexture(CakeColorType pColor)
    {
        return Get(m_CupBakingTextures, (int)pColor);
    }
}
