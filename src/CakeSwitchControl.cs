/*
 * Plays on and off animations for a two-state switch. It swaps the texture and runs an optional
 * callback only after each animation ends.
 */
using System;
using UnityEngine;

public class CakeSwitchControl : MonoBehaviour
{
    [SerializeField]
    MeshRenderer m_MeshRender;
    [SerializeField]
    Texture m_Texture_On;
    [SerializeField]
    Texture m_Texture_Off;

    Animation m_Animation;

    void Awake()
    {
        m_Animation = GetComponent<Animation>();
    }

    bool m_SwitchState;
    public void PlayOn(Action action = null)
    {
        if (m_SwitchState)
        {
            return;
        }
        StopAllCoroutines();
        // The state flips at once, so repeated calls during the animation are ignored.
        m_SwitchState = true;
        StartCoroutine(m_Animation.WaitForPlay("on", () =>
        {
            m_SwitchState = true;
            m_MeshRender.material.SetTexture("_MainTex", m_Texture_On);
            if (action != null) action();
        }));
    }
    public void PlayOff(Action action = null)
    {
        if (!m_SwitchState)
        {
            return;
        }
        // A PlayOff during the on animation stops that coroutine, so the on texture and its
        // callback are never applied.
        StopAllCoroutines();
        m_SwitchState = false;
        StartCoroutine(m_Animation.WaitForPlay("off", () =>
        {
            m_SwitchState = false;
            m_MeshRender.material.SetTexture("_MainTex", m_Texture_Off);
            if (action != null) action();
        }));
    }
}
