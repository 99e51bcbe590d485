/*
 * Samples the default clip of the first Animation found on this object or its children, frame by
 * frame. It destroys the whole GameObject once the clip's length has passed, or at once if no
 * Animation exists.
 */
using UnityEngine;

public class AnimationAutoDestory : MonoBehaviour {
    Animation mAnimation;
    AnimationClip mClip;
    float mTime = 0;
    void Awake()
    {
        mAnimation = this.GetComponentInChildren<Animation>();
        if (mAnimation == null)
        {
            Destroy(this.gameObject);
            return;
        }
        // Automatic play is turned off so the component does not play the clip alongside the
        // manual sampling.
        mAnimation.playAutomatically = false;
        mClip = mAnimation.clip;
    }
    void Update()
    {
        if (mTime < mClip.length)
        {
            mClip.SampleAnimation(this.gameObject, mTime);
            mTime += Time.deltaTime;

        }
        else
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
