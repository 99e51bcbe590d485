/*
 * Gift box on the party map: when enabled it pops in from 30% scale and settles into a pulse. A
 * click squeezes it, plays its child particle effects and hides its parent about two seconds
 * later. isClicked and isPlayingAnim together make that opening sequence run at most once.
 */
using System.Collections;
using UnityEngine;

public class MapGiftButton : CCButton
{
    [HideInInspector]
    public Vector3 targetPostion = Vector3.zero;

    [HideInInspector]
    public GameObject scrollContent = null;

    [HideInInspector]
    public Vector3 scrollContentOriginPosition = Vector3.zero;

    private bool isPlayingAnim = false;

    private void OnEnable()
    {
        gameObject.transform.localScale = Vector3.one * 0.3f;
        StartCoroutine(PlayScaleAnim());
    }

    private void OnDisable()
    {
        StopCoroutine("PlayScaleAnim");
    }

    /// <summary>
    /// Each wait matches its tween's length so the steps run in order: 0.3 → 1.3 in 0.5 s, then
    /// back to 1 in 0.16 s, then an endless 1 s ping-pong to 1.1.
    /// </summary>
    private IEnumerator PlayScaleAnim()
    {
        CCAction.ScaleTo(gameObject, Vector3.one * 1.3f, 0.5f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.5f);

        CCAction.ScaleTo(gameObject, Vector3.one * 1f, 0.16f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.16f);

        LeanTween.scale(gameObject, Vector3.one * 1.1f, 1f).setLoopPingPong();
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        OnGiftClicked();
    }

    public bool isClicked { get; set; }

    public void OnGiftClicked()
    {
        if (isClicked)
        {
            return;
        }

        StartCoroutine(GiftBoxCloseAnim());
    }

    IEnumerator GiftBoxCloseAnim()
    {
        if(isPlayingAnim)
        {
            yield break;
        }

        isPlayingAnim = true;

        GameMainController.SetCommonMaskAlpha(0);

        // Each leg takes 0.15 s, so the 0.9 s wait covers six legs, or three squeezes to 75%,
        // before the effects play.
        LeanTween.cancel(gameObject);
        LeanTween.scale(gameObject, Vector3.one * 0.75f, 0.15f)
            .setLoopPingPong(3);
        yield return new WaitForSeconds(0.9f);
        
        //Effect...
        var tParticleSystems = base.transform.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in tParticleSystems)
        {
            item.Play();
        }
        yield return new WaitForSeconds(0.1f);

        isClicked = true;
        yield return new WaitForSeconds(1f);

        transform.parent.gameObject.SetActive(false);
    }
}
