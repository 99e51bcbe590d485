/*
 * GameView subclass with no members of its own, so it behaves exactly like GameView.
 */
using UnityEngine;
using TabTale;

public class MapEnterAnimation : GameView
{
}
