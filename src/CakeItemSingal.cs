/*
 * Signal that carries the cake item a cream button applies.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class CakeItemSingal : Signal<CakeItemInfo>
{

}
