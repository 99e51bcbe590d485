/*
 * Turns a stove on or off by playing the matching sound and the on or off animation on m_Switch.
 */
using UnityEngine;
using strange.extensions.context.impl;

public class CakeStoveControl : MonoBehaviour
{
    [SerializeField]
    CakeSwitchControl m_Switch;
  
    public void SetState(bool enable)
    {
        if (enable)
        {
            CCSound.Play(GameAudioType.Cake_Stove_TurnOn);
            m_Switch.PlayOn();
        }
        else
        {
            CCSound.Play(GameAudioType.Cake_Stove_TurnOff);
            m_Switch.PlayOff();
        }
    }
}
