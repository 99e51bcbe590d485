/*
 * Wraps a cherry's two named animations and its two rigidbodies. init must run before any play or
 * length call, because those calls use the Animation component it fetches.
 */
using UnityEngine;

public class CherryItem : MonoBehaviour {

	private const string CherryMoveAniName = "peel_cherrys";
	private const string CherryStickMoveAniName = "peel_cherrys0";
	
	[SerializeField]
	private Collider m_CherryStackCollider;
	[SerializeField]
	private Rigidbody m_Cherry1Rigidbody;
	[SerializeField]
	private Rigidbody m_Cherry2Rigidbody;

	private Animation mCherryAni;

	private void Start () {
	}
	
	public void init() {
		mCherryAni = GetComponent<Animation>();
	}
	
	public void playCherryMove() {
		mCherryAni.Play(CherryMoveAniName);
	}
	
	public float getCherryMoveAniLength() {
		return mCherryAni[CherryMoveAniName].length;
	}
	
	public void playCherryStickMove() {
		mCherryAni.Play(CherryStickMoveAniName);
	}
	
	public void cherryDrop() {

		// Velocities are cleared before isKinematic is turned off, so the cherries start their
		// fall from rest under physics.
		m_Cherry1Rigidbody.velocity = Vector3.zero;
		m_Cherry2Rigidbody.velocity = Vector3.zero;

		m_Cherry1Rigidbody.isKinematic = false;
		m_Cherry2Rigidbody.isKinematic = false;
	}
	
	public float getCherryStickAniLength() {
		return mCherryAni[CherryStickMoveAniName].length;
	}

	public Collider CherryStackCollider
	{
		get{
			return m_CherryStackCollider;
		}
	}
}
