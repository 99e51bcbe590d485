/*
 * The hand guide over the UI: a finger that drags from a start to an end point (pressing first
 * when the drag starts on a button), a finger that taps on one point, and a touch guide whose
 * area around the point answers the player's touch with a callback. Positions are UI world
 * positions (see CCTool.GetSceneToUIWorldPos). The finger art is the Resources prefab
 * "guide_finger"; when it is not shipped CCLoad logs it and the guide shows nothing, while the
 * touch area still answers touches so the step it guides goes on.
 */
using System;
using System.Collections;
using UnityEngine;

public class CCGuideManager : MonoBehaviour
{
    private const string FingerPrefab = "guide_finger";
    private const float MoveTime = 0.6f;
    private const float PressTime = 0.2f;
    /// <summary>
    /// Touch area size in canvas units, on the 768-unit-high reference canvas.
    /// </summary>
    private static readonly Vector2 DefaultTouchSize = new Vector2(150f, 150f);

    [SerializeField]
    private GameObject m_Finger;

    public Action OnGuideClick;
    public Action<bool> OnGuidePress;

    private Coroutine m_FingerCoroutine;
    private bool m_TouchEnable;
    private bool m_Pressed;
    private Vector3 m_TouchPos;
    private Vector2 m_TouchSize;
    private Action m_OnTouch;

    /// <summary>
    /// Without a parent the guide goes under the Canvas_UI object, as the other guides do.
    /// </summary>
    public static CCGuideManager Create(Transform pParent = null)
    {
        if (pParent == null)
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("Canvas_UI");
            if (canvas != null)
            {
                pParent = canvas.transform;
            }
        }
        GameObject obj = new GameObject("CCGuideManager");
        if (pParent != null)
        {
            obj.transform.SetParent(pParent, false);
        }
        return obj.AddComponent<CCGuideManager>();
    }

    private void Awake()
    {
        if (m_Finger == null)
        {
            m_Finger = CCLoad.LoadGameObject(FingerPrefab, transform, true);
        }
        if (m_Finger != null)
        {
            m_Finger.SetActive(false);
        }
    }

    /// <summary>
    /// Repeats the drag from pStart to pEnd until hidden; with pClick the finger first presses at
    /// pStart, as when an item is dragged out of a button list.
    /// </summary>
    public void ShowFinger(Vector3 pStart, Vector3 pEnd, bool pClick = false)
    {
        PlayFinger(FingerMove(pStart, pEnd, pClick));
    }

    public void HideFinger()
    {
        StopFinger();
    }

    public void ShowHandClick(Vector3 pPosition)
    {
        if (m_Finger != null)
        {
            m_Finger.transform.position = pPosition;
        }
        ShowHandClick();
    }

    /// <summary>
    /// Taps where the finger already is, such as the place a guide prefab sets.
    /// </summary>
    public void ShowHandClick()
    {
        PlayFinger(FingerClick());
    }

    public void HideHandClick()
    {
        StopFinger();
    }

    /// <summary>
    /// Taps on pPosition and calls pOnClick when the player touches and releases inside the area
    /// (pSize in canvas units, 150 by 150 when not given).
    /// </summary>
    public void ShowTouch(Vector3 pPosition, Action pOnClick, Vector2 pSize = default(Vector2))
    {
        ShowTouch(pPosition, true);
        m_OnTouch = pOnClick;
        if (pSize != Vector2.zero)
        {
            m_TouchSize = pSize;
        }
    }

    /// <summary>
    /// Taps on pPosition; with pTouchEnable the area reports touches through OnGuidePress (true on
    /// press, false on release) and OnGuideClick (release inside).
    /// </summary>
    public void ShowTouch(Vector3 pPosition, bool pTouchEnable)
    {
        ShowHandClick(pPosition);
        m_TouchPos = pPosition;
        m_TouchSize = DefaultTouchSize;
        m_TouchEnable = pTouchEnable;
        m_Pressed = false;
        m_OnTouch = null;
    }

    /// <summary>
    /// Hides the finger and closes the touch area; OnGuideClick and OnGuidePress stay set for the
    /// next ShowTouch.
    /// </summary>
    public void Hide()
    {
        StopFinger();
        m_TouchEnable = false;
        m_Pressed = false;
        m_OnTouch = null;
    }

    private void Update()
    {
        if (!m_TouchEnable)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0) && IsInTouchArea())
        {
            m_Pressed = true;
            if (m_OnTouch == null && OnGuidePress != null)
            {
                OnGuidePress(true);
            }
        }
        else if (Input.GetMouseButtonUp(0) && m_Pressed)
        {
            m_Pressed = false;
            bool inside = IsInTouchArea();
            Action onTouch = m_OnTouch;
            if (onTouch != null)
            {
                if (inside)
                {
                    onTouch();
                }
                return;
            }
            if (OnGuidePress != null)
            {
                OnGuidePress(false);
            }
            if (inside && OnGuideClick != null)
            {
                OnGuideClick();
            }
        }
    }

    private bool IsInTouchArea()
    {
        Vector3 center = CCTool.GetUIToScreenPos(m_TouchPos);
        float scale = Screen.height / 768f;
        Vector3 touch = Input.mousePosition;
        return Mathf.Abs(touch.x - center.x) <= m_TouchSize.x * scale / 2f && Mathf.Abs(touch.y - center.y) <= m_TouchSize.y * scale / 2f;
    }

    private void PlayFinger(IEnumerator pAnimation)
    {
        StopFinger();
        if (m_Finger == null)
        {
            return;
        }
        m_Finger.SetActive(true);
        m_FingerCoroutine = StartCoroutine(pAnimation);
    }

    private void StopFinger()
    {
        if (m_FingerCoroutine != null)
        {
            StopCoroutine(m_FingerCoroutine);
            m_FingerCoroutine = null;
        }
        if (m_Finger != null)
        {
            CCAction.Stop(m_Finger);
            m_Finger.transform.localScale = Vector3.one;
            m_Finger.SetActive(false);
        }
    }

    private IEnumerator FingerPress()
    {
        CCAction.ScaleTo(m_Finger, Vector3.one * 0.8f, PressTime, LeanTweenType.linear);
        yield return new WaitForSeconds(PressTime);
        CCAction.ScaleTo(m_Finger, Vector3.one, PressTime, LeanTweenType.linear);
        yield return new WaitForSeconds(PressTime);
    }

    private IEnumerator FingerClick()
    {
        while (true)
        {
            yield return FingerPress();
            yield return new WaitForSeconds(0.4f);
        }
    }

    private IEnumerator FingerMove(Vector3 pStart, Vector3 pEnd, bool pClick)
    {
        while (true)
        {
            m_Finger.transform.position = pStart;
            if (pClick)
            {
                yield return FingerPress();
            }
            CCAction.Move(m_Finger, pEnd, MoveTime, LeanTweenType.easeInOutQuad);
            yield return new WaitForSeconds(MoveTime + 0.4f);
        }
    }
}
