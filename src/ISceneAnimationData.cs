/*
 * Declares a source that returns a CCAnimationData each time it is asked for the next one.
 */
using UnityEngine;

public interface ISceneAnimationData
{
    CCAnimationData GetNextAnimData();
}
