/*
 * A signal and command that open "RateUsPopup" through GameMainController unless the service's
 * NeverShow is set. The cast needs the bound IRateUsService to be a RateUsService; otherwise it
 * throws InvalidCastException.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using TabTale;

/// <summary>
/// Game show rate us.
/// </summary>
public class GameShowRateUsSignal : Signal
{

}
public class GameShowRateUsCommand : Command
{
    [Inject]
    public IModalityManager modalityManager { get; set; }

    [Inject]
    public IRateUsService rateUsService { get; set; }

    [Inject]
    public GameMainController m_MainCtrl { get; set; }

    public override void Execute()
    {
        RateUsService  mService = (RateUsService)rateUsService;
        if (mService.NeverShow)
        {
            return;
        }

        m_MainCtrl.ShowPopup("RateUsPopup");
    }
}
