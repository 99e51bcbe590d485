/*
 * One picture of the painting scene. Awake gives the picture its own copy of its texture to paint
 * on, so the asset stays untouched, and Clean puts the copy back to the blank picture. The static
 * currentCharacterIndex is the picture being shown, kept across visits to the scene.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public static int currentCharacterIndex = 0;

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
}
