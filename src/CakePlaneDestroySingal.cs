using UnityEngine;
using strange.extensions.signal.impl;

/// <summary>
/// 模型被切割析构时发的事件
/// </summary>
public class CakePlaneDestroySingal  : Signal
{
}
