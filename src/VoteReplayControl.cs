/*
 * A popup that offers a return to the map or a contest replay. The replay is gated by a
 * VotereplayButtonState, which shows a rewarded video while locked and enters the contest once
 * released. Every scene change closes the popup first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TabTale;
using TabTale.Zenmenia;
using strange.extensions.signal.impl;

public class VoteReplayControl : CCPopupView
{
    [SerializeField] private VotereplayButtonState m_ReplayState;

    protected override void Awake()
    {
        base.Awake();
        // The state control calls this after a successful rewarded video unlocks the replay.
        m_ReplayState.action_OnReleased = ((ButtonStateControl t)
            =>
        {
            EnterScene(GameSceneID.Contest);
        });
    }

    protected override void OnButtonClick(CCButton button)
    {
        base.OnButtonClick(button);
        if (button.ButtonID == GameButtonID.Popup_Sure)
            EnterScene(GameSceneID.Map);  
        else if (button.ButtonID == GameButtonID.Contest_Replay)
        {
            if (m_ReplayState.IsLocked)
            {
                // If the replay is locked and no video is ready, the click does nothing.
                if(m_ReplayState.IsRvReady)
                {
                    m_ReplayState.ShowRV();
                }
            }
            else
            {
                EnterScene(GameSceneID.Contest);
            }
        }
            
    }

    private void EnterScene(GameSceneID ID)
    {
        ClosePopup(() =>
        {
            GameMainController.EnterScene(ID);
        });
    }
   
}
