/*
 * Declares signal types for game steps: SceneStepSingal carries an int, and the other five carry
 * nothing.
 */
using UnityEngine;
using TabTale;
using strange.extensions.signal.impl;

//控制游戏步骤
public class SceneStepSingal : Signal<int> { }
public class IngredientsSigin : Signal { }
public class CakeDesignSigin : Signal { }
public class CakeDecorationSingal : Signal { }
public class CakeGiftFinishSingal : Signal { }
public class CupCakeDecorationStartSingal : Signal { }
