/*
 * On click, slides targetObj to local x targetPos over time seconds with the chosen easing,
 * keeping mask active for exactly that duration.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

public class PartyCharacterUIScorll : CCButton {

    [SerializeField]
    private GameObject targetObj;
    [SerializeField]
    private float targetPos;
    [SerializeField]
    private float time;
    [SerializeField]
    private GameObject mask;
    [SerializeField]
    private LeanTweenType leanTweenType;

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        StartCoroutine(UIMove());
    }

    private IEnumerator UIMove() {
        mask.SetActive(true);
        CCAction.MoveLocalX(targetObj, targetPos, time, leanTweenType);
        // Waits the tween's own duration before hiding the mask.
        yield return new WaitForSeconds(time);
        mask.SetActive(false);
    }

}
