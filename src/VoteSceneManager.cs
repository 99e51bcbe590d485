/*
 * Controls the contest vote scene. Once loading has finished and no scene switch is running,
 * StartScene either starts voting with the player's cake or shows the cake-select popup. The next
 * signal and the next button then move m_Step from Vote through Skip to Result. In Result, the
 * next button leaves for the map. When the result popup closes, the next button is marked complete
 * and the replay popup opens. PlayEnd returns the player's cake to its original parent and hides
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;

public class VoteSceneManager : CCSceneBase
{
    /// <summary>
    /// Vote covers the voting phase, Skip covers the time while the results are being prepared, and
    /// Result applies once they are shown.
    /// </summary>
    private enum VoteStep
    {
        ChooseCake,
        Vote,
        Skip,
        Result
    }

    [SerializeField]
    private ContestVoteControl m_VoteControl;
    [SerializeField]
    private ContestResultControl m_ResultControl;
    [SerializeField]
    private VoteSelectCakePopup selectCakePopup;
    [SerializeField]
    private ContestResultCountdown m_CountDown;
    [SerializeField]
    private Transform m_CameraResult;
    public SceneNextButton m_NextButton;

    [Inject] public NextButtonStateSingal m_NextSingal { get; set; }    
    
    VoteStep m_Step = VoteStep.Vote;
    bool mSkipStep;
    Transform recordCakeParent;
    GameObject playerCake;
    public bool isDebugMode;

    protected override void AddListeners()
    {
        base.AddListeners();
        m_NextSingal.AddListener(OnNext);        
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_NextSingal.RemoveListener(OnNext);      
        // Resets the popup's selection to Map whenever the scene removes its listeners.
        selectCakePopup.CurSelectSceneId = GameSceneID.Map;
    }

    /// <summary>
    /// The cake taken for the contest goes back under its recorded parent, deactivated. Debug mode
    /// skips this, as does a cake that was never recorded.
    /// </summary>
    protected override void PlayEnd()
    {
        if (!isDebugMode && playerCake != null && recordCakeParent != null)
        {
            playerCake.transform.SetParent(recordCakeParent);
            playerCake.SetActive(false);
        }
        base.PlayEnd();
    }

    override protected void Start()
    {
        base.Start();
        // Both first-time flags together mark the first-time flow, which logs an analytics event
        // on entry.
        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow2)
        {
            CCFlurry.setFlurry("First_Time_Flow_4_Enter_Contest");
        }
    }

    public override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
        StartCoroutine(StartScene());
    }

    /// <summary>
    /// Only Next is handled. In Skip or Result it does nothing, so repeated Next presses cannot
    /// start ProcessShowResult twice.
    /// </summary>
    public void OnNext(NextButtonState state)
    {
        switch(state)
        { 
            case NextButtonState.Next:
                 
                if (m_Step == VoteStep.ChooseCake)
                {   
                    m_VoteControl.Play();
                    m_Step = VoteStep.Vote;
                }
                else if (m_Step == VoteStep.Vote)
                {                              
                    StartCoroutine(ProcessShowResult());
                }                                       

                break;
        }       
    }

    /// <summary>
    /// In Result the button leaves for the map; in any other step it acts like Next.
    /// </summary>
    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        if (button.ButtonID == GameButtonID.Scene_Next)
        {
            if (m_Step == VoteStep.Result)
            {
                GameMainController.EnterScene(GameSceneID.Map);                
            }
            else
            {
                OnNext(NextButtonState.Next);    
                mSkipStep = true;
            }                        
        }
    }

    /// <summary>
    /// Setting Skip first blocks re-entry through OnNext. The camera move runs for 1 s alongside
    /// the countdown and is not awaited. The left and right models each come from a separate
    /// GetModelByCategoryIndex call, and the middle model is the player's cake.
    /// </summary>
    IEnumerator ProcessShowResult()
    {        
        m_Step = VoteStep.Skip;
        m_NextButton.Hide();
        
        yield return StartCoroutine(m_VoteControl.SkipSteps());
        StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraResult, 1f, null, LeanTweenType.easeInOutQuad));
        yield return StartCoroutine( m_CountDown.Show() );

        m_ResultControl.leftModel = m_VoteControl.GetModelByCategoryIndex();
        m_ResultControl.middleModel = m_VoteControl.GetPlayersCake();
        m_ResultControl.rightModel = m_VoteControl.GetModelByCategoryIndex();

        m_Step = VoteStep.Result;
        m_ResultControl.Play();

        if (isDebugMode)
        {
            // In debug mode the middle model is scaled to a quarter of its size.
            m_ResultControl.middleModel.transform.localScale = Vector3.one * 0.25f;
        }
    }

    /// <summary>
    /// Waits frame by frame until GameMainController.sceneSwitchControl is null before choosing how
    /// the contest starts.
    /// </summary>
    IEnumerator StartScene()
    {        
        while (GameMainController.sceneSwitchControl != null)
        {
            yield return new WaitForEndOfFrame();
        }         

        // Cleared on every entry; only a choice to make a new cake sets it again.
        m_GameData.needCompleteCakeForVote = false;

        if (isDebugMode)
        {
            selectCakePopup.Play();
            // AddOnce runs the handler for a single dispatch of the popup's finished signal.
            selectCakePopup.selectCakeFinihsedSignal.AddOnce(delegate
            {
                if (selectCakePopup.CurSelectSceneId != GameSceneID.Map)
                {
                    m_GameData.voteSelectScene = selectCakePopup.CurSelectSceneId;
                    // In debug mode the birthday cake variant is chosen at random, with roughly
                    // even odds.
                    m_GameData.birthdayCakeIsPrincess = UnityEngine.Random.value > 0.5f;
                    m_VoteControl.Play();
                    m_Step = VoteStep.Vote;
                }
                else
                {
                    GameMainController.EnterScene(GameSceneID.Map);
                }
            });
            yield break;
        }
        var startContest = false;
        // The first-time flow skips the popup and votes with the player's current cake.
        if (m_Record.FirstTimeFlow && m_Record.FirstTimeFlow2)
        {
            startContest = true;
            playerCake = m_VoteControl.GetPlayersCake();

            if (playerCake != null)
            {
                recordCakeParent = playerCake.transform.parent;
            }

            m_VoteControl.Play();
            m_Step = VoteStep.Vote;
            yield break;
        }
        else
        {
            // Coming straight from a making scene also skips the popup and uses the cake just
            // made.
            if (m_GameData.lastSceneId == GameSceneID.BirthdayCake ||
                m_GameData.lastSceneId == GameSceneID.CupCake ||
                m_GameData.lastSceneId == GameSceneID.WeddingCake ||
                m_GameData.lastSceneId == GameSceneID.Drinks
                )
            {
                startContest = true;
                playerCake = m_VoteControl.GetPlayersCake();
                if (playerCake != null)
                {
                    recordCakeParent = playerCake.transform.parent;
                }
                m_VoteControl.Play();
                m_Step = VoteStep.Vote;
                yield break;
            }

            selectCakePopup.Play();
            selectCakePopup.selectCakeFinihsedSignal.AddOnce(delegate
            {
                // The ready-cake choice (popup index 4) votes with the existing cake.
                if (selectCakePopup.useReadyCake)
                {
                    startContest = true;
                    playerCake = m_VoteControl.GetPlayersCake();
                    CCFlurry.setContestMakeFood("Contest_Ready_Clicked" , playerCake.GetComponent<GameFoodInformation>().mSceneId);

                    if (playerCake != null)
                    {
                        recordCakeParent = playerCake.transform.parent;
                    }
                    m_VoteControl.Play();
                    m_Step = VoteStep.Vote;
                }
                else
                {
                    if (selectCakePopup.CurSelectSceneId != GameSceneID.Map)
                    {
                        CCFlurry.setContestMakeFood("Contest_Make_Food_Selected" , selectCakePopup.CurSelectSceneId);
                        CCFlurry.setContestMakeFood("Contest_Make_Food_Completed" , selectCakePopup.CurSelectSceneId);

                    }
                    // Any scene other than Map sends the player off to make that cake and flags
                    // that it must be finished for the vote. Choosing Map clears the flag and
                    // returns to the map.
                    m_GameData.needCompleteCakeForVote = selectCakePopup.CurSelectSceneId != GameSceneID.Map;
                    GameMainController.EnterScene(selectCakePopup.CurSelectSceneId);
                }
            });
        }        
    }

    protected override void OnPopupClosed(string popupkey)
    {
        base.OnPopupClosed(popupkey);
        // Only closing "contest_result_popup" marks the next button complete and opens
        // "vote_replay".
        if (popupkey == "contest_result_popup")
        {
            m_NextButton.SetState(NextButtonState.Complete);
            m_NextButton.PlayPingpong();
            GameMainController.Instance.ShowPopup("vote_replay");                         
        }
    }
}
