/*
 * Swaps a step's normal object for its selected object to show it is finished.
 */
using UnityEngine;

public class CakeProcessStepItem : MonoBehaviour
{
	[SerializeField]private GameObject m_Normal;
	[SerializeField]private GameObject m_Slect;

	public void SetFinished()
	{
		m_Normal.SetActive (false);
		m_Slect.SetActive (true);
	}
}
