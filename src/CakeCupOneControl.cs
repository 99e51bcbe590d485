/*
 * Shows one cupcake's frosting. init hides every cream animation except the one at GameData's
 * current frosting index, and playCreamAni poses that same animation at a given time instead of
 * playing it.
 */
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

public class CakeCupOneControl : GameView
{
    [SerializeField] private Animation[] m_CreamsAni;

	[Inject]
	public GameData gameData { get; set; }

	public void playCreamAni(float pTime)
	{
		m_CreamsAni[gameData.getCurCupCakeFrosting()].clip.SampleAnimation(m_CreamsAni[gameData.getCurCupCakeFrosting()].gameObject,pTime);
	}

    public void init()
    {
        for (int i = 0; i < m_CreamsAni.Length;i++ )
        {
            if (i != gameData.getCurCupCakeFrosting())
                m_CreamsAni[i].gameObject.SetActive(false);
        }
    }
}
