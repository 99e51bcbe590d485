/*
 * Runs the egg cracking step with two or three eggs, depending on the current recipe. After the
 * camera reaches a fixed pose and the egg tray slides in, CreateEgg lifts the next egg. A fast
 * swipe starting on the egg plays a hit, and hits repeat until the egg's m_Index reaches 3, when a
 * tap prompt appears for pouring. After each pour the next egg is created; once all are poured,
 * the plate slides away and CakeStep.Egg is dispatched. m_InInitEgg and m_InPlayEgg block drags
 * while an egg moves, is hit or awaits the pour tap.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using TabTale.Zenmenia;
using System.Collections.Generic;

public class CakeEggControl : CCDragGameView
{
    #region public
    [SerializeField]
    Collider m_BowlCollider;           // 碗的碓撞区域
    [SerializeField]
    GameObject m_GuideObj;     // 拖拽引导的目标
    [SerializeField]
    Transform m_EggRoot;
    [SerializeField]
    List<CakeEggItem> m_EggList;
    #endregion

    
    [SerializeField]
    GameObject m_Plate;

    #region private
    CakeEggItem           m_CurEggItem;       // 当前的蛋
    /// <summary>
    /// Index of the next egg to bring up; CreateEgg increments it right after picking the egg, so
    /// it also counts the eggs created so far.
    /// </summary>
    int m_CurIndex;
    bool m_InInitEgg;       // 是否在初始化蛋
    bool m_InDragEgg;       // 是否在拖拽蛋
    bool m_InPlayEgg;       // 是否在播放敲蛋动画
    Vector3               m_Drag_Start_Pos;

    Vector3 pos_start = new Vector3(-0.164f, 0.239f, -0.005f);

    CakeGuide m_Guide;

    CCGuideManager m_TouchGuide;

    int m_EggCount;       // 这关有多少个蛋
    #endregion

    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    public static CakeEggControl Create(Transform parent)
    {
        CakeEggControl ctrl = CCLoad.Load<CakeEggControl>("egg/CakeEggControl", parent);
        return ctrl;
    }

    #region MonoBehaviour methods
    protected override void Awake()
    {
        base.Awake();

        m_EggCount = GetEggCount();
        // With two eggs, the third entry is hidden and dropped so m_EggList holds only eggs that
        // will be used.
        if (m_EggCount == 2)
        {
            m_EggList[2].Hide();
            m_EggList.RemoveAt(2);
        }

        m_EggRoot.gameObject.SetActive(false);
        // The root is hidden and offset to local x -0.2 so InitScene can slide it in to x 0.
        m_EggRoot.transform.SetLocal_X(-0.2f);
    }

    protected override void Start()
    {
        base.Start();
        m_Guide = CakeGuide.Create(null);

        m_TouchGuide = CCGuideManager.Create(null);
        
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.02f, 0.229f, -0.152f), new Vector3(9.58f, 180, 0), 1.0f,
                                      () =>
                                      {
                                          StartCoroutine(InitScene());
                                      },
                                      LeanTweenType.linear));
    }

    IEnumerator InitScene()
    {
        m_EggRoot.gameObject.SetActive(true);
        LeanTween.moveLocalX(m_EggRoot.gameObject, 0.0f, 0.5f);
        yield return new WaitForSeconds(0.5f);

        CCSound.Play(GameAudioType.Cake_Egg_MoveIn);
        yield return new WaitForSeconds(0.4f);

        CreateEgg();
    }
    #endregion

    #region private methods
    void CreateEgg()
    {
        m_InInitEgg = true;
        m_CurEggItem = m_EggList[m_CurIndex];
        // GetEggPos reads m_CurIndex before the increment below, so the first egg gets the index 0
        // position.
        m_CurEggItem.SetEndPos(pos_start, GetEggPos());

        CCAction.RotateTo(m_CurEggItem.gameObject, new Vector3(-47.28708f, -32.09726f, 56.40627f), 0.5f, LeanTweenType.linear);
        CCSound.Play(GameAudioType.Cake_Egg_MoveUp);
        CCAction.MoveLocal(m_CurEggItem.gameObject, pos_start, 0.5f, LeanTweenType.linear)
                .setOnComplete((t) =>
                    {
                        // Drags stay blocked until the egg finishes moving up; the guide then
                        // points from the egg to m_GuideObj.
                        m_InInitEgg = false;

                        Vector3 pos = CCTool.GetSceneToUIWorldPos(m_CurEggItem.Collider.transform.position);
                        Vector3 end = CCTool.GetSceneToUIWorldPos(m_GuideObj.transform.position);

                        m_Guide.ShowDragGuide(pos, end);
                    });
        m_CurIndex++;
    }

    IEnumerator WaitForPlay()
    {
        m_InPlayEgg = true;
        m_Guide.Stop();
        yield return StartCoroutine(m_CurEggItem.PlayHit());
        m_InPlayEgg = false;


        // Each hit returns here; only when the egg's m_Index equals 3 does the step switch from
        // swiping to the pour tap, otherwise the swipe guide is shown again.
        if (m_CurEggItem.m_Index == 3)
        {

            // m_InPlayEgg stays true while the tap prompt is up, so drags are ignored until
            // OnPourClick clears it.
            m_InPlayEgg = true;

            Vector3 pos = CCTool.GetSceneToUIWorldPos(m_CurEggItem.Collider.transform.position);
            m_TouchGuide.ShowTouch(pos, OnPourClick, new Vector2(200,160));
        }
        else
        {

            Vector3 start = CCTool.GetSceneToUIWorldPos(m_CurEggItem.Collider.transform.position);
            Vector3 end = CCTool.GetSceneToUIWorldPos(m_GuideObj.transform.position);
            m_Guide.ShowDragGuide(start, end);
        }
    }

    protected override void OnDrag(DragGesture pDragGesture)
    {

        if (m_InInitEgg)
            return;

        if (m_InPlayEgg)
            return;

        if (m_CurEggItem == null)
        {
            return;
        }

        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                // A gesture counts only if the egg reports it can be touched at its start;
                // otherwise its updates and release are ignored.
                m_InDragEgg = m_CurEggItem.GetTouchEnable();
                if (m_InDragEgg)
                { 
                    m_Guide.SetDragPress(true);
                }
                break;
            case ContinuousGesturePhase.Updated:
                {
                    if (pDragGesture.DeltaMove.sqrMagnitude == 0)
                        return;
                    if (!m_InDragEgg)
                        return;

                    // Speed is pixels from the start point divided by seconds since the gesture
                    // began: 200 pixels in 0.3 seconds is about 667, which passes both checks
                    // below.
                    float len = (pDragGesture.Position - pDragGesture.StartPosition).magnitude;
                    float speed = len / (Time.time - pDragGesture.StartTime);

                    // While moving, a hit needs more than 150 pixels at over 550 per second;
                    // clearing m_InDragEgg stops the same gesture from triggering again on later
                    // updates or on release.
                    if (len > 150 && speed > 550)
                    {
                        m_InDragEgg = false;
                        m_Guide.SetDragPress(false);
                        StartCoroutine(WaitForPlay());
                    }

                }
                break;

            case ContinuousGesturePhase.Finished:
                if (m_InDragEgg)
                {
                    m_InDragEgg = false;
                    m_Guide.SetDragPress(false);

                    float len = (pDragGesture.Position - pDragGesture.StartPosition).magnitude;
                    float speed = len / (Time.time - pDragGesture.StartTime);

                    // On release a longer but slower swipe is enough, more than 200 pixels at over
                    // 300 per second: 250 pixels over 0.5 seconds gives 500.
                    if (len > 200 && speed > 300)
                    {
                        m_InDragEgg = false;
                        m_Guide.SetDragPress(false);
                        StartCoroutine(WaitForPlay());
                    }
                }
                break;
        }
    }
    Vector3 GetEggPos()
    {
        if (m_CurIndex == 0)
        {
            return new Vector3(-0.002f, 0.255f, -0.005f);
        }
        else if (m_CurIndex == 1)
        {
            return new Vector3(-0.030f, 0.255f, 0.030f);
        }
        else if (m_CurIndex == 2)
        {
            return new Vector3(0.011f, 0.255f, 0.024f);
        } 
        // Any index outside 0 to 2 gets the origin.
        return Vector3.zero;
    }

    void OnPourClick()
    {
        m_InPlayEgg = false;
        m_TouchGuide.Hide();
        StartCoroutine(WaitForPour());
    }

    IEnumerator WaitForPour()
    {

        m_InPlayEgg = true;
        yield return m_CurEggItem.PlayPour();
        m_InPlayEgg = false;

        // m_CurIndex already counts every egg created, so equality means the last egg has just
        // been poured.
        if (m_CurIndex == m_EggCount)
        {
            Destroy(m_BowlCollider.gameObject);
            Destroy(m_Guide.gameObject);

            RemoveListeners();

            float x = m_Plate.transform.localPosition.x;
            // The plate slides 0.5 to the left and is destroyed when the tween ends.
            LeanTween.moveLocalX(m_Plate, x - 0.5f, 0.5f).setDestroyOnComplete(true);
            yield return new WaitForSeconds(0.5f);
            m_FinishedSingal.Dispatch(CakeStep.Egg);
        }
        else
        {
            // The camera returns to the same pose used in Start before the next egg is lifted.
            yield return CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.02f, 0.229f, -0.152f), new Vector3(9.58f, 180, 0), 0.5f);

            CreateEgg();
        }
    }

    int GetEggCount()
    {
        GameData gameData = GameData.Instance;
        switch (gameData.CurRecipeItemId)
        {
            case RecipeItemId.BirthdayCake_Chocolate:
            case RecipeItemId.WeddingCake_Chocolate:
            case RecipeItemId.WeddingCake_Cheese:
            case RecipeItemId.CupCake_LemonMarshmallow:
                return 2;
            default:
                break;
        }
        // Any recipe not listed above uses three eggs.
        return 3;
        
    }
    #endregion
}
