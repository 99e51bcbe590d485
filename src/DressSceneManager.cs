/*
 * Runs the dress-up scene: it puts the shared main character at the origin with the dress-up
 * animator, places the main camera at its far point, and gives the character and the serialized
 * scene type to the child DressUIControl. Injected signals join the two sides. Drag gestures
 * either turn the character or slide the camera up and down, and pinch gestures move the camera
 * between a far and a near point. Category and item signals from the UI turn the character toward
 * the camera, tween the camera, or play a look animation. AddListeners and RemoveListeners handle
 * the same five signals and must stay paired.
 */
using strange.extensions.command.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;

public class DressSceneManager : CCSceneBase
{
    /// <summary>
    /// Vertical band for the camera. At the near zoom point y may range from 0.35 to 0.65, and
    /// CheckCameraPosY narrows the band toward the far point's y as the camera pulls back.
    /// </summary>
    private const float Drag_Max_Y = 0.65f;
    private const float Drag_Min_Y = 0.35f;
    private GameSceneID m_SceneID = GameSceneID.Dress;
    private CCCharacterControl m_CharacterControl;
    private Transform m_MainCamera;
    private DressCategory m_CurCategory;
    /// <summary>
    /// Far and near ends of the pinch zoom path. Pinch keeps each axis between them, and their
    /// difference is the zoom direction.
    /// </summary>
    private Vector3 m_CameraFarPos = new Vector3(-0.061f, 0.592f, 1.404f);
    private Vector3 m_CameraNearPos = new Vector3(-0.061f, 0.51f, 0.92f);
    /// <summary>
    /// Camera target tweened to when the Shoes category is chosen.
    /// </summary>
    private Vector3 m_Camera_Pos_Shoes = new Vector3(-0.061f, 0.35f, 0.92f);
    private DressUIControl m_DressUIControl;
    private DressAnimationData aniData;
    private CCCharacterAnimation mAnimCtrl;

    /// <summary>
    /// Passed to DressUIControl.InitCategory, which picks the category tabs from it.
    /// </summary>
    [SerializeField]
    private DressType m_SceneType = DressType.Cakegirl;

    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }

    [Inject]
    public PinchGestureSignal pinchGestureSignal { get; set; }

    [Inject]
    public DressSceneChangeDress dressChange
    {
        get;
        set;
    }

    [Inject]
    public DressSceneCategoryBtnClick dressCategoryClick
    {
        get;
        set;
    }

    [Inject]
    public DressResetCharPos resetCharPos
    {
        get;
        set;
    }

    /// <summary>
    /// Far minus near, which is (0, 0.082, 0.484); pinch moves the camera along it. The origin
    /// position and angles are captured once at init and restored for every category except Shoes.
    /// </summary>
    Vector3 m_CameraMoveDir;
    Vector3 m_CameraOriginPos;
    Vector3 m_CameraOriginAngles;

    protected override void Start()
    {
        base.Start();
    }

    protected override void PlayStart()
    {
        base.PlayStart();
        // InitCharacter must run first because it sets m_CharacterControl, which the UI control
        // then receives.
        InitCharacter();

        m_DressUIControl = GetComponentInChildren<DressUIControl>();
        m_DressUIControl.SetCharacter(m_CharacterControl);
        m_DressUIControl.InitCategory(m_SceneType);
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        // DressUIControl dispatches dressCategoryClick after each list refresh, dressChange when
        // an item is worn, and resetCharPos on every item click.
        dragGestureSignal.AddListener(OnSceneDrag);
        pinchGestureSignal.AddListener(OnScenePinch);
        dressCategoryClick.AddListener(OnCategoryBtnClick);
        dressChange.AddListener(PlayAnim);
        resetCharPos.AddListener(ResetCharacter);
    }

    protected override void RemoveListeners()
    {
        dragGestureSignal.RemoveListener(OnSceneDrag);
        pinchGestureSignal.RemoveListener(OnScenePinch);
        dressCategoryClick.RemoveListener(OnCategoryBtnClick);
        dressChange.RemoveListener(PlayAnim);
        resetCharPos.RemoveListener(ResetCharacter);
        base.RemoveListeners();
    }

    private void InitCharacter()
    {
        m_CharacterManager.MainCharacter.SetActive(true);
        m_CharacterControl = m_CharacterManager.MainCharacter;

        aniData = new DressAnimationData();
        mAnimCtrl = m_CharacterControl.Animation;

        // Dress-up animator with auto switching on; SwitchAnimation is called once right away to
        // start playback.
        mAnimCtrl.SetAnimatorController("dressupAnim");
        mAnimCtrl.SetAnimationData(aniData);
        mAnimCtrl.SetAutoSwithEnable(true);
        mAnimCtrl.SwitchAnimation();

        // Character stands at the world origin with zero rotation; ResetCharacter later turns it
        // toward the camera.
        m_CharacterControl.transform.position = new Vector3(0, 0, 0);
        m_CharacterControl.transform.localEulerAngles = new Vector3(0, 0, 0);

        m_MainCamera = Camera.main.transform;
        // Same values as m_CameraFarPos, so the scene starts fully zoomed out, and the pose
        // captured below is where non-Shoes categories return.
        m_MainCamera.localPosition = new Vector3(-0.061f, 0.592f, 1.404f);
        m_CameraMoveDir = m_CameraFarPos - m_CameraNearPos;
        m_CameraOriginPos = m_MainCamera.position;
        m_CameraOriginAngles = m_MainCamera.eulerAngles;
    }

    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
    }

    protected override void PlayEnd()
    {
        base.PlayEnd();
        // Clears any drag rotation before the scene ends.
        m_CharacterControl.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Gestures that start over this collider, as seen from the UI camera, are ignored until they
    /// end.
    /// </summary>
    [SerializeField]
    private Collider m_UICollider;

    /// <summary>
    /// Shared by drag and pinch; set at Started and cleared at Ended.
    /// </summary>
    bool isUGUITouched = false;

    private void OnSceneDrag(DragGesture pDragGesture)
    {
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                isUGUITouched = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider);

                // The axis with the larger first delta picks the mode for the whole gesture:
                // horizontal turns the character, vertical slides the camera.
                m_IsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
                if (m_IsDragRotating)
                {
                    // Stops any running character tween, such as the turn from ResetCharacter, so
                    // it doesn't override the drag.
                    CCAction.Stop(m_CharacterControl.gameObject);
                }

                if (!isUGUITouched)
                {
                    // Stops camera tweens from a category change so the gesture takes over.
                    CCAction.Stop(Camera.main.gameObject);
                }

                break;
            case ContinuousGesturePhase.Updated:

                if (!isUGUITouched)
                {
                    if (m_IsDragRotating)
                    {
                        // Yaw is 0.3 degrees per unit of horizontal delta, reversed: DeltaMove.x =
                        // 10 turns the character -3 degrees about Y.
                        m_CharacterControl.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.3f, 0);
                    }
                    else
                    {
                        DragCamera(pDragGesture.DeltaMove.y);
                    }
                }

                break;
            case ContinuousGesturePhase.Ended:
                isUGUITouched = false;
                break;
        }
    }

    /// <summary>
    /// Chosen at drag start and kept until the next drag starts.
    /// </summary>
    private bool m_IsDragRotating = false;

    private void OnScenePinch(PinchGesture pPinchGesture)
    {
        switch (pPinchGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                isUGUITouched = CCCollider.IsTouchCollider(GameMainController.UICamera, m_UICollider);
                if (!isUGUITouched)
                {
                    CCAction.Stop(Camera.main.gameObject);
                }

                break;
            case ContinuousGesturePhase.Updated:

                if (!isUGUITouched)
                {
                    Vector3 pNearPos = GetNearPos();
                    Vector3 pEndPos = m_MainCamera.transform.localPosition;
                    // Positive Delta moves toward the near point. Example: Delta 10 and deltaTime
                    // 0.02 give a factor of 0.03, which is an offset of (0, 0.00246, 0.01452)
                    // toward near.
                    pEndPos -= m_CameraMoveDir * pPinchGesture.Delta * Time.deltaTime * 0.15f;
                    // Each axis is held between near and far; x is -0.061 at both, so it stays
                    // fixed.
                    pEndPos.x = CheckValue(pEndPos.x, pNearPos.x, m_CameraFarPos.x);
                    pEndPos.y = CheckValue(pEndPos.y, pNearPos.y, m_CameraFarPos.y);
                    pEndPos.z = CheckValue(pEndPos.z, pNearPos.z, m_CameraFarPos.z);
                    m_MainCamera.transform.position = pEndPos;

                    // Then y is narrowed to the band allowed at the new depth.
                    CheckCameraPosY();
                }

                break;
            case ContinuousGesturePhase.Ended:
                isUGUITouched = false;
                break;
        }
    }

    /// <summary>
    /// Clamps value between x and y in whichever order they come; CheckValue(1.5, 0.92, 1.404)
    /// returns 1.404.
    /// </summary>
    float CheckValue(float value, float x, float y)
    {
        float min;
        float max;
        if (x > y)
        {
            min = y;
            max = x;
        }
        else
        {
            min = x;
            max = y;
        }
        value = Mathf.Clamp(value, min, max);
        return value;
    }

    private void DragCamera(float DeltaY)
    {
        float afterPosY = m_MainCamera.transform.position.y;
        // A vertical drag moves only y, by DeltaY * deltaTime * 0.08, and then the depth-dependent
        // clamp applies.
        afterPosY -= DeltaY * Time.deltaTime * 0.08f;

        CCPosition.Set_Y(m_MainCamera.transform, afterPosY);

        CheckCameraPosY();
    }

    void CheckCameraPosY()
    {
        // moveMultiple is 0 at the far z and 1 at the near z. At far: max = 0.65 - 0.058 = 0.592
        // and min = 0.592, so y is pinned. At near: max 0.65, min 0.35. Halfway (z 1.162, 0.5):
        // max 0.621, min 0.471.
        float moveMultiple = (m_CameraFarPos.z - m_MainCamera.transform.position.z) / (m_CameraFarPos.z - m_CameraNearPos.z);
        float value = m_MainCamera.transform.position.y;
        float minDis = Drag_Max_Y - Drag_Min_Y;
        float max = Drag_Max_Y - (1 - moveMultiple) * (Drag_Max_Y - m_CameraFarPos.y);
        float min = max - minDis * moveMultiple;
        value = Mathf.Clamp(value, min, max);
        CCPosition.Set_Y(m_MainCamera.transform, value);
    }

    private Vector3 GetNearPos()
    {
        return m_CameraNearPos;
    }

    private void OnCategoryBtnClick(DressCategory type)
    {
        ResetCameraAndCharaceter(type);
    }

    /// <summary>
    /// Turns the character about Y only, to face the camera. The camera position is flattened to
    /// the character's height before LookRotation, and the turn is tweened over 0.5 s.
    /// </summary>
    void ResetCharacter()
    {
        Vector3 dir = m_MainCamera.position;
        dir.y = m_CharacterControl.transform.position.y;

        Quaternion quaternion = Quaternion.LookRotation(dir - m_CharacterControl.transform.position);
        CCAction.RotateTo(m_CharacterControl.gameObject, quaternion.eulerAngles, 0.5f, LeanTweenType.linear);
    }

    /// <summary>
    /// Runs after each category list refresh. The move direction is recomputed as far minus near,
    /// and the character turns to face the camera. The camera then tweens to the shoes view, or
    /// back to its starting position and angles; the Shoes branch does not tween the angles.
    /// </summary>
    private void ResetCameraAndCharaceter(DressCategory type)
    {
        m_CurCategory = type;

        ResetCameraDir();

        Vector3 dir = m_MainCamera.position;
        dir.y = m_CharacterControl.transform.position.y;

        Quaternion quaternion = Quaternion.LookRotation(dir - m_CharacterControl.transform.position);
        CCAction.RotateTo(m_CharacterControl.gameObject, quaternion.eulerAngles, 0.5f, LeanTweenType.linear);

        if (type == DressCategory.Shoes)
        {
            CCAction.Move(Camera.main.gameObject, m_Camera_Pos_Shoes, 0.5f, LeanTweenType.linear);
        }
        else
        {
            CCAction.Move(Camera.main.gameObject, m_CameraOriginPos, 0.5f, LeanTweenType.linear);
            CCAction.RotateTo(Camera.main.gameObject, m_CameraOriginAngles, 0.5f, LeanTweenType.linear);
        }
    }

    private void ResetCameraDir()
    {
        m_CameraMoveDir = m_CameraFarPos - GetNearPos();
    }

    /// <summary>
    /// Picks a look animation by category group; categories not listed here play nothing.
    /// </summary>
    private void PlayAnim(DressCategory category)
    {
        switch (category)
        {
            case DressCategory.Dress:
            case DressCategory.Top:
            case DressCategory.Apron:
                mAnimCtrl.PlayAnimation(GameData.Instance.CA_Dress_LookClothe);
                break;
            case DressCategory.Bottom:
            case DressCategory.Shoes:
                mAnimCtrl.PlayAnimation(GameData.Instance.CA_Dress_LookShoes);
                break;
            case DressCategory.Hat:
            case DressCategory.Headwear:
                mAnimCtrl.PlayAnimation(GameData.Instance.CA_Dress_LookHair);
                break;
        }
    }

    protected override bool OnBackButtonPress()
    {
        return base.OnBackButtonPress();
    }
}
