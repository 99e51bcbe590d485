/*
 * Declares a contract that cuts an object by a world-space plane into pieces, plus slash fade
 * modes.
 */
using UnityEngine;

public interface ISliceable
{
    GameObject[] Slice(Vector3 positionInWorldSpace, Vector3 normalInWorldSpace);
}

public enum SlashFadeMode
{
    Square = 0,
    Linear,
}
