/*
 * Wraps the loaded plant prefab: exposes its rotate root, tweens the object back to a fixed world
 * position over 0.5 s, and plays clips on the bowl collider's Animation.
 */
using UnityEngine;


public class CakePlantControl : MonoBehaviour
{
	[SerializeField]
	private Transform m_RotateRoot;

	private Vector3 m_OriginPosition = new Vector3 (-0.947f, -0.007f, -0.689f);

	[SerializeField]
	public Collider m_BowCollider;

	public Transform RotateRoot {
		get{ return m_RotateRoot; }
	}

	public static CakePlantControl Create ()
	{
		return CCLoad.Load<CakePlantControl> ("cakescene_plant", null);
	}

	public void MoveBack ()
	{
		LeanTween.move (gameObject, m_OriginPosition, 0.5f);
	}

	public void PlayBowlShake ()
	{
		m_BowCollider.GetComponent<Animation> ().Play ("loop");
	}

	public void StopBowlShake ()
	{
		m_BowCollider.GetComponent<Animation> ().Play ("end");
	}

	public CCFrameAniamtion GetBowlFrameAniamtion ()
	{
		// Adds a new component on each call, so repeated calls stack several on the bowl.
		CCFrameAniamtion anim = m_BowCollider.gameObject.AddComponent<CCFrameAniamtion> ();
		anim.Init ("loop", 1.0f);
		return anim;
	}
}
