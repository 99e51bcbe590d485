/*
 * On Awake, records the bowl's local x, shifts it 0.25 along local x and hides it. Play shows it
 * and slides it back over 0.3 seconds.
 */
using UnityEngine;

public class CakeCutBowlControl : MonoBehaviour {
		
	private float m_ShowPos;

	private void Awake()
	{
		m_ShowPos = transform.localPosition.x;
		transform.AddLocal_X(0.25f);
		gameObject.SetActive(false);
	}
	
	public void Play()
	{
		gameObject.SetActive(true);
		LeanTween.moveLocalX(gameObject, m_ShowPos, 0.3f);
	}
}
