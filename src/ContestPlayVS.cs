/*
 * Scales this object in and out: zero scale on wake, and Show shrinks it from triple size to
 * normal with a bounce and a sound.
 */
using UnityEngine;

public class ContestPlayVS : MonoBehaviour {
    void Awake() {
        transform.localScale = Vector3.zero;
    }
    public void Show() {
        transform.localScale = Vector3.one * 3;

        CCAction.ScaleTo(gameObject, Vector3.one, 0.3f, LeanTweenType.easeOutBack);
        CCSound.Play(GameAudioType.Contest_Play_ShowVS);
    }
    public void Hide() {
        // Stopping the tween first keeps a running ScaleTo from overwriting the zero scale.
        CCAction.Stop(gameObject);
        transform.localScale = Vector3.zero;
    }
}
