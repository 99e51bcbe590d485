/*
 * Lock overlay for party items; its lock update is left entirely to ButtonStateControl.
 */
using UnityEngine;

public class PartyButtonState : ButtonStateControl
{
    protected override void UpdateLockState()
    {
        base.UpdateLockState();
    }
}
