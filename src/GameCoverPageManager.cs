/*
 * Runs the cover page scene. On start, a transition object is shown when there is no previous
 * scene, and the keep-transition signal is dispatched with true. The dressed cover character is
 * then created with a cake. After 0.1 s the signal is dispatched with false, the transition is
 * hidden and the start button animation plays. The next button enters the map, and leaving the
 * scene dispatches false on the more-apps signal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using TabTale.Zenmenia;
using TabTale;

public class GameCoverPageManager : CCSceneBase
{	
    private float tShadowOffsetY;
    [SerializeField] private GameObject mSceneTransition;
    [SerializeField] private Animation m_StartBtnAnim;

    
	#region IOC properties


    [Inject]
    public ShowOrHideMoreAppsSignal moreAppsSignal { get; set; }
    [Inject]
    public GameKeepTransitionSignal m_KeepSignal { get; set; }

    #endregion

    protected override void PlayStart()
    {
        // Only an entry with no previous scene shows the transition; KeepSignal checks the same
        // condition before hiding it.
        if (m_MainController.gameData.lastSceneId == GameSceneID.None && mSceneTransition != null)
        {
            mSceneTransition.SetActive(true);
        }

        CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.CoverPage);
        m_KeepSignal.Dispatch(true);
        base.PlayStart();

        LoadCharacter();
        // Dispatched again after the character has loaded; KeepSignal dispatches false 0.1 s
        // later.
        m_KeepSignal.Dispatch(true);

        StartCoroutine(KeepSignal());
    }

    IEnumerator KeepSignal()
    {
        yield return new WaitForSeconds(0.1f);
        m_KeepSignal.Dispatch(false);
        if (m_MainController.gameData.lastSceneId == GameSceneID.None && mSceneTransition != null)
        {
            mSceneTransition.SetActive(false);
        }
        m_StartBtnAnim.Play();
    }
    protected override void PlayEnd()
    {
        moreAppsSignal.Dispatch(false);
        base.PlayEnd();
    }

    protected override bool OnBackButtonPress()
    {
        backButtonService.DefaultBackButtonAction();                 
        // Returning true reports the back press as handled after the default action runs.
        return true;
    }

    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        if (button.ButtonID == GameButtonID.Scene_Next)
        {
            GameMainController.EnterScene(GameSceneID.Map);
        }
    }

    private void LoadCharacter()
    {   
        // The Cakegirl character is created under this scene, given the cover animator and clip,
        // and dressed from the character manager's saved dress.
        CCCharacterControl SceneModel = CCCharacterControl.CreateCharacter(GameCharacterID.Cakegirl, this.transform);
        SceneModel.Animation.SetAnimatorController("CoverGirlAnim");
        SceneModel.Animation.PlayAnimation(GameData.Instance.CA_CoverPage_CoverAnim);        
        m_CharacterManager.SetDress(SceneModel);
        SceneModel.Shadow.OffsetY = 0.01f;
        // The cake is parented to the character, so it moves with the model.
        var _cake = CCLoad.LoadGameObject("coverpagecake",SceneModel.transform);
    }
}
