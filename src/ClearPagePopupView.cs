/*
 * Runs a pop-up that asks to clear the current character's page. On start it scales in over 0.4
 * seconds and registers for back-button presses. A back press, or ClearAndDisAppear, scales it
 * out, unsubscribes and closes its modal view.
 */
using UnityEngine;
using TabTale;

public class ClearPagePopupView : GameView, IBackButtonListener
{

    public GameManager gameManage { get; set; }
    [Inject]
    public IBackButtonService backButtonService { get; set; }

    protected override void Start()
    {
        base.Start();
        popupViewAppear();
        gameManage = FindObjectOfType<GameManager>();
        SubscribeToBackButtonEvent();
    }

    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }
    public virtual bool HandleBackButtonPress()
    {
        popupViewDisAppear();
        // Returning true reports the press as handled once closing has started.
        return true;
    }

    void popupViewAppear()
    {
        this.gameObject.transform.localScale = Vector3.zero;
        LeanTween.scale(this.gameObject, Vector3.one, 0.4f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeInOutSine);
    }
    public void popupViewDisAppear()
    {
        StartCoroutine(showDisAppear());
        UnSubscribeFromBackButtonEvent();
    }
    System.Collections.IEnumerator showDisAppear()
    {
        LeanTween.scale(this.gameObject, Vector3.zero, 0.3f).setIgnoreTimeScale(true);
        // The wait matches the 0.3-second shrink, so the pop-up is fully scaled down before the
        // modal view closes.
        yield return new WaitForSeconds(0.3f);
        this.GetComponent<global::TabTale.AppModalView>().Close();
    }

    public void ClearAndDisAppear()
    {
        // The page is cleared before the closing animation starts.
        gameManage.CleanCurrentCharacterScreen();
        popupViewDisAppear();
    }
}
