/*
 * Marks one progress slot as done by swapping its normal look for its completed look.
 */
using UnityEngine;
using TabTale;
public class VoteProcessItem : MonoBehaviour {

    [SerializeField] GameObject m_Normal;
    [SerializeField] GameObject m_Complete;

    public void SetFinished()
    {
        m_Normal.SetActive(false);
        m_Complete.SetActive(true);
    }


}
