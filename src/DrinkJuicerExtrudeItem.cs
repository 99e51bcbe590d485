/*
 * Plays paired juice animations on two Animation components. It either plays clips by index from
 * two matching name tables filled in Start, or samples each default clip at a given time.
 */
using UnityEngine;
using TabTale;

public class DrinkJuicerExtrudeItem : GameView {

    [SerializeField]
    Animation m_AnimationJuicesExtrude;

    [SerializeField]
    Animation m_AnimationJuices;

    string[] mJuicerExtrudeAniNames;
    string[] mJuicerAniNames;

	protected override void Start ()
	{
		base.Start ();

        // Both tables hold four names in matching positions, so valid indices are 0 to 3, and they
        // can only be used after Start.
        mJuicerExtrudeAniNames = new string[] { 
            "manual_juicer_cup", "manual_juicer_cup0", "manual_juicer_cup1","manual_juicer_cup2"
        };
        mJuicerAniNames = new string[] { 
            "juice_into", "juice_into0", "juice_into1","juice_into2"
        };
	}

    public void playJuicesAni(int tIndex)
    {
        CCSound.Play(GameAudioType.Cake_FruitMix_Pour);
        m_AnimationJuices.Play(mJuicerAniNames[tIndex]);
        m_AnimationJuicesExtrude.Play(mJuicerExtrudeAniNames[tIndex]);
    }
        
    /// <summary>
    /// Scrubs both default clips to the same time without playing them.
    /// </summary>
    public void playJuicesAni(float pTime)
    {
        m_AnimationJuices.clip.SampleAnimation(m_AnimationJuices.gameObject, pTime);
        m_AnimationJuicesExtrude.clip.SampleAnimation (m_AnimationJuicesExtrude.gameObject, pTime);

    }

    public float getBatterAniLength()
    {
        return m_AnimationJuicesExtrude.clip.length;
    }


    public float getBatterAniLength(int tIndex)
    {
        return m_AnimationJuicesExtrude[mJuicerExtrudeAniNames[tIndex]].clip.length;
    }

}
