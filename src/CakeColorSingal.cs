/*
 * Signal that carries the frosting item index, the hit layer number and the texture coordinate of
 * a stroke.
 */
using UnityEngine;
using strange.extensions.signal.impl;
public class CakeColorSingal : Signal<int,int,Vector2>
{
}
