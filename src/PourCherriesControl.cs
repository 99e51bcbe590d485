/*
 * Plays a fixed cherry-pouring animation and then ends its step. Start sets the camera pose and
 * runs showAni. showAni moves the bowl through two 0.5 s legs, tilts it 90 degrees over 2 s, drops
 * the inner bowl away and hides it, then dispatches PourCherries and destroys itself. Each wait
 * equals its tween's length, so every move starts when the previous one ends, 3.5 s in all.
 */
using System.Collections;
using TabTale;
using UnityEngine;


public class PourCherriesControl : GameView
{
	[SerializeField]
	private GameObject m_CherriesAndBowlObj;
	[SerializeField]
	private GameObject m_BowlObj;
	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal{ get; set; }
	

	
	public static PourCherriesControl Create(Transform pParentTrans)
	{
		var mainCanvasObj = CCLoad.Load<PourCherriesControl>("Cherry/PourCherriesControl", pParentTrans);
		
		return mainCanvasObj;
	}
	
	
	protected override void Start()
	{
		base.Start();
		// A fixed camera pose is set directly, without a tween, before the animation begins.
		Camera.main.transform.position = new Vector3(-0.960f, 0.475f, -0.264f);
		Camera.main.transform.localEulerAngles = new Vector3(40f,180f,0f);
		StartCoroutine(showAni());
	}
	
	IEnumerator showAni()
	{
		m_CherriesAndBowlObj.transform.localPosition = new Vector3(-0.16f,0.03f,0f);
		LeanTween.moveLocal(m_CherriesAndBowlObj, new Vector3(-0.27f, 0.12f,0f) , 0.5f);
		
		yield return new WaitForSeconds (0.5f);
		
		LeanTween.moveLocal(m_CherriesAndBowlObj, new Vector3(-0.07f,0.15f,0f) , 0.5f);
		
		yield return new WaitForSeconds (0.5f);
		
		LeanTween.rotateLocal (m_CherriesAndBowlObj, new Vector3(0f, 0f, -90f), 2f);
		
		yield return new WaitForSeconds (2f);
		
		LeanTween.moveLocal(m_BowlObj, new Vector3(-0.1f, -0.7f,0f) , 0.5f);
		
		yield return new WaitForSeconds (0.5f);
		
		m_BowlObj.SetActive(false);
		
		m_FinishedSingal.Dispatch(CakeStep.PourCherries);
		
		Destroy (gameObject);
	}
}
