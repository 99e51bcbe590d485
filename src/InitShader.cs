/*
 * Sends the bounds of this object's RectTransform to the assigned material as _MaskRect, or
 * removes itself if no material is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitShader : MonoBehaviour
{
    public Material material;
	// Use this for initialization
	void Start()
    {
        if (material == null)
        {
            Destroy(this);
            return;
        }
	    RectTransform rectTra = transform.GetComponent<RectTransform>();
        // Packs the rect as (xMin, xMax, yMin, yMax); a 200×100 rect centred on its pivot gives
        // (-100, 100, -50, 50).
        Vector4 rect = new Vector4(rectTra.rect.x, rectTra.rect.x + rectTra.rect.width, rectTra.rect.y, rectTra.rect.y + rectTra.rect.height);
	    // Scaled down by 100, so that example reaches the shader as (-1, 1, -0.5, 0.5).
	    rect = rect / 100;
        material.SetVector("_MaskRect", rect);
	}
}
