/*
 * Answers touch queries against the 3D cake's colliders and counts the decorations placed on it.
 * The first counted placement plays the next-button completion effect on the cake UI, and every
 * later one plays the ping-pong effect.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public class Cake3DControl : GameView
{
	[SerializeField]Collider m_Collider_01;
	
	[SerializeField]Collider m_Collider_02;

	[SerializeField]Collider m_Collider;

	int m_Count;

	bool m_PlayedFinished;

	public RaycastHit GetRaycastHit()
	{
        // The screen point is shifted 30 px left and 40 px up, the same offset the decoration drag
        // uses when a model floats off the cake.
        Vector3 _screenPos = Input.mousePosition + new Vector3(-30, 40, 0);
		RaycastHit _hitInfo = CCCollider.GetColliderHit(Camera.main , m_Collider , _screenPos);
		return _hitInfo;
	}
	
	public bool IsTouchPiece()
	{
		List<RaycastHit> _hitList = CCCollider.GetHitList(Input.mousePosition);

		// The first hit on either collider decides the result. If m_Collider_01 comes before
		// m_Collider_02 in the list, the answer is false.
		foreach(RaycastHit hit in _hitList)
		{
			if(hit.collider == m_Collider_01)
			{
				return false;
			}

			if(hit.collider == m_Collider_02)
			{
				return true;
			}
		}

		return false;
	}

	public bool IsTouch()
	{
		return CCCollider.GetHitEnable(m_Collider , Input.mousePosition);
	}

	public void AddCount()
	{
		m_Count++;
		if(!m_PlayedFinished && m_Count >= 1)
		{
			m_PlayedFinished = true;
			GameData.CakeUI.PlayNextButtonComplete();
		}
		else if(m_Count >= 1)
		{
			GameData.CakeUI.PlayPingpong();
		}
	}

	public bool IsFinished()
	{
		return m_Count >= 1;
	}
}
