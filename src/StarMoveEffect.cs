/*
 * Shrinks a star to half size over 0.5 s while moving it to a target. On arrival it plays a sound
 * and destroys the star.
 */
using UnityEngine;

public class StarMoveEffect : MonoBehaviour
{
    public void flyStar(Vector3 pEndPos, float pTime)
    {
        LeanTween.scale(gameObject, Vector3.one * 0.5f, 0.5f);
        LeanTween.move(gameObject, pEndPos, pTime).setOnComplete(() => {
            CCSound.Play(GameAudioType.Cake_Star_Fly);
            Destroy(gameObject);
        });
    }
}
