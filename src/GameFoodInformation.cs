/*
 * A GameView that only pairs a scene ID with a food GameObject.
 */
using UnityEngine;
using TabTale;

public class GameFoodInformation : GameView
{
    public GameSceneID mSceneId;

    public GameObject mFood;
}
