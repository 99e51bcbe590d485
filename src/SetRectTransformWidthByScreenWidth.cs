/*
 * Sizes this RectTransform to a fixed height of 768 with a width that keeps the screen's aspect
 * ratio; for example, 1920×1080 gives about 1365×768.
 */
using UnityEngine;

public class SetRectTransformWidthByScreenWidth : MonoBehaviour
{
    private void Start()
    {
        float tWidth = (float)Screen.width;
        float tHeight = (float)Screen.height;

        if (tHeight == 0)
        {
            Debug.LogError("!!!!!!!!!!! tHeight = 0");
        }

        RectTransform tR = this.gameObject.GetComponent<RectTransform>();
        if (tR != null)
        {
            tR.sizeDelta = new Vector2(tWidth / tHeight * 768f, 768f);
        }
    }
}
