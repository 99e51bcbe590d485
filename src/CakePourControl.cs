/*
 * Runs the flour-pour step over one or more pours. Create loads a prefab for the cake shape and
 * Init pushes the plant back, while Awake copies the current flour and liquid textures onto the
 * pour meshes. Play picks the pour animation by layer count and starts CoroutinePlay to bring
 * camera, plant and bowl into position. Each drag of the bowl past m_DragTag runs PlayPour, which
 * plays the next step_NN clip. Between pours the plant shrinks and InitPlay shows the guide again,
 * while m_InInit and m_InPlay block gestures whenever something is moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale.Zenmenia;

public class CakePourControl : CCDragGameView
{
    [SerializeField]
    private Animation m_PourAnimation_01;
    [SerializeField]
    private Animation m_PourAnimation_02;
    [SerializeField]
    private Animation m_PlantAnimation;
    [SerializeField]
    private Transform m_BowTrans;
    [SerializeField]
    private Transform m_DragTag;
    [SerializeField]
    private Transform m_CameraTrans;
    [SerializeField]
    private Transform m_CameraPlayTrans;
    [SerializeField]
    private Transform m_BowlInitTrans;

    [SerializeField]
    private MeshRenderer m_Render_01;
    [SerializeField]
    private MeshRenderer m_Render_02;
    [SerializeField]
    private MeshRenderer m_Render_03;
    [SerializeField]
    private SkinnedMeshRenderer m_Skinnedrender_01;
    [SerializeField]
    private SkinnedMeshRenderer m_Skinnedrender_02;

    private Vector3 m_HeavyPos = new Vector3(-0.934f, 0.03f, -0.683f);

    /// <summary>
    /// Read by PlayPour to decide when the step is done; Play overwrites this default.
    /// </summary>
    private int m_LayerCount = 2;

    private CakePlantControl m_PlantControl;
    /// <summary>
    /// Found in CoroutinePlay after the bowl is activated, and m_InInit stays set until then, so
    /// OnDragStart never sees it unassigned.
    /// </summary>
    private Collider m_BowlCollider;
    private Animation m_PourAnimation;

    private bool m_InInit = false;
    /// <summary>
    /// Number of pours started; PlayPour increments it before choosing the clip step_01, step_02 or
    /// step_03.
    /// </summary>
    private int m_PourIndex = 0;

    private bool m_InDrag = false;
    private bool m_InPlay = false;

    private Vector3 m_DragOffset;
    private Vector3 m_HitPoint;

    [Inject]
    public CakeStepFinishedSingal m_FinishedSingal { get; set; }

    public static CakePourControl Create(CakeShapeType type, CakePlantControl plant)
    {
        string path = type.GetPourPrefabsName();
        // Loaded without a parent, and Init runs before the caller gets the instance to call Play.
        CakePourControl root = CCLoad.Load<CakePourControl>(path);
        root.Init(plant);

        return root;
    }

    protected override void Awake()
    {
        base.Awake();

        // Needs a CakeStepControl already in the scene. Its flour texture 5 and liquid texture go
        // only onto the renderers that are assigned.
        var step = GameObject.FindObjectOfType<CakeStepControl>();
        var tex = step.GetFlourTexture(5);
        if (m_Render_01 != null)
            m_Render_01.material.SetTexture("_MainTex", tex);

        if (m_Render_02 != null)
            m_Render_02.material.SetTexture("_MainTex", tex);

        if (m_Render_03 != null)
            m_Render_03.material.SetTexture("_MainTex", tex);

        var texLiquid = step.TextureControl.GetLiquidTexture();
        if (m_Skinnedrender_01 != null)
            m_Skinnedrender_01.material.SetTexture("_MainTex", texLiquid);

        if (m_Skinnedrender_02 != null)
            m_Skinnedrender_02.material.SetTexture("_MainTex", texLiquid);
    }

    public void Init(CakePlantControl plant)
    {
        m_PlantControl = plant;

        var go = m_PlantAnimation.transform.parent;
        // Pushes the plant's parent to local z 0.5; CoroutinePlay and InitPlay tween it back to 0.
        go.SetLocal_Z(0.5f);
    }

    public void Play(int layerCount)
    {
        m_LayerCount = layerCount;
        // A count of 1 selects the first pour animation, and any other count selects the second.
        if (layerCount == 1)
        {
            m_PourAnimation = m_PourAnimation_01;
        }
        else
        {
            m_PourAnimation = m_PourAnimation_02;
        }

        StartCoroutine(CoroutinePlay());
    }

    private IEnumerator CoroutinePlay()
    {
        m_InInit = true;

        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraTrans.position, m_CameraTrans.eulerAngles, 0.5f, null, LeanTweenType.linear);
        // The camera move is awaited, then the plant slides in over 0.5 s, which the 0.7 s wait
        // covers.
        LeanTween.moveLocalZ(m_PlantAnimation.transform.parent.gameObject, 0f, 0.5f);

        yield return new WaitForSeconds(0.7f);
        m_PourAnimation.transform.position = m_BowlInitTrans.position;
        m_PourAnimation.gameObject.SetActive(true);
        // The collider is looked up only here, so no drag can start before this point.
        m_BowlCollider = m_PourAnimation.GetComponentInChildren<Collider>();
        LeanTween.move(m_PourAnimation.gameObject, m_BowTrans.position, 0.5f);

        yield return new WaitForSeconds(0.5f);
        
        GameMainController.Guide.ShowFinger(m_BowlCollider.transform.position.GetSceneToUIWorldPos(), m_PlantAnimation.transform.position.GetSceneToUIWorldPos(), false);
        m_InInit = false;
    }

    /// <summary>
    /// Between pours, the plant slides back in and the guide reappears, reusing the bowl collider
    /// found in CoroutinePlay.
    /// </summary>
    private IEnumerator InitPlay()
    {
        m_InInit = true;
        LeanTween.moveLocalZ(m_PlantAnimation.transform.parent.gameObject, 0f, 0.5f);

        yield return new WaitForSeconds(0.7f);
        GameMainController.Guide.ShowFinger(m_BowlCollider.transform.position.GetSceneToUIWorldPos(), m_PlantAnimation.transform.position.GetSceneToUIWorldPos(), false);
        m_InInit = false;
    }

    private IEnumerator PlayPour()
    {
        // Both are set before the first yield, which runs as soon as StartCoroutine is called, so
        // the next gesture is already blocked.
        m_PourIndex++;
        m_InPlay = true;

        LeanTween.moveLocal(m_PourAnimation.gameObject, Vector3.zero, 0.5f);

        yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraPlayTrans, 0.5f, null, LeanTweenType.linear);
        m_PlantAnimation.Play();

        StartCoroutine(CCTool.WaitPlaySound(GameAudioType.Cake_Flour_Pour, 0.33333334f));
        // D2 pads the index, so the first pour plays step_01 and the third plays step_03.
        var aniName = string.Format("step_{0:D2}", m_PourIndex);
        yield return m_PourAnimation.WaitForPlay(aniName);

        // With 2 layers, pours 1 and 2 take the else branch and pour 3 finishes; with 1 layer, the
        // first pour finishes.
        var finished = (m_PourIndex == 1 && m_LayerCount == 1)
            || (m_PourIndex == 3 && m_LayerCount == 2);

        if (finished)
        {
            // Dispatches before the 1 s wait, then destroys the object.
            m_FinishedSingal.Dispatch(CakeStep.Flour_Pour);
            yield return new WaitForSeconds(1f);
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            LeanTween.move(m_PourAnimation.gameObject, m_BowTrans.position, 0.5f);

            yield return CCTool.MoveGameobject(Camera.main.gameObject, m_CameraTrans, 0.5f, null, LeanTweenType.linear);
            LeanTween.moveLocalZ(m_PlantAnimation.transform.parent.gameObject, 0.5f, 0.5f);

            yield return new WaitForSeconds(0.7f);
            m_PlantAnimation.Play("init");
            // The plant is scaled to 0.8 after the first pour and to 0.6 after the second.
            m_PlantAnimation.transform.parent.transform.localScale = (m_PourIndex == 1 ? 0.8f : 0.6f) * Vector3.one;

            StartCoroutine(InitPlay());
        }

        // Runs after either branch; in the repeat branch InitPlay has already set m_InInit, which
        // keeps gestures blocked for its 0.7 s.
        m_InPlay = false;
    }

    protected override void OnDrag(DragGesture pDragGesture)
    {
        if (m_InInit)
        {
            return;
        }

        if (m_InPlay)
        {
            return;
        }

        // Base drag handling runs only when neither gate flag is set.
        base.OnDrag(pDragGesture);
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                OnDragStart();
                break;

            case ContinuousGesturePhase.Updated:
                if (pDragGesture.DeltaMove.sqrMagnitude == 0.0f)
                    return;
                OnDragMove();
                break;

            case ContinuousGesturePhase.Finished:
                OnDragEnd();
                break;
        }
    }

    private void MoveDragRoot()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        var rayDistance = (this.m_HitPoint.z - ray.origin.z) / ray.direction.z;
        Vector3 pos = ray.GetPoint(rayDistance) - this.m_DragOffset;

        var limitPos = m_DragTag.position;
        var finish = false;
        // There are two finish zones. Right of and below the tag pins x to the tag's x, and left
        // of and above it pins y. With the tag at (0, 1), (0.3, 0.5) becomes (0, 0.5) and
        // finishes, (-0.3, 1.4) becomes (-0.3, 1) and finishes, and (0.3, 1.4) does neither.
        if (pos.x > limitPos.x && pos.y < limitPos.y)
        {
            pos.x = limitPos.x;
            finish = true;
        }
        else if (pos.y > limitPos.y && pos.x < limitPos.x)
        {
            pos.y = limitPos.y;
            finish = true;
        }

        // The position is written even on the finishing move, then raised to at least m_BowTrans
        // height.
        m_PourAnimation.transform.position = pos;

        if (pos.y < m_BowTrans.position.y)
        {
            m_PourAnimation.transform.Set_Y(m_BowTrans.position.y);
        }

        if (finish)
        {
            GameMainController.Guide.Hide();
            StartCoroutine(PlayPour());
            // PlayPour sets m_InPlay synchronously, so later phases of this gesture are ignored.
            m_InDrag = false;
        }
    }

    private void OnDragStart()
    {
        // A grab counts only when the pointer hits the bowl collider; cancelling tweens lets it
        // interrupt the return tween.
        var hit = CCCollider.GetColliderHit(Camera.main, m_BowlCollider, Input.mousePosition);
        if (hit.collider != null)
        {
            this.m_HitPoint = hit.point;
            this.m_DragOffset = this.m_HitPoint - m_PourAnimation.transform.position;
            m_InDrag = true;

            LeanTween.cancel(m_PourAnimation.gameObject);
        }
    }

    private void OnDragMove()
    {
        if (m_InDrag == false)
            return;

        MoveDragRoot();
    }

    private void OnDragEnd()
    {
        if (m_InDrag)
        {
            // Released before finishing, so the bowl returns to m_BowTrans over 0.3 s.
            LeanTween.move(m_PourAnimation.gameObject, m_BowTrans.position, 0.3f);
        }

        m_InDrag = false;
    }

    private void ShowDragGuide()
    {
    }
}
