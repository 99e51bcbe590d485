/*
 * Paints one layer of a material: a texture of the given size, filled with a clear colour, is set
 * on the material property (e.g. "_MainTex") and painted in place. Paint lays brush taps from the
 * stroke's last point to the new texture coordinate, at most the brush's PointMaxSpacing apart;
 * every pixel under a tap becomes PaintPixelFunc(layer colour, mask alpha, brush alpha, brush mix
 * colour, pattern colour). Without a PaintPixelFunc the pattern covers the layer as far as brush
 * and mask alpha allow. PaintEnd ends the stroke, so the next Paint starts a new one.
 */
using System;
using UnityEngine;

public class CCPaintOneKit
{
    /// <summary>
    /// Mid grey, which an overlay blend leaves the pattern colour unchanged by.
    /// </summary>
    private static readonly Color32 BRUSH_MIX_COLOR = new Color32(128, 128, 128, 255);

    public Func<Color32, byte, byte, Color32, Color32, Color32> PaintPixelFunc = CoverPixel;

    public TallenorMakeupBrush CurrentBrush;

    /// <summary>
    /// Stretched over the whole canvas; null paints everywhere.
    /// </summary>
    public TallenorMakeupMask CurrentPaintMask;

    /// <summary>
    /// Null paints white.
    /// </summary>
    public TallenorMakeupPattern CurrentPattern;

    private Texture2D m_Texture;
    private Color32[] m_Pixels;
    private int m_Width;
    private int m_Height;
    private bool m_IsPainting;
    private Vector2 m_LastPos;

    public CCPaintOneKit(Material pMaterial, string pTextureName, int pWidth, int pHeight, Color32 pClearColor)
    {
        m_Width = pWidth;
        m_Height = pHeight;
        m_Pixels = new Color32[pWidth * pHeight];
        for (int i = 0; i < m_Pixels.Length; i++)
        {
            m_Pixels[i] = pClearColor;
        }
        m_Texture = new Texture2D(pWidth, pHeight, TextureFormat.ARGB32, false);
        m_Texture.SetPixels32(m_Pixels);
        m_Texture.Apply();
        pMaterial.SetTexture(pTextureName, m_Texture);
    }

    private static Color32 CoverPixel(Color32 pLayerColor, byte pMaskAlpha, byte pBrushAlpha, Color32 pBrushMixColor, Color32 pPatternColor)
    {
        return Color32.Lerp(pLayerColor, pPatternColor, pMaskAlpha * pBrushAlpha / 65025f);
    }

    /// <summary>
    /// pTextureCoord is a hit's texture coordinate, 0 to 1 on both axes.
    /// </summary>
    public void Paint(Vector2 pTextureCoord)
    {
        if (CurrentBrush == null || m_Texture == null)
        {
            return;
        }
        Vector2 pos = new Vector2(pTextureCoord.x * m_Width, pTextureCoord.y * m_Height);
        if (!m_IsPainting)
        {
            m_IsPainting = true;
            m_LastPos = pos;
        }
        // A jump over a quarter of the canvas, e.g. onto another part of the model, is not joined.
        float distance = Vector2.Distance(m_LastPos, pos);
        int steps = 1;
        if (distance < m_Width * 0.25f && distance < m_Height * 0.25f)
        {
            steps = Mathf.Max(1, Mathf.CeilToInt(distance / CurrentBrush.PointMaxSpacing.x));
        }
        for (int i = 1; i <= steps; i++)
        {
            PaintTap(Vector2.Lerp(m_LastPos, pos, (float)i / steps));
        }
        m_LastPos = pos;
        m_Texture.SetPixels32(m_Pixels);
        m_Texture.Apply();
    }

    private void PaintTap(Vector2 pCenter)
    {
        TallenorMakeupBrush brush = CurrentBrush;
        int width = (int)brush.Size.x;
        int height = (int)brush.Size.y;
        int left = Mathf.RoundToInt(pCenter.x - width * 0.5f);
        int bottom = Mathf.RoundToInt(pCenter.y - height * 0.5f);
        for (int y = 0; y < height; y++)
        {
            int ty = bottom + y;
            if (ty < 0 || ty >= m_Height)
            {
                continue;
            }
            int maskRow = (y * brush.MaskHeight / height) * brush.MaskWidth;
            for (int x = 0; x < width; x++)
            {
                int tx = left + x;
                if (tx < 0 || tx >= m_Width)
                {
                    continue;
                }
                byte brushAlpha = brush.MaskAlphas[maskRow + x * brush.MaskWidth / width];
                if (brushAlpha == 0)
                {
                    continue;
                }
                int index = ty * m_Width + tx;
                m_Pixels[index] = PaintPixelFunc(m_Pixels[index], MaskAlpha(tx, ty), brushAlpha, BRUSH_MIX_COLOR, PatternColor(tx, ty, x, y, width, height));
            }
        }
    }

    private byte MaskAlpha(int pX, int pY)
    {
        TallenorMakeupMask mask = CurrentPaintMask;
        if (mask == null)
        {
            return 255;
        }
        return mask.MaskAlphas[(pY * mask.MaskHeight / m_Height) * mask.MaskWidth + pX * mask.MaskWidth / m_Width];
    }

    /// <summary>
    /// CanvasArea reads the pattern at the canvas pixel, BrushArea at the pixel's place in the tap.
    /// </summary>
    private Color32 PatternColor(int pX, int pY, int pTapX, int pTapY, int pTapWidth, int pTapHeight)
    {
        TallenorMakeupPattern pattern = CurrentPattern;
        if (pattern == null)
        {
            return new Color32(255, 255, 255, 255);
        }
        int u, v;
        if (pattern.PatternFillMode == TallenorMakeupPattern.FillMode.CanvasArea)
        {
            u = pX * pattern.PatternWidth / m_Width;
            v = pY * pattern.PatternHeight / m_Height;
        }
        else
        {
            u = pTapX * pattern.PatternWidth / pTapWidth;
            v = pTapY * pattern.PatternHeight / pTapHeight;
        }
        return pattern.PatternPixels[v * pattern.PatternWidth + u];
    }

    public void PaintEnd()
    {
        m_IsPainting = false;
    }

    public void CleanTexture()
    {
        UnityEngine.Object.Destroy(m_Texture);
        m_Texture = null;
    }
}
