/*
 * Greys out every child Image while StoreData reports the configured scene as locked, and sets
 * them white once a store price-update signal shows it unlocked. Init runs from AddListeners right
 * after subscribing and caches both the images and the starting lock state.
 */
using UnityEngine;
using UnityEngine.UI;
using TabTale;

public class MapBuildLockStateController : GameView
{
	[SerializeField]
    private GameSceneID		m_SceneId;

    [Inject]
    public GameMainController m_MainCtrl
    {
        get;
        set;
    }

    [Inject]
	public StoreUpdatePriceSignal m_PriceUpdate
	{
		get;
		set;
	}

    private Image[]			mImages;
    private bool			mCurLockState;
	/// <summary>
	/// Grey tint used for the locked state. Unlocked images are set to Color.white.
	/// </summary>
	private Color			mColor = new Color32(180, 180, 180, 255);


    protected override void AddListeners()
    {
        base.AddListeners();
        m_PriceUpdate.AddListener(OnPriceUpdate);
		Init();
    }

    protected override void RemoveListeners()
    {
        m_PriceUpdate.RemoveListener(OnPriceUpdate);
        base.RemoveListeners();
    }

    private void Init()
    {
		mImages = transform.GetComponentsInChildren<Image>();
        mCurLockState = StoreData.Instance.IsSceneLocked(m_SceneId);
		// A scene that starts unlocked keeps its authored image colours until the lock state
		// changes.
		if (mCurLockState)
		{
			SetImagesColor(mColor);
        }
    }

    private void OnPriceUpdate()
    {
        CheckLocked();
    }

    private void CheckLocked()
    {
        bool tSceneLocked = StoreData.Instance.IsSceneLocked(m_SceneId);
        // Colours are touched only when the state differs from the cached one, so repeated signals
        // with no change do nothing.
        if (mCurLockState != tSceneLocked)
        {
            mCurLockState = tSceneLocked;
			if (mCurLockState)
			{
				SetImagesColor(mColor);
			}
			else
			{
				SetImagesColor(Color.white);
            }
        }
    }

	private void SetImagesColor(Color pColor)
	{
        foreach (Image tImg in mImages)
        {
			tImg.color = pColor;
        }
    }
}
