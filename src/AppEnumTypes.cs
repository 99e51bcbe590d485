/*
 * Defines scene-flow enums: red-carpet clip steps and exclamation kinds, the game's scene ids,
 * interaction trigger flags and lock-mask modes.
 */
using System;
using UnityEngine;

//////////////////////////////////////////////////////////////////////////
//
//  枚举类型集合
//
//////////////////////////////////////////////////////////////////////////

public enum GameRedCarpetFlowClipType
{
    None = 0,

    // Car open-door/close-door move scene
    RedCarpet_CarEnter,
    RedCarpet_OpenDoor,
    RedCarpet_GotoffCar,
    RedCarpet_CloseDoor,
    RedCarpet_ShowPose,

    // Play wall sign scene
    WallSignIn,
    WallSigning,
}

public enum GameRedCarpetExclamationType
{
    None = 0,

    // For WallSign
    TakePhotos,
    FanSigns,
    WallSigns,

    GoToMiniScene,
}

//The Games The Scene ID
public enum GameSceneID
{
    None = 0,
    CoverPage = 1,
    Map = 2,
    Dress = 3,
    Photo = 4,
    Contest = 5,
    /// <summary>
    /// The ids jump from Contest at 5 to Party at 7, and no scene takes 6.
    /// </summary>
    Party = 7,
    BirthdayCake = 8,
    CupCake = 9,
    WeddingCake = 10,
    Drinks = 11,
    PaintGame = 12,
}

[Flags]
public enum GameSceneInteractTriggerType
{
    None = 0,
    InArea = 1,
    ReachLocation = 2,
    /// <summary>
    /// All is 3, both trigger bits together, so a value can hold both and needs a bitwise test
    /// rather than an equality check.
    /// </summary>
    All = InArea | ReachLocation,
}

public enum GameSceneLockMaskType
{
    None = 0,
    ShowLockFirst = 1,
    ShowMiniStoreFirst = 2,
}
