/*
 * A toggle mirroring the global sound setting: Start reads the setting and reapplies it, and each
 * click writes the toggle state back.
 */
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using TabTale.Zenmenia;


public class SoundButtonView : CCToggleButton
{
    protected override void Start()
    {
        base.Start();
        isOn = CCSound.GetSoundEnable();
        UpdateSprite();
        CCSound.SetSoundEnable(isOn);
    }

    protected override void OnButtonClick()
    {
        base.OnButtonClick();
        CCSound.SetSoundEnable(isOn);
    }
}
