/*
 * Draws a step progress bar with an icon for each step. SetStepIndex arrives through the step
 * signal. A higher index reveals icons and grows the bar to m_BarLength[index] over several
 * frames. The same or a lower index snaps the bar and icons to that step at once. The m_Top anchor
 * is kept centred between m_TopLeft and m_TopRight, once after start and every frame while
 * following is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TabTale;

public class SceneStepControl : GameView
{
    public int CurStep
    {
        get { return m_CurStep; }
    }


    [Inject]
    public SceneStepSingal m_StepSingal { get; set; }

    [SerializeField]
    Transform
        m_TopLeft;

    [SerializeField]
    Transform
        m_TopRight;

    [SerializeField]
    Transform
        m_Top;

    [SerializeField]
    Image
        m_Bar;


    [SerializeField]
    Image[]
        m_Icons;

    [SerializeField]
    bool
        m_Update = true;

    /// <summary>
    /// -1 means no step has been shown yet.
    /// </summary>
    int
        m_CurIndex = -1;

    int
        m_CurStep = -1;

    [SerializeField]
    float
        speed = 5f;

    /// <summary>
    /// Bar width for each step index. Awake reads element 0, so it needs at least one entry.
    /// </summary>
    [SerializeField]
    float[]
        m_BarLength;


    bool
        m_CurUpdate;

    float m_CurLenght;

    bool
        m_FollowEnable;

    protected override void Awake()
    {
        base.Awake();
        m_CurLenght = m_BarLength[0];
    }


    protected override void AddListeners()
    {
        base.AddListeners();
        m_StepSingal.AddListener(SetStepIndex);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_StepSingal.RemoveListener(SetStepIndex);
    }

    protected override void Start()
    {
        base.Start();
        InitTop();
    }


    void Update()
    {
        // m_Update causes a single recentre after start. m_FollowEnable keeps recentring every
        // frame.
        if (m_Update || m_FollowEnable)
        {
            InitTop();
            m_Update = false;
        }
    }

    public void InitTop()
    {
        Vector3 pos_1 = m_TopLeft.transform.position;
        Vector3 pos_2 = m_TopRight.transform.position;

        // Midpoint of the two anchors: with left x 2 and right x 6 it is (6-2)/2+2 = 4.
        float centerX = (pos_2.x - pos_1.x) / 2 + pos_1.x;

        m_Top.Set_X(centerX);
    }

    public void SetStepIndex(int index)
    {
        // An index beyond either array is ignored completely, so m_CurStep is not updated.
        if (m_BarLength.Length <= index || m_Icons.Length <= index)
            return;

        m_CurStep = index;

        // Going back or repeating the current index snaps at once. Only a larger index animates.
        if (m_CurIndex >= index)
        {
            SetState(index);
        }
        else
        {
            float length = m_BarLength[index];
            StartCoroutine(ShowIcon(index, length));
        }
    }

    IEnumerator ShowIcon(int index, float length)
    {
        float offset = length - m_CurLenght;

        {
            // Every icon up to index is turned on, each with an effect, so skipped steps also
            // appear.
            for (int i = 0; i <= index; i++)
            {
                Image showIcon = m_Icons[i];
                if (!showIcon.gameObject.activeSelf)
                {
                    showIcon.gameObject.SetActive(true);
                    CCLoad.LoadGameObject("Bar_Open_Effect", showIcon.transform, true);
                }
            }
        }

        m_Bar.gameObject.SetActive(true);
        // m_CurIndex is set before the bar finishes growing.
        m_CurIndex = index;

        // The first step scales the bar from zero width to full over 0.3 s instead of growing its
        // width.
        if (index == 0)
        {
            m_Bar.transform.localScale = new Vector3(0, 1, 1);
            CCAction.ScaleTo(m_Bar.gameObject, Vector3.one, 0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            while (true)
            {
                // Grows speed units per frame. With a width of 100, a target of 112 and speed 5,
                // the widths are 105, 110 and 112, then the loop stops. A target below the current
                // width is reached at once by the clamp.
                m_CurLenght += speed;
                if (m_CurLenght > length)
                    m_CurLenght = length;

                m_Bar.rectTransform.SetWidth(m_CurLenght);

                if (m_CurLenght == length)
                    break;

                yield return new WaitForEndOfFrame();
            }
        }





    }

    public void SetFollowEnable(bool enable)
    {
        m_FollowEnable = enable;
    }



    /// <summary>
    /// Icons up to index are on and the rest off. A negative index hides the bar. m_CurIndex is
    /// left unchanged, but the width set here is where a later animation starts from.
    /// </summary>
    public void SetState(int index)
    {

        for (int i = 0; i < m_Icons.Length; i++)
        {
            if (i <= index)
            {
                m_Icons[i].gameObject.SetActive(true);
            }
            else
            {
                m_Icons[i].gameObject.SetActive(false);
            }
        }

        if (index < 0)
        {
            m_Bar.gameObject.SetActive(false);
            return;
        }

        m_CurLenght = m_BarLength[index];
        m_Bar.rectTransform.SetWidth(m_CurLenght);
        m_Bar.gameObject.SetActive(true);

    }

}
