/*
 * The painting scene's manager. Its Character children are the pictures, in order; only the
 * picture at Character.currentCharacterIndex is shown. The picture-selection popup switches
 * pictures through ChangeCharacter, and the clear-page popup blanks the shown one. Its CCButton
 * children open the picture choice, the save popup and the clear-page popup (the others are the
 * scene base's), and a drag across the shown picture paints its page in m_PaintColor along the stroke.
 */
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;

public class GameManager : CCSceneBase
{
    [Inject]
    public GameShowSelectPicSignal m_ShowSelectPicSignal { get; set; }

    [Inject]
    public DragGestureSignal m_dragGestureSignal { get; set; }

    [SerializeField]
    private Color m_PaintColor;

    private Character[] m_Characters;
    private bool m_IsPainting;
    private Vector2 m_LastCoord;

    protected override void Awake()
    {
        base.Awake();
        m_Characters = GetComponentsInChildren<Character>(true);
    }

    protected override void Start()
    {
        base.Start();
        ChangeCharacter(Character.currentCharacterIndex);
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        m_dragGestureSignal.AddListener(OnSceneDrag);
    }

    protected override void RemoveListeners()
    {
        m_dragGestureSignal.RemoveListener(OnSceneDrag);
        base.RemoveListeners();
    }

    protected override void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
        case GameButtonID.Paint_Select:
            m_ShowSelectPicSignal.Dispatch();
            break;
        case GameButtonID.Paint_Save:
            m_MainController.ShowPopup("SavePaintPopup");
            break;
        case GameButtonID.Paint_Clean:
            m_MainController.ShowPopup("ClearPagePopup");
            break;
        default:
            base.OnButtonClick(button);
            break;
        }
    }

    /// <summary>
    /// Each move paints from the stroke's last point on the picture to the new one; the stroke
    /// ends when the finger lifts or leaves the picture.
    /// </summary>
    private void OnSceneDrag(DragGesture pDragGesture)
    {
        List<RaycastHit> hitList = CCCollider.GetHitList<Character>(pDragGesture.Position);
        if (pDragGesture.Phase == ContinuousGesturePhase.Ended || hitList.Count == 0)
        {
            m_IsPainting = false;
            return;
        }
        Vector2 coord = hitList[0].textureCoord;
        if (!m_IsPainting)
        {
            m_IsPainting = true;
            m_LastCoord = coord;
        }
        hitList[0].collider.GetComponent<Character>().Paint(m_LastCoord, coord, m_PaintColor);
        m_LastCoord = coord;
    }

    /// <summary>
    /// An index past the pictures falls back to the first one.
    /// </summary>
    public void ChangeCharacter(int pIndex)
    {
        if (pIndex < 0 || pIndex >= m_Characters.Length)
        {
            pIndex = 0;
        }
        Character.currentCharacterIndex = pIndex;
        for (int i = 0; i < m_Characters.Length; i++)
        {
            m_Characters[i].gameObject.SetActive(i == pIndex);
        }
    }

    public void CleanCurrentCharacterScreen()
    {
        if (Character.currentCharacterIndex < m_Characters.Length)
        {
            m_Characters[Character.currentCharacterIndex].Clean();
        }
    }
}
