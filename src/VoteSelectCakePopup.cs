/*
 * A popup where the player picks which cake to enter in the vote. Showing and hiding are done by
 * scaling. Start collapses everything to zero. Play restores the popup, slides the title down and
 * pops the buttons in. SelectCakeByIndex stores the choice in CurSelectSceneId and useReadyCake,
 * animates everything out and dispatches selectCakeFinihsedSignal when the title tween ends.
 * sheidlUI is scaled up during each title tween and collapsed when it finishes.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine.UI;

/// <summary>
/// 投票界面，选择自己的蛋糕界面弹窗
/// </summary>
public class VoteSelectCakePopup : GameView
{
    public GameObject selectCakeGrayBg;
    public GameObject[] selectCakeButtons;
    public GameObject titleUI;
    public GameObject sheidlUI;
    /// <summary>
    /// Listeners read CurSelectSceneId and useReadyCake when this fires; VoteSceneManager
    /// subscribes with AddOnce.
    /// </summary>
    public Signal selectCakeFinihsedSignal = new Signal();

    [Inject] public GameData gameData {get;set;}

    protected override void OnRegister()
    {
        base.OnRegister();
    }

    public bool useReadyCake { get; set; }

    void Start()
    {
        transform.localScale = Vector3.zero;
        selectCakeGrayBg.transform.localScale = Vector3.zero;
        for (int i = 0; i < selectCakeButtons.Length; i++)
        {
            selectCakeButtons[i].transform.localScale = Vector3.zero;
        }

        // Y 450 is the hidden title position; the title slides to 305 when shown and back to 450
        // when closing.
        titleUI.transform.localPosition = Vector3.up * 450;
        titleUI.transform.parent.localScale = Vector3.zero;
        sheidlUI.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// The signal and the button references are cleared when the view is unregistered.
    /// </summary>
    protected override void OnUnRegister()
    {
        selectCakeFinihsedSignal = null;
        selectCakeGrayBg = null ;
        for (int i = 0; i < selectCakeButtons.Length; i++)
        {
            selectCakeButtons[i] = null;
        }
 
        base.OnUnRegister();
    }

    public void Play()
    {
        transform.localScale = Vector3.one;
        selectCakeGrayBg.transform.localScale = Vector3.one;
        ShowCakeSelectPanel();
    }

    public void ShowCakeSelectPanel()
    {
        sheidlUI.transform.localScale = Vector3.one;
        titleUI.transform.parent.localScale = Vector3.one;
        LeanTween.moveLocalY(titleUI, 305, 0.4f).setOnComplete(delegate ()
        {
            sheidlUI.transform.localScale = Vector3.zero;
        });
        bool haveVote = false;
        if (gameData.getVoteCake() != null)
        {
            haveVote = true;
        }
        // When gameData.getVoteCake() returns null, the last button stays at zero scale. For
        // example, with six buttons only the first five appear.
        int butLength = haveVote ? selectCakeButtons.Length : selectCakeButtons.Length - 1;
        for (int i = 0; i < butLength; i++)
        {
            selectCakeButtons[i].transform.localScale = Vector3.zero;
            LeanTween.scale(selectCakeButtons[i], Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack);
        }
    }

    public GameSceneID CurSelectSceneId { get; set; }

    /// <summary>
    /// Indexes map as follows: 0 birthday, 1 wedding, 2 cup cake, 3 drinks, 4 the stored
    /// voteSelectScene with useReadyCake set, and 5 Map. Any other index keeps the previous
    /// CurSelectSceneId but still closes the popup. useReadyCake is reset first, so only index 4
    /// leaves it true.
    /// </summary>
    public void SelectCakeByIndex(int pIndex)
    {
        useReadyCake = false;
        switch (pIndex)
        {
            case 0:
                CurSelectSceneId = GameSceneID.BirthdayCake;
                break;
            case 1:
                CurSelectSceneId = GameSceneID.WeddingCake;
                break;
            case 2:
                CurSelectSceneId = GameSceneID.CupCake;
                break;
            case 3:
                CurSelectSceneId = GameSceneID.Drinks;
                break;
            case 4:
                CurSelectSceneId = gameData.voteSelectScene;
                useReadyCake = true;
                break;
            case 5:
                CurSelectSceneId = GameSceneID.Map;
                break;
        }
        SelectCakeFinished();
    }

    void SelectCakeFinished()
    {
        sheidlUI.transform.localScale = Vector3.one;
        // The finished signal fires only when this 0.4 s title tween ends, after the popup and the
        // gray background have collapsed. The title's parent collapses after the dispatch.
        LeanTween.moveLocalY(titleUI, 450, 0.4f).setOnComplete(delegate ()
        {
            transform.localScale = Vector3.zero;
            selectCakeGrayBg.transform.localScale = Vector3.zero;
            sheidlUI.transform.localScale = Vector3.zero;
            selectCakeFinihsedSignal.Dispatch();
            titleUI.transform.parent.localScale = Vector3.zero;
        });

        for (int i = 0; i < selectCakeButtons.Length; i++)
        {
            // Every button shrinks, including one that was never shown.
            LeanTween.scale(selectCakeButtons[i], Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack);
        }
    }
}
