/*
 * Shows one recipe entry in the picker and turns taps on it into either a selection or a star
 * unlock. init stores the data and applies first-time-flow restrictions, then fills the icon,
 * name, price and lock state. The order matters because initIcon greys the icon based on canClick.
 * Tapping an unlocked entry sets gameData.CurRecipeItemId and dispatches
 * SelectRecipeItemFinishedSignal. Tapping a locked entry dispatches UnlockRecipitemSignal with
 * this view when enough stars are held, and otherwise opens the star store. unlockItem spends the
 * stars, records the unlock, then selects the recipe after a one-second effect.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TabTale;

public class RecipeItemView : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public Image mRecipeItemIcon;
    
    public GameObject mLockekObj;

    public GameObject mGetFreeObj;

    public Text mRecipeItemName;

    public Text mPrice;

    public GameObject mPriceObj;

    public Transform mStar;

    public RecipeItemData mRecipeItemData;

    /// <summary>
    /// True when the data is not locked or the record lists the recipe as unlocked; set by
    /// initLockStatus and read by OnPointerClick.
    /// </summary>
    private bool mIsUnlocked;

    private bool mIsRvReady;

    public bool canClick = true;

    /// <summary>
    /// Base scale captured in init; press scaling multiplies this value rather than the current
    /// scale, so repeated presses do not compound.
    /// </summary>
    private Vector3 mLocalScale = Vector3.one;

    [Inject]
    public GamePluginManager pluginManager { get; set; }

    [Inject]
    public TabTale.Zenmenia.GameData gameData { get; set; }

    [Inject]
    public SelectRecipeItemFinishedSignal selectRecipeItemFinished { get; set; }

    [Inject]
    public TabTale.Zenmenia.GameRecordStateModel m_Record { get; set; }

    [Inject]
    public GameMainController mainController { get; set; }

    [Inject]
    public UnlockRecipitemSignal unlockRecipitemSignal { get; set; }

    protected override void OnRegister()
    {
        base.OnRegister();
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

    // Use this for initialization
    public void init(RecipeItemData pRecipeItemData)
    {
        mLocalScale = transform.localScale;
        mRecipeItemData = pRecipeItemData;
        // At this stage the normal and princess birthday cakes are disabled and the chocolate one
        // gets a hand pointer; canClick is never set back to true in this class.
        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow1)
        {
            if (mRecipeItemData.RecipeId == RecipeItemId.BirthdayCake_Normal || mRecipeItemData.RecipeId == RecipeItemId.BirthdayCake_Princess)
            {
                canClick = false;
            }
            if (mRecipeItemData.RecipeId == RecipeItemId.BirthdayCake_Chocolate)
            {
                CCGuideManager.Create(transform).ShowHandClick(transform.position);
            }
        }

        // The later stage disables normal and chocolate and points at princess; if both stages are
        // flagged, all three birthday cakes become unclickable.
        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow3)
        {
            if (mRecipeItemData.RecipeId == RecipeItemId.BirthdayCake_Normal || mRecipeItemData.RecipeId == RecipeItemId.BirthdayCake_Chocolate)
            {
                canClick = false;
            }
            if (mRecipeItemData.RecipeId == RecipeItemId.BirthdayCake_Princess)
            {
                CCGuideManager.Create(transform).ShowHandClick(transform.position);
            }
        }

        // Must follow the checks above, since initIcon dims the icon to half grey when canClick is
        // false.
        initIcon();
        mRecipeItemName.text = mRecipeItemData.RecipeName;
        mPrice.text = mRecipeItemData.Price.ToString();
        initLockStatus();
    }

    private void initIcon()
    {
        if (mRecipeItemData == null 
            || mRecipeItemData.RecipeIconPath == null)
        {
            return;
        }

        string pSpritePath = mRecipeItemData.RecipeIconPath;
        Sprite pSprite = new Sprite();
        Texture2D pTexture2d = Resources.Load(pSpritePath, typeof(Texture2D)) as Texture2D;
        // Uses the whole texture with a bottom-left pivot; a 256 by 128 texture gives the rect (0,
        // 0, 256, 128).
        pSprite = Sprite.Create(pTexture2d
            , new Rect(0f
            , 0f, pTexture2d.width, pTexture2d.height)
            , Vector2.zero);
        mRecipeItemIcon.sprite = pSprite;

        if (canClick)
        {
            mRecipeItemIcon.color = Color.white;
        }
        else
        {

            mRecipeItemIcon.color = new Color(0.5f, 0.5f, 0.5f);
        }

        // Resizes the image to the sprite's pixel size, so layout follows the texture dimensions.
        mRecipeItemIcon.SetNativeSize();
    }

    private void initLockStatus()
    {
        mIsUnlocked = !mRecipeItemData.Locked;
        if (!mIsUnlocked)
        {
            // A locked entry counts as unlocked once the record holds its RecipeId, so stars are
            // spent only once per recipe.
            mIsUnlocked = m_Record.IsUnlockRecipeitem(mRecipeItemData.RecipeId);
        }

        if (mIsUnlocked)
        {
            mPriceObj.SetActive(false);
        }
        else
        {
            mPriceObj.SetActive(true);
        }
    }

    public void OnPointerDown (PointerEventData eventData)
    {
        OnButtonPress (true);
    }

    public void OnPointerUp (PointerEventData eventData)
    {
        OnButtonPress (false);
    }


    protected virtual void OnButtonPress (bool press)
    {
        if (!canClick)
        {
            return;
        }
        // With a stored scale of (1, 1, 1), a press gives (1.1, 1.1, 1.1) and release restores (1,
        // 1, 1).
        float f = press ? 1.1f : 1f;
        transform.localScale = mLocalScale * f;
    }

    public void unlockItem()
    {
        StartCoroutine (showUnlockItemEffect());
    }

    private IEnumerator showUnlockItemEffect()
    {
        // Stars are spent before the effect plays, so 30 stars and a price of 10 leave 20;
        // initLockStatus then hides the price.
        m_Record.StarCount = m_Record.StarCount - mRecipeItemData.Price;
        m_Record.setUnlockRecipeitem(mRecipeItemData.RecipeId);
        initLockStatus();
        CCLoad.LoadGameObject("particle_getfree", transform, true);
        CCSound.Play(GameAudioType.Button_Released);
        // The recipe is selected and the selection signal sent only after a one-second pause for
        // the particle effect.
        yield return new WaitForSeconds(1f);
        gameData.CurRecipeItemId = mRecipeItemData.RecipeId;
        selectRecipeItemFinished.Dispatch();

        CCFlurry.setStarRecipe("Stars_Unlocked_Recipe_Impression", gameData.CurSceneID, mRecipeItemData.RecipeName);
        CCFlurry.setStarRecipe("Stars_Unlocked_Recipe_Clicked", gameData.CurSceneID, mRecipeItemData.RecipeName);

        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow3 && gameData.CurSceneID == GameSceneID.BirthdayCake)
        {
            CCFlurry.setFlurry("First_Time_Flow_10_BirthdayCake_Selected_Unlocked_Recipe");
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!canClick)
        {
            return;
        }
        CCSound.Play(GameAudioType.Button_Normal);
        if (!mIsUnlocked)
        {
            CCFlurry.setRecipeSelected(CCFlurry.getFlurrySceneName(gameData.CurSceneID) + "_2_Locked_Recipe_Selected", mRecipeItemData.RecipeName);

            CCFlurry.setStarRecipe("Stars_Locked_Recipe_Clicked", gameData.CurSceneID, mRecipeItemData.RecipeName);

            // A price equal to the star count is enough, so 10 stars take the unlock path for a
            // 10-star recipe.
            if (mRecipeItemData.Price <= m_Record.StarCount)
            {
                // Touch is disabled through GameMainController before the unlock signal carries
                // this view to its handler.
                GameMainController.Instance.SetTouchEnable(false);
                unlockRecipitemSignal.Dispatch(this);
                
            }
            else
            {
                // Stores the wanted RecipeId in gameData before the star store popup opens.
                gameData.mClickUnlockStarRecipeItemId = mRecipeItemData.RecipeId;
                mainController.ShowPopup ("Panel_StarStore");
            }
        }
        else
        {
            CCFlurry.setRecipeSelected(CCFlurry.getFlurrySceneName(gameData.CurSceneID) + "_2_Unlocked_Recipe_Selected", mRecipeItemData.RecipeName);

            GameMainController.Instance.SetTouchEnable(false);
            gameData.CurRecipeItemId = mRecipeItemData.RecipeId;
            selectRecipeItemFinished.Dispatch();
        }
    }
}
