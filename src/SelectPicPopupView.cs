/*
 * The painting scene's picture-selection popup (its items are PaintSelectPicItem). While open it is
 * reachable through Instance. It scales in over 0.4 seconds on start and registers for back-button
 * presses; a back press, or an item chosen, scales it out, unsubscribes and closes its modal view.
 */
using System.Collections;
using TabTale;
using UnityEngine;

public class SelectPicPopupView : GameView, IBackButtonListener
{
    public static SelectPicPopupView Instance;

    [Inject]
    public IBackButtonService backButtonService { get; set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.4f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeInOutSine);
        SubscribeToBackButtonEvent();
    }

    protected override void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        base.OnDestroy();
    }

    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }

    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }

    public bool HandleBackButtonPress()
    {
        popupViewDisAppear();
        return true;
    }

    public void popupViewDisAppear()
    {
        UnSubscribeFromBackButtonEvent();
        StartCoroutine(showDisAppear());
    }

    private IEnumerator showDisAppear()
    {
        LeanTween.scale(gameObject, Vector3.zero, 0.3f).setIgnoreTimeScale(true);
        yield return new WaitForSeconds(0.3f);
        GetComponent<AppModalView>().Close();
    }
}
