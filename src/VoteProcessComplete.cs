/*
 * Turns on the completion effect and pulses its scale toward 0.9 in an endless ping-pong over 0.5
 * s.
 */
using UnityEngine;
using TabTale;
public class VoteProcessComplete : MonoBehaviour {

    [SerializeField] GameObject m_FinishedEffect;



    public void SetCompleteState()
    {
        m_FinishedEffect.SetActive(true);
        CCAction.ScaleTo(m_FinishedEffect, Vector3.one * 0.9f, 0.5f, LeanTweenType.easeInSine).setLoopPingPong();
    }
}
