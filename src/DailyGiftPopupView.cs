/*
 * On Start, marks the daily gift popup as shown, so DailySceneLockData.GetPopEnable stays false
 * until the next SaveTime. Until guide step three is recorded as finished, the Later button is
 * hidden and Go is centred. The static canGoMain starts as the inverse of FirstFlowFinished and
 * becomes true when Sure is clicked.
 */
using TabTale;
using strange.extensions.signal.impl;
using UnityEngine;
using TabTale.CommonPlugins;

public class DailyGiftPopupView : CCPopupView
{
    [Inject]
    public TabTale.Zenmenia.GameRecordStateModel m_Record { get; set; }

    [SerializeField]
    private GameObject m_LaterBtn;

    [SerializeField]
    private GameObject m_GoBtn;

    public static bool canGoMain = false;

    protected override void Start()
    {
        base.Start();
        DailySceneLockData.Instance.SetPopShowed();
  
        if (!TabTale.Zenmenia.GameData.Instance.recordStateModel.GetBool("first_guide_step_003_finished"))
        {
            m_LaterBtn.SetActive(false);
            m_GoBtn.transform.localPosition = Vector3.zero;
        }
        canGoMain = !CCBehavior.FirstFlowFinished;
    }

    protected override void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            case GameButtonID.Popup_Sure:
                canGoMain = true;
                ClosePopup();
                break;
        }
    }
}
