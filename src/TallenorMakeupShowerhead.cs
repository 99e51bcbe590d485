/*
 * Plays and stops the particle system on the same GameObject. Whenever its particles hit another
 * object, it gathers that hit's contact points into one axis-aligned box and passes it to
 * OnShowerCollision.
 */
using UnityEngine;

public class TallenorMakeupShowerhead : MonoBehaviour 
{
	private ParticleSystem m_WaterParticle;

	private ParticleCollisionEvent[] mCollisionEvents = new ParticleCollisionEvent[16];

	public System.Action<Bounds> OnShowerCollision;

	private ParticleSystem WaterParticle
	{
		get
		{
			if(m_WaterParticle == null)
			{
				m_WaterParticle = GetComponent<ParticleSystem>();
			}

			return m_WaterParticle;
		}
	}

	public bool ShowerIsRunning
	{
		get
		{
			return WaterParticle.IsAlive();
		}
	}

	public void ShowerStart()
	{
		WaterParticle.Play();
	}

	public void ShowerEnd()
	{
		WaterParticle.Stop();
	}

	private void OnParticleCollision(GameObject pOther)
	{
		int pSafeLength = WaterParticle.GetSafeCollisionEventSize();
		// Grows the reusable buffer so GetCollisionEvents can return every event from this
		// collision.
		if(mCollisionEvents.Length < pSafeLength)
		{
			mCollisionEvents = new ParticleCollisionEvent[pSafeLength];
		}

		int pEventCount = WaterParticle.GetCollisionEvents (pOther, mCollisionEvents);

		// Seeds both corners with the first contact, then widens them per axis with the rest.
		Vector3 pPos = mCollisionEvents [0].intersection;
		
		Vector3 pFirstPos = pPos;
		
		Vector3 pLastPos = pPos;
		
		for (int i = 1; i < pEventCount; i ++) 
		{ 
			pPos = mCollisionEvents[i].intersection;
			
			if(pPos.x < pFirstPos.x)
			{
				pFirstPos.x = pPos.x;
			}
			if(pPos.y < pFirstPos.y)
			{
				pFirstPos.y = pPos.y;
			}
			if(pPos.z < pFirstPos.z)
			{
				pFirstPos.z = pPos.z;
			}
			
			if(pPos.x > pLastPos.x)
			{
				pLastPos.x = pPos.x;
			}
			if(pPos.y > pLastPos.y)
			{
				pLastPos.y = pPos.y;
			}
			if(pPos.z > pLastPos.z)
			{
				pLastPos.z = pPos.z;
			}
		}
		
		Vector3 pCenter = (pFirstPos + pLastPos) / 2;
		
		// Unity's Bounds takes a full size, not half extents; contacts at x = 1 and x = 3 give
		// centre 2 and size 2.
		Vector3 pExtents = pFirstPos - pLastPos;
		pExtents.x = Mathf.Abs(pExtents.x);
		pExtents.y = Mathf.Abs(pExtents.y);
		pExtents.z = Mathf.Abs(pExtents.z);
		
		Bounds pBounds = new Bounds(pCenter, pExtents);
		
		if(OnShowerCollision != null)
		{
			OnShowerCollision(pBounds);
		}
	}
}
