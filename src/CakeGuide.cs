/*
 * Shows one of four guide images on the UI, positions and turns it, and pulses its alpha in a
 * coroutine until stopped. Each public Show method sets m_GuideImage, marks m_InGuide and restarts
 * the pulse. SetDragPress dims the image while pressed, and AddGuideFrame hides it after enough
 * calls. An optional loop started by SetLoopEnable re-shows the last image after idle time. Stop,
 * ShowGuide and SetDragPress act on m_GuideImage, so a public Show method must run first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CakeGuide : MonoBehaviour
{
    [SerializeField] private Image m_DragGuide;
    [SerializeField] private Image m_RotateGuide;
    [SerializeField] private Image m_LayRotateGuide;
    [SerializeField] private Image m_ShakeGuide;

    private Coroutine m_FadeCoroutine;
    /// <summary>
    /// The image that the pulse, Stop and ShowGuide act on; each public Show method sets it to one
    /// of the four serialized images.
    /// </summary>
    [HideInInspector] public Image m_GuideImage;
    /// <summary>
    /// Counts AddGuideFrame calls; reset by every Show, Stop and SetLoopEnable.
    /// </summary>
    private int m_FrameCount;

    private bool m_LoopEnable;
    private Coroutine m_LoopCoroutine;

    /// <summary>
    /// When no parent is given, it first looks for the object tagged Canvas_UI, then the first
    /// Canvas under the UI camera, and loads cake_guide under that parent.
    /// </summary>
    public static CakeGuide Create(Transform parent=null)
    {
        if (parent==null)
        {
            GameObject canvas = GameObject.FindGameObjectWithTag("Canvas_UI");
            if (canvas != null)
            {
                parent = canvas.transform;
            }
            if (parent==null)
            {
                parent = GameMainController.UICamera.GetComponentInChildren<Canvas>().transform;
            }
        }
        CakeGuide guide = CCLoad.Load<CakeGuide>("cake_guide", parent);
        return guide;
    }

    public void ShowDragGuide(Vector3 position, GuideArrowType type)
    {
        m_InGuide = true;
        m_FrameCount = 0;
        m_GuideImage = m_DragGuide;
        m_GuideImage.transform.position = position;
        // The drag image points left at zero rotation, so Left is 0 degrees; a +90 turn about Z
        // takes the left-pointing arrow to down, -90 to up and 180 to right.
        switch (type)
        {
            case GuideArrowType.Down:
                m_GuideImage.transform.localEulerAngles = new Vector3(0, 0, 90);
                break;
            case GuideArrowType.Up:
                m_GuideImage.transform.localEulerAngles = new Vector3(0, 0, -90);
                break;
            case GuideArrowType.Left:
                m_GuideImage.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case GuideArrowType.Right:
                m_GuideImage.transform.localEulerAngles = new Vector3(0, 0, 180);
                break;
        }
        m_GuideImage.gameObject.SetActive(true);
        if (m_FadeCoroutine != null)
            StopCoroutine(m_FadeCoroutine);
        m_FadeCoroutine = StartCoroutine(UpdateDragAlpha());
    }

    public void ShowDragGuide(Vector3 startPos, Vector3 endPos)
    {
        m_InGuide = true;
        m_FrameCount = 0;
        m_GuideImage = m_DragGuide;
        m_GuideImage.transform.position = startPos;
        // Rotating from Vector3.left matches the image's left-pointing rest pose; e.g. start
        // (0,0,0) and end (0,1,0) turn the arrow to point up.
        m_GuideImage.transform.rotation = Quaternion.FromToRotation(Vector3.left, endPos - startPos);
        m_GuideImage.gameObject.SetActive(true);
        if (m_FadeCoroutine != null)
            StopCoroutine(m_FadeCoroutine);
        m_FadeCoroutine = StartCoroutine(UpdateDragAlpha());
    }

    public void ShowDragGuide(Vector3 startPos, Vector3 rotate_start,Vector3 rotate_end)
    {
        m_InGuide = true;
        m_FrameCount = 0;
        m_GuideImage = m_DragGuide;
        m_GuideImage.transform.position = startPos;
        m_GuideImage.transform.rotation = Quaternion.FromToRotation(Vector3.left, rotate_end - rotate_start);
        m_GuideImage.gameObject.SetActive(true);
        if (m_FadeCoroutine != null)
            StopCoroutine(m_FadeCoroutine);
        m_FadeCoroutine = StartCoroutine(UpdateDragAlpha());
    }

    public void ShowShakeDragGuide(Vector3 startPos, Vector3 rotate_start, Vector3 rotate_end)
    {
        m_InGuide = true;
        m_FrameCount = 0;
        m_GuideImage = m_ShakeGuide;
        m_GuideImage.transform.position = startPos;
        // Here the rotation starts from rotate_start itself, not Vector3.left.
        m_GuideImage.transform.rotation = Quaternion.FromToRotation(rotate_start, rotate_end - rotate_start);
        m_GuideImage.gameObject.SetActive(true);
        if (m_FadeCoroutine != null)
            StopCoroutine(m_FadeCoroutine);
        m_FadeCoroutine = StartCoroutine(UpdateDragAlpha());
    }

    /// <summary>
    /// Re-shows whatever m_GuideImage holds, keeping its last position and rotation; GuideLoop
    /// calls it after the idle delay.
    /// </summary>
    private void ShowGuide()
    {
        m_InGuide = true;
        m_FrameCount = 0;
        m_GuideImage.gameObject.SetActive(true);
        if (m_FadeCoroutine != null)
            StopCoroutine(m_FadeCoroutine);
        m_FadeCoroutine = StartCoroutine(UpdateDragAlpha());
    }

    public void ShowRotateGuide()
    {
        m_InGuide = true;
        m_FrameCount = 0;
        m_GuideImage = m_RotateGuide;
        m_GuideImage.gameObject.SetActive(true);
        if (m_FadeCoroutine != null)
            StopCoroutine(m_FadeCoroutine);
        m_FadeCoroutine = StartCoroutine(UpdateDragAlpha());
    }

    public void ShowRotateGuide(Vector3 pos)
    {
        m_InGuide = true;
        m_FrameCount = 0;
        m_GuideImage = m_RotateGuide;
        m_GuideImage.transform.position = pos;
        m_GuideImage = m_RotateGuide;
        m_GuideImage.gameObject.SetActive(true);
        if (m_FadeCoroutine != null)
            StopCoroutine(m_FadeCoroutine);
        m_FadeCoroutine = StartCoroutine(UpdateDragAlpha());
    }

    public void ShowLayRotateGuide(Vector3 pos)
    {
        m_InGuide = true;
        m_FrameCount = 0;
        m_GuideImage = m_LayRotateGuide;
        m_GuideImage.transform.position = pos;
        m_GuideImage = m_LayRotateGuide;
        m_GuideImage.gameObject.SetActive(true);
        if (m_FadeCoroutine != null)
            StopCoroutine(m_FadeCoroutine);
        m_FadeCoroutine = StartCoroutine(UpdateDragAlpha());
    }

    /// <summary>
    /// Clearing m_InGuide makes SetDragPress and AddGuideFrame ignore later calls.
    /// </summary>
    public void Stop()
    {
        m_InGuide = false;
        m_FrameCount = 0;
        if (m_FadeCoroutine != null)
            StopCoroutine(m_FadeCoroutine);
        m_GuideImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// While pressed the pulse stops and the image holds at half alpha; on release the pulse
    /// restarts from full alpha. Does nothing when no guide shows.
    /// </summary>
    public void SetDragPress(bool inPress)
    {
        if (!m_InGuide)
        {
            return;
        }
        if (inPress)
        {
            if (m_FadeCoroutine != null)
                StopCoroutine(m_FadeCoroutine);
            CCTool.SetImageAlpha(m_GuideImage, 0.5f);
        }
        else
        {
            if (m_FadeCoroutine != null)
                StopCoroutine(m_FadeCoroutine);
            m_FadeCoroutine = StartCoroutine(UpdateDragAlpha());
        }
    }

    /// <summary>
    /// Starts at alpha 1, holds 0.5 s, then yields a move toward 0 and back toward 1 with 0.3 s
    /// each, about 1.1 s per cycle, repeating until stopped.
    /// </summary>
    IEnumerator UpdateDragAlpha()
    {
        CCTool.SetImageAlpha(m_GuideImage, 1);
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            yield return CCAction.MoveImageAlpha(m_GuideImage, 0, 0.3f);
            yield return CCAction.MoveImageAlpha(m_GuideImage, 1, 0.3f);
        }
    }

    /// <summary>
    /// Hides the guide once the count passes 20, i.e. on the 21st call after a Show.
    /// </summary>
    public void AddGuideFrame()
    {
        if (!m_InGuide)
        {
            return;
        }
        m_FrameCount++;
        if (m_FrameCount > 20)
        {
            Stop();
        }
    }

    /// <summary>
    /// 设置时间循环
    /// </summary>
    /// <param name="enable"></param>
    public void SetLoopEnable(bool enable)
    {
        // Stopping the old loop first keeps at most one GuideLoop running; false just ends it.
        m_FrameCount = 0;
        if (m_LoopCoroutine != null)
            StopCoroutine(m_LoopCoroutine);
        if (enable)
        {
            m_LoopCoroutine = StartCoroutine(GuideLoop());
        }
    }
    
    private bool m_InWait;
    private float m_StartTime;
    private bool m_InGuide = false;
    /// <summary>
    /// Checked once per frame: while a guide shows, the idle timer clears; otherwise the first idle
    /// frame records the time, and after more than 5 s ShowGuide runs, which sets m_InGuide and so
    /// resets the timer.
    /// </summary>
    IEnumerator GuideLoop()
    {
        while (true)
        {
            if (m_InGuide)
            {
                m_InWait = false;
            }
            else
            {
                if (!m_InWait)
                {
                    m_StartTime = Time.time;
                    m_InWait = true;
                }

                if (Time.time - m_StartTime > 5)
                {
                    ShowGuide();
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public bool InGuide
    {
        get { return m_InGuide; }
    }

    /// <summary>
    /// A 180 degree turn about Y mirrors the rotate image; no Show method resets this rotation, so
    /// it persists.
    /// </summary>
    public void SetRotateUnClock()
    {
        m_RotateGuide.transform.localEulerAngles=new Vector3(0,180,0);
    }
}
