/*
 * Blocks touches by showing a mask object; touch is enabled exactly when the mask is inactive.
 */
using UnityEngine;
using TabTale;

public class ScreenMaskControl : GameView
{   
	[SerializeField]
	private GameObject m_ScreenMask;
	
	public void SetTouchEnable(bool enable)
	{
		m_ScreenMask.SetActive(!enable);
	}
	
	public bool IsMaskPresent
	{
		get 
		{
			return  m_ScreenMask.activeSelf;
		}
	}
}
