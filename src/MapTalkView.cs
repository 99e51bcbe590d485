/*
 * Map greeting dialogue. In Awake it places the girl and a hidden speech bubble, sets the line of
 * text and starts the intro coroutine. In that coroutine the girl slides in first, then the bubble
 * moves and grows at the same time. Buttons are hooked up in OnRegister, and the back button
 * closes the modal and reloads the map scene.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using TabTale;
public class MapTalkView : GameView
{
    /// <summary>
    /// The talk kinds pass through initData's switch, but every case is empty. Every kind therefore
    /// gets the same text and animation.
    /// </summary>
    public enum MapTalkType
    {
        TalkBirthdayFirst = 0,
        TalkContest = 1,
        TalkBirthdaySecond = 2,
        TalkBirthdayScene = 3,
    }

    [SerializeField]
    private GameObject m_Girl;
    [SerializeField]
    private GameObject m_Talk;
    [SerializeField]
    private Text m_TalkTxt;

    private AppModalView _view;

    protected override void Awake()
    {
        base.Awake();
        _view = GetComponent<AppModalView>();

        // Awake always passes TalkBirthdayFirst.
        initData( MapTalkType.TalkBirthdayFirst);
    }

    private void initData(MapTalkType pType)
    {
        // These start positions pair with showTalk's targets. The girl goes from x = -155 to 155.
        // The bubble goes from (0, -68) at zero scale to (407, 42) at full scale.
        m_Girl.transform.transform.localPosition = new Vector3(-155.0f, 174.0f, 0.0f);

        m_Talk.transform.localPosition = new Vector3(0.0f, -68.0f, 0.0f);
        m_Talk.transform.localScale = Vector3.zero;

        switch (pType)
        {
            case MapTalkType.TalkBirthdayFirst:
                break;
            case MapTalkType.TalkContest:
                break;
            case MapTalkType.TalkBirthdaySecond:
                break;
            case MapTalkType.TalkBirthdayScene:
                break;
            default:
                break;
        }
        // The text is a fixed English string, set the same way for every talk kind.
        m_TalkTxt.text = "Today is my best friend's birthday.Can you help me bake a cake for him?"; 
        StartCoroutine(showTalk());
    }

    IEnumerator showTalk()
    {
        LeanTween.moveLocalX(m_Girl, 155.0f, GameDefinitions.s_AnimTime);

        yield return new WaitForSeconds(GameDefinitions.s_AnimTime);

        // The move and the scale share one duration, so the bubble grows as it travels and reaches
        // full size at its final spot.
        LeanTween.moveLocal(m_Talk, new Vector3(407.0f, 42.0f, 0.0f), GameDefinitions.s_AnimTime);
        LeanTween.scale(m_Talk, Vector3.one, GameDefinitions.s_AnimTime);

        yield return new WaitForSeconds(GameDefinitions.s_AnimTime);

        
    }

    #region Events
    protected override void OnRegister()
    {
        base.OnRegister();


        // Handlers are added with +=, so any handlers already on the buttons are kept.
        CCButton[] v_ButtonArray = GetComponentsInChildren<CCButton>();
        foreach (CCButton v in v_ButtonArray)
        {
            v.onClick+= OnButtonClick;
        }

    }

    protected override void OnUnRegister()
    {


        base.OnUnRegister();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {


        base.RemoveListeners();
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    private void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            // Scene_Back re-enters the map scene even though this dialogue already sits on the
            // map, so the scene is loaded again.
            case GameButtonID.Scene_Back:
                _view.Close();
                GameMainController.EnterScene(GameSceneID.Map);
                break;
        }
    }

    /// <summary>
    /// Closes the modal without changing scene, unlike the back button.
    /// </summary>
    private void selectRecipeFinished()
    {
        _view.Close();
    }

    #endregion
}
