/*
 * One character animation: the Animator state to play, the sound played with it (empty for none)
 * and whether it loops, e.g. ("pose01", "2.01", WrapMode.Once).
 */
using UnityEngine;

public class CCAnimationData
{
    public string name;

    public string sound;

    public WrapMode wrapMode;

    public CCAnimationData(string pName, string pSound, WrapMode pWrapMode)
    {
        name = pName;
        sound = pSound;
        wrapMode = pWrapMode;
    }
}
