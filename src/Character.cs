/*
 * One picture of the painting scene. Awake gives the picture its own copy of its texture to paint
 * on, so the asset stays untouched; Paint colours the copy along a stroke with a round brush, and
 * Clean puts the copy back to the blank picture. The static currentCharacterIndex is the picture
 * being shown, kept across visits to the scene.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public static int currentCharacterIndex = 0;

    /// <summary>
    /// The brush's radius as a share of the page's width.
    /// </summary>
    private const float BRUSH_SIZE = 0.02f;

    private Texture2D m_Page;
    private Color32[] m_BlankPixels;

    private void Awake()
    {
        Renderer render = GetComponent<Renderer>();
        Texture2D source = render != null ? render.material.mainTexture as Texture2D : null;
        if (source == null)
        {
            return;
        }
        m_BlankPixels = source.GetPixels32();
        m_Page = new Texture2D(source.width, source.height, TextureFormat.ARGB32, false);
        m_Page.SetPixels32(m_BlankPixels);
        m_Page.Apply();
        render.material.mainTexture = m_Page;
    }

    private void OnDestroy()
    {
        Destroy(m_Page);
    }

    public void Clean()
    {
        if (m_Page == null)
        {
            return;
        }
        m_Page.SetPixels32(m_BlankPixels);
        m_Page.Apply();
    }

    /// <summary>
    /// Colours the page from pFrom to pTo, both texture coordinates (0 to 1), one brush tap a
    /// pixel apart.
    /// </summary>
    public void Paint(Vector2 pFrom, Vector2 pTo, Color32 pColor)
    {
        if (m_Page == null)
        {
            return;
        }
        int width = m_Page.width;
        int height = m_Page.height;
        int radius = Mathf.Max(1, (int)(width * BRUSH_SIZE));
        Vector2 from = new Vector2(pFrom.x * width, pFrom.y * height);
        Vector2 to = new Vector2(pTo.x * width, pTo.y * height);
        int steps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(from, to)));
        Color32[] pixels = m_Page.GetPixels32();
        for (int i = 0; i <= steps; i++)
        {
            Vector2 center = Vector2.Lerp(from, to, (float)i / steps);
            int cx = (int)center.x;
            int cy = (int)center.y;
            for (int y = Mathf.Max(0, cy - radius); y <= Mathf.Min(height - 1, cy + radius); y++)
            {
                for (int x = Mathf.Max(0, cx - radius); x <= Mathf.Min(width - 1, cx + radius); x++)
                {
                    if ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= radius * radius)
                    {
                        pixels[y * width + x] = pColor;
                    }
                }
            }
        }
        m_Page.SetPixels32(pixels);
        m_Page.Apply();
    }
}
