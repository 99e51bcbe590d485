/*
 * A lock-state control for dress buttons whose lock update only defers to ButtonStateControl.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;

public class DressButtonState : ButtonStateControl
{   
    protected override void UpdateLockState()
    {
        base.UpdateLockState();
    }
}
