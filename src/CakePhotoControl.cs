/*
 * Puts a photo-frame or camera texture into the second material slot of m_PhotoObject's renderer,
 * destroying the texture that was there first, and shows or hides the object. Index 0 clears and
 * hides it; other indices load a frame image from Resources and copy it into a new RGB24 texture.
 */
using UnityEngine;
using TabTale;

public class CakePhotoControl : GameView
{
    [SerializeField]
    GameObject m_PhotoObject;
    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void changePhoto(int pIndex)
    {
        if (pIndex == 0)
        {
            MeshRenderer Ds = m_PhotoObject.GetComponent<MeshRenderer>();
            Texture tex = Ds.materials[1].mainTexture;
            if (tex != null)
            {
                GameObject.Destroy(tex);
                tex = null;
            }
            Ds.materials[1].mainTexture = null;
            m_PhotoObject.SetActive(false);
        }
        else
        {
            // For example, pIndex 3 loads photoframe_003, while pIndex 12 would load
            // photoframe_0012.
            Texture2D t = Resources.Load<Texture2D>("photoframe_00" + pIndex);
            Texture2D texture = new Texture2D(t.width, t.height, TextureFormat.RGB24, false);
            texture.SetPixels(t.GetPixels());
            texture.Apply();
            // The copy keeps the pixels, so the loaded asset can be unloaded right away.
            Resources.UnloadAsset(t);
            MeshRenderer Ds = m_PhotoObject.GetComponent<MeshRenderer>();
            Texture tex = Ds.materials[1].mainTexture;
            if (tex != null)
            {
                GameObject.Destroy(tex);
                tex = null;
            }
            Ds.materials[1].mainTexture = texture;
            m_PhotoObject.SetActive(true);
        }
    }

    /// <summary>
    /// pTexture becomes owned here: the next changePhoto or setCamerPhoto call destroys it.
    /// </summary>
    public void setCamerPhoto(Texture2D pTexture)
    {
        MeshRenderer Ds = m_PhotoObject.GetComponent<MeshRenderer>();
        Texture tex = Ds.materials[1].mainTexture;
        if (tex != null)
        {
            GameObject.Destroy(tex);
            tex = null;
        }
        Ds.materials[1].mainTexture = pTexture;
        m_PhotoObject.SetActive(true);
    }
}
