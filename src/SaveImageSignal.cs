/*
 * Signal carrying an image file path and a callback that receives a bool for whether the save
 * succeeded.
 */
using UnityEngine;
using System;

public class SaveImageSignal :  strange.extensions.signal.impl.Signal<string,Action<bool>>
{

}
