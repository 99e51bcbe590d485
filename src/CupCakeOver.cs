using UnityEngine;
using TabTale;

public class CupCakeOver : GameView {

	/// <summary>
	/// The m_ cup cake parents.
	/// </summary>
	public CupCakePourCollider[] mCupCakePours;
	public Transform guideTrans;
}
