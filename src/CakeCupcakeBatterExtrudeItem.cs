/*
 * Holds one batter Animation. Callers can pose its clip at a chosen time, read the clip length or
 * get the Animation itself.
 */
using UnityEngine;
using TabTale;

public class CakeCupcakeBatterExtrudeItem : GameView {

	[SerializeField]
	private Animation m_AnimationBatter;

	protected override void Start ()
	{
		base.Start ();
	}

	public void playBatterAni(float pTime)
	{
		m_AnimationBatter.clip.SampleAnimation(m_AnimationBatter.gameObject,pTime);
	}

	public float getBatterAniLength()
	{
		return m_AnimationBatter.clip.length;
	}

	public Animation getBatterAni()
	{
		return m_AnimationBatter;
	}
}
