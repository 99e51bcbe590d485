/*
 * Short tween calls over LeanTween: move (world or local, whole vector or one axis, or along a
 * bezier path), rotate to local angles, scale, fade a UI image, and stop every tween of an object.
 * Each returns the tween so callers can chain setOnComplete or setLoopPingPong; all are also
 * extensions (gameObject.Move(...)).
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class CCAction
{
    private const LeanTweenType DefaultType = LeanTweenType.easeInOutQuad;

    public static LTDescr Move(this GameObject pObj, Vector3 pTo, float pTime, LeanTweenType pType = DefaultType)
    {
        return LeanTween.move(pObj, pTo, pTime).setEase(pType);
    }

    /// <summary>
    /// The path is LeanTween's bezier form: start, control, control, end.
    /// </summary>
    public static LTDescr Move(this GameObject pObj, Vector3[] pPath, float pTime, LeanTweenType pType = DefaultType)
    {
        return LeanTween.move(pObj, pPath, pTime).setEase(pType);
    }

    public static LTDescr MoveLocal(this GameObject pObj, Vector3 pTo, float pTime, LeanTweenType pType = DefaultType)
    {
        return LeanTween.moveLocal(pObj, pTo, pTime).setEase(pType);
    }

    public static LTDescr MoveLocalX(this GameObject pObj, float pTo, float pTime, LeanTweenType pType = DefaultType)
    {
        return LeanTween.moveLocalX(pObj, pTo, pTime).setEase(pType);
    }

    public static LTDescr MoveLocalY(this GameObject pObj, float pTo, float pTime, LeanTweenType pType = DefaultType)
    {
        return LeanTween.moveLocalY(pObj, pTo, pTime).setEase(pType);
    }

    public static LTDescr MoveLocalZ(this GameObject pObj, float pTo, float pTime, LeanTweenType pType = DefaultType)
    {
        return LeanTween.moveLocalZ(pObj, pTo, pTime).setEase(pType);
    }

    /// <summary>
    /// Turns to the given local Euler angles.
    /// </summary>
    public static LTDescr RotateTo(this GameObject pObj, Vector3 pAngles, float pTime, LeanTweenType pType = DefaultType)
    {
        return LeanTween.rotateLocal(pObj, pAngles, pTime).setEase(pType);
    }

    /// <summary>
    /// Turns the local Y angle only, keeping X and Z.
    /// </summary>
    public static LTDescr RotateToY(this GameObject pObj, float pAngle, float pTime, LeanTweenType pType = DefaultType)
    {
        Vector3 angles = pObj.transform.localEulerAngles;
        angles.y = pAngle;
        return RotateTo(pObj, angles, pTime, pType);
    }

    public static LTDescr ScaleTo(this GameObject pObj, Vector3 pScale, float pTime, LeanTweenType pType = DefaultType)
    {
        return LeanTween.scale(pObj, pScale, pTime).setEase(pType);
    }

    /// <summary>
    /// Fades the image's alpha to pAlpha over pTime; yield it from a coroutine to wait for the end.
    /// </summary>
    public static IEnumerator MoveImageAlpha(this Image pImage, float pAlpha, float pTime)
    {
        float from = pImage.color.a;
        float elapsed = 0f;
        while (elapsed < pTime)
        {
            elapsed += Time.deltaTime;
            CCTool.SetImageAlpha(pImage, Mathf.Lerp(from, pAlpha, elapsed / pTime));
            yield return null;
        }
        CCTool.SetImageAlpha(pImage, pAlpha);
    }

    public static void Stop(this GameObject pObj)
    {
        LeanTween.cancel(pObj);
    }
}
