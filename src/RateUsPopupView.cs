/*
 * A rate-us popup with a toggled ask option. Sure reports Rate with true, Close reports Close with
 * the current toggle, and both then close the popup. RateUs_Ask flips the toggle, and any other
 * button goes to the base handler.
 */
using TabTale;
using strange.extensions.signal.impl;
using UnityEngine;

public class RateUsPopupView : CCPopupView
{
    [Inject]
    public IRateUsService rateUsService { get; set; }

    [SerializeField]
    private GameObject m_AskTrue;

    [SerializeField]
    private GameObject m_AskFalse;

    private bool mAskStatus;
    private RateUsService mRateUsService;

    protected override void OnRegister()
    {
        base.OnRegister();
        TabTale.Zenmenia.GameData.Instance.ClearRateusLimitData();
        // Assigning through the property shows the default false state on the two toggle objects.
        askStatus = mAskStatus;
        mRateUsService = (RateUsService)rateUsService;
    }

    protected override void OnButtonClick(CCButton button)
    {
        switch (button.ButtonID)
        {
            case GameButtonID.Popup_Sure:
                mRateUsService.DialogResultEvent(RateUsDialogResult.Rate, true);
                ClosePopup();
                break;
            case GameButtonID.Popup_Close:
                mRateUsService.DialogResultEvent(RateUsDialogResult.Close, mAskStatus);
                ClosePopup();
                break;
            case GameButtonID.RateUs_Ask:
                askStatus = !mAskStatus;
                break;
            default:
                base.OnButtonClick(button);
                break;
        }
    }

    private bool askStatus
    {
        get { return mAskStatus; }
        // Keeps m_AskTrue and m_AskFalse opposite; change mAskStatus only through here so the
        // display follows it.
        set
        {
            mAskStatus = value;
            m_AskTrue.SetActive(value);
            m_AskFalse.SetActive(!value);
        } 
    }
}
