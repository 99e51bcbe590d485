/*
 * Touch tests against 3D colliders: a ray is cast from a screen point (the current touch, else the
 * mouse) through a camera (Camera.main unless one is given), either against one collider or
 * through the whole scene. A miss gives false, an empty RaycastHit (collider null) or an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CCCollider
{
    private static Vector3 TouchPosition
    {
        get
        {
            return Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
        }
    }

    public static bool IsTouchCollider(this Camera pCamera, Collider pCollider)
    {
        return IsTouchCollider(pCamera, pCollider, TouchPosition);
    }

    public static bool IsTouchCollider(this Camera pCamera, Collider pCollider, Vector3 pScreenPos)
    {
        return GetColliderHit(pCamera, pCollider, pScreenPos).collider != null;
    }

    public static bool GetHitEnable(this Collider pCollider, Vector3 pScreenPos)
    {
        return IsTouchCollider(Camera.main, pCollider, pScreenPos);
    }

    public static RaycastHit GetColliderHit(Camera pCamera, Collider pCollider, Vector3 pScreenPos)
    {
        RaycastHit hit = new RaycastHit();
        // A disabled or missing collider takes no touches.
        if (pCamera == null || pCollider == null || !pCollider.enabled)
        {
            return hit;
        }
        Ray ray = pCamera.ScreenPointToRay(pScreenPos);
        pCollider.Raycast(ray, out hit, float.MaxValue);
        return hit;
    }

    /// <summary>
    /// Every collider under the point, nearest first.
    /// </summary>
    public static List<RaycastHit> GetHitList(Vector3 pScreenPos)
    {
        List<RaycastHit> list = new List<RaycastHit>(Physics.RaycastAll(Camera.main.ScreenPointToRay(pScreenPos)));
        list.Sort((a, b) => a.distance.CompareTo(b.distance));
        return list;
    }

    /// <summary>
    /// Only the hits whose collider carries a T component, nearest first.
    /// </summary>
    public static List<RaycastHit> GetHitList<T>(Vector3 pScreenPos) where T : Component
    {
        List<RaycastHit> list = GetHitList(pScreenPos);
        list.RemoveAll(hit => hit.collider.GetComponent<T>() == null);
        return list;
    }

    public static RaycastHit GetTouchHit()
    {
        RaycastHit hit;
        Physics.Raycast(Camera.main.ScreenPointToRay(TouchPosition), out hit);
        return hit;
    }

    /// <summary>
    /// The T on the nearest collider under the point, or null.
    /// </summary>
    public static T GetComponent<T>(Camera pCamera, Vector3 pScreenPos) where T : Component
    {
        RaycastHit hit;
        if (!Physics.Raycast(pCamera.ScreenPointToRay(pScreenPos), out hit))
        {
            return null;
        }
        return hit.collider.GetComponent<T>();
    }
}
