/*
 * Popup that lists the current scene's recipes and plays an unlock effect by flying stars to a
 * recipe card. Awake blocks touch input. Show builds the cards and then lifts the block, either at
 * once or after the tutorial girl and her speech bubble have animated in. When a recipe is chosen,
 * the popup closes and the ingredients signal fires. In the first-time flow, the talk animates out
 * before that happens. Hiding the popup or pressing back sends the game to the map scene.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

using TabTale;
using TabTale.Zenmenia;

//选择配方界面
public class SelectRecipeView : CCPopupView
{
    #region const
   
    /// <summary>
    /// Resources path of the card prefab, loaded with Resources.Load and cloned once for each
    /// matching recipe.
    /// </summary>
    private const string recipeItemPrefabName = "ui/Obj - RecipeItem";

    /// <summary>
    /// Parent for the cards. The layout group arranges each child as it is added.
    /// </summary>
    public GridLayoutGroup mGridGroup ;
   
    #endregion

    #region dependence
    /// <summary>
    /// 选择配方完成
    /// </summary>
    [Inject]
    public SelectRecipeItemFinishedSignal selectRecipeItemFinished { get; set; }

    /// <summary>
    /// 游戏数据
    /// </summary>
    [Inject]
    public TabTale.Zenmenia.GameData gameData { get; set; }

    [Inject]
    public IngredientsSigin m_IngredientsSigin { get; set; }

    [Inject]
    public GameRecordStateModel m_Record { get; set; }

    [Inject]
    public UnlockRecipitemSignal unlockRecipitemSignal { get; set; }
    #endregion


    [SerializeField]
    private GameObject m_Girl;
    [SerializeField]
    private GameObject m_Talk;
    [SerializeField]
    private Text m_TalkTxt;

    /// <summary>
    /// Only its parent is used: new star images are created under that parent, so they start from
    /// the counter's area.
    /// </summary>
    [SerializeField]
    private GameObject mCountStar;

    protected override void Awake()
    {
        base.Awake();
        _view = GetComponent<AppModalView>();

        // Touch stays off until initData or showTalk turns it back on. This keeps the player from
        // tapping during setup or the intro tween.
        GameMainController.Instance.SetTouchEnable(false);
    }


    protected override float Show()
    {
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        initData();
        return 0.0f;
    }

    protected override float Hide()
    {
        // Hiding always leads to the map, whichever way the popup was closed.
        GameMainController.EnterScene(GameSceneID.Map);
        return 0.0f;
    }

    private void initData()
    {
        CCFlurry.setFlurry(CCFlurry.getFlurrySceneName(gameData.CurSceneID) + "_1_Recipe_Select_PopUp");

        foreach (RecipeItemData v in gameData.SceneRecipeItemDatas) {

            // SceneRecipeItemDatas holds recipes for every scene. Only those whose SceneId matches
            // the current scene get a card.
            if (v.SceneId == gameData.CurSceneID) {
                GameObject v_RecipeItemPerfab = Resources.Load(recipeItemPrefabName, typeof(GameObject)) as GameObject;

                GameObject v_RecipeItemGo = Object.Instantiate(v_RecipeItemPerfab) as GameObject;

                v_RecipeItemGo.transform.SetParent(mGridGroup.transform);
                // Cards are scaled to 0.8, because cloning does not keep a scale that fits the
                // grid.
                v_RecipeItemGo.transform.localScale = Vector3.one * 0.8f;

                v_RecipeItemGo.name = v.RecipeName;

                v_RecipeItemGo.GetComponent<RecipeItemView>().init(v);
            }
        }

        // The tutorial talk appears only when both first-time-flow flags are set and the scene is
        // BirthdayCake. In every other case touch comes back at once.
        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow3 && gameData.CurSceneID == GameSceneID.BirthdayCake)
        {
            m_TalkTxt.text = GameLocalization.Get("txt_firstflow_004");

            StartCoroutine(showTalk());

            CCFlurry.setFlurry("First_Time_Flow_9_BirthdayCake_Unlocked_Recipe");
        }
        else
        {
            GameMainController.Instance.SetTouchEnable(true); 
        }
    }

    IEnumerator showTalk()
    {
        // Waiting one frame lets the newly created cards lay out before the tween starts.
        yield return new WaitForEndOfFrame();

        // The girl starts at x = -230 and slides to 230, the mirror position. The bubble begins at
        // zero scale and pops in after she arrives.
        m_Girl.transform.transform.localPosition = new Vector3(-230.0f, 135.0f, 0.0f);

        m_Talk.transform.localScale = Vector3.zero;

        LeanTween.moveLocalX(m_Girl, 230.0f, GameDefinitions.s_AnimTime);

        yield return new WaitForSeconds(GameDefinitions.s_AnimTime);

        LeanTween.scale(m_Talk, Vector3.one, GameDefinitions.s_AnimTime).setEase(LeanTweenType.easeOutBack);

        CCSound.Play(GameAudioType.Thinkpop);


        // Touch stays off for another 0.5 s so the bubble's ease-out-back can settle.
        yield return new WaitForSeconds(0.5f);

        GameMainController.Instance.SetTouchEnable(true);

       
    }


    /// <summary>
    /// Plays the intro in reverse. The bubble shrinks, then the girl slides back to -230, and only
    /// after that does the popup close and the ingredients step begin.
    /// </summary>
    IEnumerator hideTalk()
    {
        yield return new WaitForEndOfFrame();

        LeanTween.scale(m_Talk, Vector3.zero, GameDefinitions.s_AnimTime).setEase(LeanTweenType.easeInBack);

        CCSound.Play(GameAudioType.Thinkpop);

        yield return new WaitForSeconds(GameDefinitions.s_AnimTime);

        LeanTween.moveLocalX(m_Girl, -230.0f, GameDefinitions.s_AnimTime);

        yield return new WaitForSeconds(GameDefinitions.s_AnimTime);
        _view.Close();
        m_IngredientsSigin.Dispatch();

        GameMainController.Instance.SetTouchEnable(true); 
    }

    #region Events
    protected override void OnRegister()
    {
        base.OnRegister();

        // Listening only while registered means the unlock effect can run only on a live popup.
        unlockRecipitemSignal.AddListener(UnlockRecipitem);
    }

    protected override void OnUnRegister()
    {
        unlockRecipitemSignal.RemoveListener(UnlockRecipitem);

        base.OnUnRegister();
    }

    private void UnlockRecipitem(RecipeItemView pItemData)
    {
        StartCoroutine(showUnlockRecipitemEffect(pItemData));
    }

    IEnumerator showUnlockRecipitemEffect(RecipeItemView pItemData)
    {
        // One star flies for each point of the recipe's price. With Price 3, stars launch at 0,
        // 0.2 and 0.4 s, and each takes 0.5 s to land.
        for (int i = 0; i < pItemData.mRecipeItemData.Price; i++)
        {
            GameObject tStar = CCLoad.LoadGameObject("Image_Star", mCountStar.transform.parent, true);
            tStar.GetComponent<StarMoveEffect>().flyStar(pItemData.mStar.position, 0.5f);
            yield return new WaitForSeconds(0.2f);
        }
        // The loop takes Price × 0.2 s, then this adds 0.3 s. For Price 3 that totals 0.9 s, the
        // moment the last star (launched at 0.4 s, flying 0.5 s) lands.
        yield return new WaitForSeconds(0.3f);

        pItemData.unlockItem();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        selectRecipeItemFinished.AddListener(selectRecipeFinished);
    }

    protected override void RemoveListeners()
    {
        selectRecipeItemFinished.RemoveListener(selectRecipeFinished);

        base.RemoveListeners();
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    protected override void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            case GameButtonID.Scene_Back:
                _view.Close();
                GameMainController.EnterScene(GameSceneID.Map);
                break;
        }
    }

    /// <summary>
    /// 开始制作
    /// </summary>
    private void selectRecipeFinished()
    {
        // This checks the same flags and scene as initData. When the talk was shown, the
        // talk-out animation runs before the popup closes and the ingredients signal fires.
        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow3 && gameData.CurSceneID == GameSceneID.BirthdayCake)
        {
            StartCoroutine(hideTalk());
        }
        else
        {
            // Close, dispatch, then re-enable touch: the same final order that hideTalk uses.
            _view.Close();
            m_IngredientsSigin.Dispatch();
            GameMainController.Instance.SetTouchEnable(true); 
        }
    }
    #endregion
}
