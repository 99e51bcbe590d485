/*
 * A cake selection button that, when unlocked, raises its own onClick and then the optional
 * unityEvents. When locked it returns without action if rewarded-ad locking is on and an ad is
 * ready; otherwise it opens the mini store popup.
 */
using UnityEngine.Events;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using TabTale.Publishing;

public class ContestSelectCakeButton : CCButton
{
	public UnityEvent unityEvents;
    public bool neverLock = false;

    private bool isLocked= false;

	public bool useRvLock = false;
	
	private bool rvIsReady = false;

    public GameObject getFreeUI;
    public GameObject lockUI;
	
	public int curCakeCategoryIndex;
    
    [Inject]
    public GameMainController mainController{get;set;}
    
    [Inject]
    public IRewardedAds rewardAds {get;set;}

    protected override void OnRegister()
    {
        base.OnRegister();
    }

    protected override void OnUnRegister()
    {
        lockUI = null;
        getFreeUI = null;
        base.OnUnRegister();
    }

    protected override void OnButtonClick()
    {
        // The click sound plays in every case, even when a locked button does nothing else.
        CCSound.Play(m_SoundType);
       
		if (isLocked)
        {
			if(useRvLock && rvIsReady){
	            return;
			}else{
				mainController.ShowPopup("Panel_MiniStore",IModalMaskType.NonMasked);
			}
        }
        else
        {
			onClick.Invoke(this);
            if (unityEvents != null)
            {
				unityEvents.Invoke();
            }
        }
    }
}
