/*
 * A GameView that only exposes an inspector-assigned array of cupcake GameObjects.
 */
using UnityEngine;
using TabTale;

public class CupCakeOverDecoration : GameView
{
    public GameObject[] mCupCakes;
}
