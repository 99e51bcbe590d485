/*
 * A cup slot that holds at most one poured cupcake object. setCupCakePour destroys any previous
 * object, parents the new one at this slot's origin, shows the shadow if present and records
 * pCupIndex in GameData under this slot's m_Index. The other two methods check for and remove the
 * held object.
 */
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

public class CupCakePourCollider : GameView {

	public GameObject mCupShadow;
	private GameObject mCupCakePour; 
	public int m_Index;

	[Inject]
	public GameData gameData { get; set; }

	public void setCupCakePour(GameObject pObj,int pCupIndex)
	{
		if (mCupCakePour != null) {
			Destroy (mCupCakePour);
			mCupCakePour = null;
		}

		mCupCakePour = pObj;

		if (mCupShadow != null) {
			mCupShadow.SetActive (true);
		}

		// Parenting first, then zeroing localPosition, puts the object exactly at this slot's
		// origin.
		mCupCakePour.transform.parent = this.transform;
		mCupCakePour.transform.localPosition = Vector3.zero;
		// Stores which cup type fills slot m_Index. Replacing the object overwrites that entry.
		gameData.setCupIndex (m_Index,pCupIndex);
	}

	public bool isHaveCupCakePour()
	{
		return mCupCakePour != null;
	}

	public void deleteCupCakePour()
	{
		if (mCupCakePour != null) {
			Destroy (mCupCakePour);
			mCupCakePour = null;
		}
	}

}
