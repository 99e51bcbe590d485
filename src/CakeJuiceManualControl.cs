/*
 * A MonoBehaviour whose Start and Update hooks have empty bodies, so it adds no behaviour.
 */
using UnityEngine;
using TabTale.Zenmenia;
using strange.extensions.context.impl;

public class CakeJuiceManualControl : MonoBehaviour
{
    #region Unity lifecycle
    void Start()
    {

    }

    void Update()
    {

    }
    #endregion
}
