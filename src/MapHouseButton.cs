/*
 * A map button for one scene that dims its two house images to grey (180, 180, 180) while
 * StoreData reports the scene locked. The lock state is read when listeners are added and again on
 * each store price update signal. Setting scenceUnClick dims the images as well; they return to
 * white only when the scene is neither locked nor marked unclickable.
 */
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

public class MapHouseButton : CCButton 
{
    [SerializeField]
    private GameSceneID m_SceneID;
    [SerializeField]
    private UnityEngine.UI.Image[] mHouseImages;
    private bool mSceneLocked;
	private bool mScenceUnClick;
    private Color32 maskColor = new Color32(180, 180, 180, 255);
    private Color32 normalColor = Color.white;

    [Inject]
    public GameMainController m_MianCtrl { get; set; }
    [Inject]
    public StoreUpdatePriceSignal m_StoreUpdate { get; set; }

    protected override void AddListeners()
    {
        base.AddListeners();
        this.m_StoreUpdate.AddListener(OnPriceUpdata);
        OnPriceUpdata();
    }

    protected override void RemoveListeners()
    {
        this.m_StoreUpdate.RemoveListener(OnPriceUpdata);
        base.RemoveListeners();
    }
    public GameSceneID sceneId 
    {
        get { return this.m_SceneID; }
    }
    private bool GetSceneLockStatus(GameSceneID pSceneID)
    {
        return StoreData.Instance.IsSceneLocked(pSceneID);
    }

    private void OnPriceUpdata()
    {
        mSceneLocked = this.GetSceneLockStatus(this.m_SceneID);
        if (mSceneLocked)
        {
            mHouseImages[0].color = maskColor;
            mHouseImages[1].color = maskColor;
        }
        else 
        {
            mHouseImages[0].color = normalColor;
            mHouseImages[1].color = normalColor;
        }
    }

	public bool scenceUnClick
	{
		get { return mScenceUnClick; }
		set { 
			mScenceUnClick = value;
			mHouseImages[0].color = (mScenceUnClick || mSceneLocked)?maskColor:normalColor;
			mHouseImages[1].color = (mScenceUnClick || mSceneLocked)?maskColor:normalColor;
		}
	}
}
