/*
 * Runs a melt step for butter or chocolate, chosen by the CakeStep passed to Create. A tap on the
 * stove switch slides the pan in, moves the camera and brings in a drag tool. Dragging moves
 * m_MoveAnimation within a 0.06 radius of its start point, and each melt item reported by
 * GetNearItem is played, removed from m_List and advances the box animation. When m_List empties,
 * a second switch tap turns the stove off, PlayPour pours the pan, m_Step is dispatched and the
 * view is destroyed.
 */
using UnityEngine;
using System.Collections;
using TabTale.Zenmenia;
using System.Collections.Generic;
using TabTale;


public class CakeButterMelt : CCDragGameView
{
    #region group
    [SerializeField]
    GameObject m_AniRoot;
    [SerializeField]
    Transform m_CameraInit;
    [SerializeField]
    Transform m_CameraPour;
    [SerializeField]
    Transform m_CameraSwitch;
    [SerializeField]
    CakeMeltPanControl m_Pan;
    [SerializeField]
    ParticleSystem m_Particle;
    [SerializeField]
    Transform m_SwitchTrans;
    [SerializeField]
    Animation m_MoveAnimation;
    [SerializeField]
    GameObject m_Bowl;
    [SerializeField]
    ParticleSystem m_ParticleSteam;
    [SerializeField]
    GameObject m_DragTool;
    [SerializeField]
    float m_DragStartY;
    [SerializeField]
    float m_DragEndY;
    [HideInInspector]
    public CakeStep m_Step;
    #endregion

    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    List<CakeMeltItem> m_List;
    bool m_InInit;

    CakeStoveControl m_Stove;
    CakeGuide m_Guide;

    Vector3 m_center;

    

    public static CakeButterMelt Create(CakeStep step)
    {
        if (step == CakeStep.Butter_Melt)
        {
            CakeButterMelt ctrl = CCLoad.Load<CakeButterMelt>("melt/butter_melt");
            ctrl.SetStep(step);
            return ctrl;
        }
        else if(step == CakeStep.Chocolate_Melt)
        {
            CakeButterMelt ctrl = CCLoad.Load<CakeButterMelt>("melt/chocolate_melt");
            ctrl.SetStep(step);
            return ctrl;
        }
        // Any other step gets no view, so callers receive null.
        return null;
    }
    protected override void Awake()
    {
        base.Awake();
        // The bowl stays hidden until CoroutinePlay has finished setting up.
        m_Bowl.SetActive(false);

        m_Guide = CakeGuide.Create(null);
    }


    public void SetStep(CakeStep step)
    {
        m_Step = step;
    }
    #region MonoBehaviour methods
    protected override void Start()
    {
        base.Start();

        m_Stove = GameObject.FindObjectOfType<CakeStoveControl>();
        m_List = new List<CakeMeltItem>(GetComponentsInChildren<CakeMeltItem>());
        // m_center is the clamp centre for every drag and is read once, before any drag moves the
        // object.
        m_center = m_MoveAnimation.transform.position;

        Play();
    }
    #endregion

    public void Play()
    {
        m_InInit = true;
        m_Pan.gameObject.SetActive(false);
        // The pan starts hidden and pushed to local z 0.4 so CoroutinePlay can slide it in to z 0.
        m_Pan.transform.SetLocal_Z(0.4f);

        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraSwitch, 1.5f, () =>
         {
             Vector3 pos = CCTool.GetSceneToUIWorldPos(m_SwitchTrans.position);
             // Nothing proceeds until the player taps the switch; that tap turns the stove on and
             // starts the flame particles.
             GameMainController.Guide.ShowTouch(pos, () =>
             {
                 GameMainController.Guide.Hide();
                 m_Stove.SetState(true);
                 m_Particle.Play();
                 StartCoroutine(CoroutinePlay());
             });
         }));

    }

    IEnumerator CoroutinePlay()
    {
        yield return new WaitForSeconds(1.0f);

        m_Pan.gameObject.SetActive(true);
        CCSound.Play(GameAudioType.Cake_Stove_MoveIn);
        LeanTween.moveLocalZ(m_Pan.gameObject, 0, 0.5f);
        yield return new WaitForSeconds(0.5f);

        m_ParticleSteam.Play();
        CCSound.Play(gameObject, GameAudioType.Cake_Stove_Melt, true);
        // The camera returns from the switch view to the working view before the drag tool slides
        // in from local z 0.2 to 0.023.
        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraInit, 0.5f);

        m_DragTool.transform.SetLocal_Z(0.2f);
        m_DragTool.SetActive(true);
        LeanTween.moveLocalZ(m_DragTool, 0.023f, 0.5f);
        yield return new WaitForSeconds(0.5f);

        m_Guide.ShowRotateGuide(CCTool.GetSceneToUIWorldPos(m_Pan.transform.position));
        m_Bowl.SetActive(true);
        // Drags are accepted only from here on, once the guide is shown over the pan.
        m_InInit = false;
    }
    protected override void OnDrag(DragGesture pDragGesture)
    {
        if (m_InInit)
            return;
        base.OnDrag(pDragGesture);

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                m_Guide.SetLoopEnable(false);
                m_Guide.SetDragPress(true);
                break;
            case ContinuousGesturePhase.Updated:
                m_Guide.AddGuideFrame();
                Ray temp_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Intersects the pointer ray with the horizontal plane at m_AniRoot's height: with
                // origin y 1, plane y 0 and direction y -0.5, len is 2.
                float len = (m_AniRoot.transform.position.y - temp_ray.origin.y) / temp_ray.direction.y; //射线调节
                Vector3 target = temp_ray.GetPoint(len);
                target.y = m_center.y;
                float l = (target - m_center).magnitude; // 的距离
                // Clamps the point to a 0.06 radius around m_center: a target 0.12 away is scaled
                // by 0.06 / 0.12 = 0.5 and ends 0.06 away in the same direction.
                if (l > 0.06f)
                {
                    target = m_center + 0.06f / l * (target - m_center);
                }
                // Only x and z follow the pointer; the object's current height is kept.
                target.y = m_MoveAnimation.transform.position.y;
                m_MoveAnimation.transform.position = target;

                // 碓撞选择
                CakeMeltItem item = GetNearItem();
                // At most one item melts per update; once m_List is empty GetNearItem returns
                // null, so later updates only move the tool.
                if (item != null)
                {
                    item.Play();
                    CakeMeltBubble.Create(m_Step, item.transform);
                    // RemoveItem also clears the touch progress of every remaining item, so each
                    // of them starts counting again.
                    RemoveItem(item); 
                    int count = m_List.Count;
                    PlayBoxAnimation(count);
                    if (count == 0)
                    {
                        StartCoroutine(GuideTurnOffFire());
                    }
                }
                break;

            case ContinuousGesturePhase.Finished:
                m_Guide.SetLoopEnable(true);
                m_Guide.SetDragPress(false);
                break;
            default:
                break;
        }
    }

    void RemoveItem(CakeMeltItem removeitem)
    {
        m_List.Remove(removeitem);
        foreach (CakeMeltItem item in m_List)
        {
            item.ClearTouch();
        }
    }

    void PlayBoxAnimation(int count)
    {
        // The clip number is 12 minus the items left: 11 left gives melt_01, none left gives
        // melt_12.
        string ani = string.Format("melt_{0:D2}", 12 - count);

        if (count == 0)
        {
            // The last clip runs through WaitForPlay in its own coroutine while earlier clips are
            // simply played; neither path is awaited here.
            StartCoroutine(m_MoveAnimation.WaitForPlay(ani));
        }
        else
        {
            m_MoveAnimation.Play(ani);
        }

    }

    IEnumerator GuideTurnOffFire()
    {
        m_Guide.Stop();
        // Drags still reach OnDrag during these waits, but with no items left they only move the
        // tool and step the guide.
        yield return new WaitForSeconds(2.0f);
        m_MoveAnimation.GetComponentInChildren<SkinnedMeshRenderer>().gameObject.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForSeconds(0.5f);
        m_Particle.Stop();
        // Listeners are removed before the guide is destroyed, so no later drag reaches m_Guide.
        RemoveListeners();
        Destroy(m_Guide.gameObject);

        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraSwitch, 0.5f, () =>
         {
             Vector3 pos = CCTool.GetSceneToUIWorldPos(m_SwitchTrans.position);
             GameMainController.Guide.ShowTouch(pos, () =>
             {
                 // The drag tool slides back to local z 0.2, and m_MoveAnimation is hidden only
                 // when that tween completes.
                 LeanTween.moveLocalZ(m_DragTool, 0.2f, 0.5f).setOnComplete(() => m_MoveAnimation.gameObject.SetActive(false));
                 m_ParticleSteam.Stop();
                 m_Stove.SetState(false);
                 GameMainController.Guide.Hide();
                 CCSound.Stop(gameObject);
                 StartCoroutine(PlayPour());
             });
         }));
    }

    IEnumerator PlayPour()
    {
        yield return new WaitForSeconds(1.0f);
        // The camera move and ChangeTexture run alongside the pour; only m_Pan.PlayPour is awaited
        // before the step is dispatched.
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraPour, 0.5f));

        StartCoroutine(ChangeTexture());
        yield return m_Pan.PlayPour();

        yield return new WaitForSeconds(0.5f);
        m_FinishedSingal.Dispatch(m_Step);

        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);
    }

    IEnumerator ChangeTexture()
    {
        yield return new WaitForSeconds(0.5f);
        // Half a second into the pour the melt root is hidden and the pan's own view is shown
        // instead.
        m_AniRoot.SetActive(false);
        m_Pan.ShowPan();
    }

    CakeMeltItem GetNearItem()
    {
        // Takes the first item that is not playing and reports touch. AddTouch counts this
        // contact, and the item is returned only once GetTouchCountEnable agrees, so an item may
        // need contact on several updates before it melts.
        CakeMeltItem ret = null;
        foreach (CakeMeltItem item in m_List)
        {
            if (item.InPlay()) continue;
            if (item.GetTouchEnable())
            {
                ret = item;
                break;
            }
        }

        if (ret != null)
        {
            ret.AddTouch();
            if (!ret.GetTouchCountEnable())
            {
                ret = null;
            }
        } 
        return ret;
    }
    void PlayFadeOut()
    {
        List<CakeMeltItem> listfadeitem = new List<CakeMeltItem>(GetComponentsInChildren<CakeMeltItem>());
        foreach (CakeMeltItem item in listfadeitem)
        {
            item.FadeOut();
        }
    }
}
