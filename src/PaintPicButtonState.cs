using UnityEngine;

public class PaintPicButtonState : ButtonStateControl
{
    protected override void UpdateLockState()
    {
        base.UpdateLockState();
    }
}
