/*
 * Sets or shifts one axis of a transform's world or local position and keeps the other two,
 * as extensions (transform.SetLocal_Y(10)) or plain calls (CCPosition.SetLocal_Y(transform, 10)),
 * and reads or sets a RectTransform's size.
 */
using UnityEngine;

/// <summary>
/// Each setter copies the position vector, changes one component and writes the whole vector back,
/// because a Transform's position is a struct property that cannot be changed in place. The Add
/// methods pass the current local value plus the offset to the matching setter. The RectTransform
/// helpers change sizeDelta by the gap between the wanted size and the drawn size.
/// </summary>
public static class CCPosition
{
    public static void Set_X(this Transform pTrans, float pValue)
    {
        Vector3 pos = pTrans.position;
        pos.x = pValue;
        // Changing pos.x alone changes only the copy; this assignment is what moves the object.
        pTrans.position = pos;
    }

    public static void Set_Y(this Transform pTrans, float pValue)
    {
        Vector3 pos = pTrans.position;
        pos.y = pValue;
        pTrans.position = pos;
    }

    public static void Set_Z(this Transform pTrans, float pValue)
    {
        Vector3 pos = pTrans.position;
        pos.z = pValue;
        pTrans.position = pos;
    }

    public static void SetLocal_X(this Transform pTrans, float pValue)
    {
        Vector3 pos = pTrans.localPosition;
        pos.x = pValue;
        pTrans.localPosition = pos;
    }

    public static void SetLocal_Y(this Transform pTrans, float pValue)
    {
        Vector3 pos = pTrans.localPosition;
        pos.y = pValue;
        pTrans.localPosition = pos;
    }

    public static void SetLocal_Z(this Transform pTrans, float pValue)
    {
        Vector3 pos = pTrans.localPosition;
        pos.z = pValue;
        pTrans.localPosition = pos;
    }

    public static void AddLocal_X(this Transform pTrans, float pValue)
    {
        pTrans.SetLocal_X(pTrans.localPosition.x + pValue);
    }

    public static void AddLocal_Y(this Transform pTrans, float pValue)
    {
        pTrans.SetLocal_Y(pTrans.localPosition.y + pValue);
    }

    public static void AddLocal_Z(this Transform pTrans, float pValue)
    {
        pTrans.SetLocal_Z(pTrans.localPosition.z + pValue);
    }

    public static void AddLocal(this Transform pTrans, Vector3 pOffset)
    {
        pTrans.localPosition = pTrans.localPosition + pOffset;
    }

    /// <summary>
    /// Sets the drawn width whatever the anchors, as RectTransform.SetSizeWithCurrentAnchors does.
    /// </summary>
    public static void SetWidth(this RectTransform pRect, float pWidth)
    {
        Vector2 size = pRect.sizeDelta;
        // With stretched anchors, sizeDelta.x may be -20 while the drawn width is 300. Asking for
        // 400 adds 100 and gives 80, so the drawn width becomes 400.
        size.x += pWidth - pRect.rect.width;
        pRect.sizeDelta = size;
    }

    public static void SetSize(this RectTransform pRect, Vector2 pSize)
    {
        Vector2 size = pRect.sizeDelta;
        // Works on both axes at once. A wanted size equal to the drawn size leaves sizeDelta
        // unchanged.
        size += pSize - pRect.rect.size;
        pRect.sizeDelta = size;
    }

    public static float GetWidth(this RectTransform pRect)
    {
        // rect.width is the drawn width, which differs from sizeDelta.x whenever the anchors are
        // apart.
        return pRect.rect.width;
    }

    public static float GetHeight(this RectTransform pRect)
    {
        return pRect.rect.height;
    }
}
