/*
 * Runs a melting step as a fixed scripted sequence with no drag handling of its own. Start finds
 * the stove and calls Play, which moves the camera to the switch view and shows a touch guide over
 * the switch. Touching it lights the stove and the particles, and CoroutinePlay slides the pan in,
 * returns the camera and waits for the animation. GuideTurnOffFire then repeats the switch guide;
 * the second touch turns the stove off, dispatches the finished signal and removes this view.
 */
using UnityEngine;
using System.Collections;
using TabTale.Zenmenia;

public class CakeCottonMelt : CCDragGameView {
	
	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal { get; set; }

	[SerializeField]
	private Transform m_CameraInit;

	[SerializeField]
	private Transform m_CameraSwitch;

	[SerializeField]
	private CakeMeltPanControl m_Pan;

	[SerializeField]
	ParticleSystem m_Particle;

	[SerializeField]
	private Transform m_SwitchTrans;

	[SerializeField]
	private Animation m_Animation;

	private bool m_InInit;

	private CakeStoveControl m_Stove;

	private Vector3 m_center;

	public static CakeCottonMelt Create()
	{
		CakeCottonMelt ctrl = CCLoad.Load<CakeCottonMelt> ("melt/cotton_melt", null);
		return ctrl;
	}

	protected override void Start()
	{
		base.Start ();
		m_Stove = FindObjectOfType<CakeStoveControl> ();
		Play ();
	}

	public void Play()
	{
		m_InInit = true;
		m_Pan.gameObject.SetActive (false);
		// The pan starts hidden and pushed back to local z 0.4 so that CoroutinePlay can tween it
		// in to z 0 once the stove is lit.
		m_Pan.transform.SetLocal_Z (0.4f);

		StartCoroutine(CCTool.MoveGameobject (Camera.main.gameObject, m_CameraSwitch, 0.8f, delegate() {

			Vector3 guidepos = CCTool.GetSceneToUIWorldPos(m_SwitchTrans.position);
			GameMainController.Guide.ShowTouch(guidepos, delegate() {
				GameMainController.Guide.Hide();
				m_Stove.SetState(true);
				m_Particle.Play();
				StartCoroutine(CoroutinePlay());
			});
		}));
	}

	private IEnumerator CoroutinePlay()
	{
		yield return new WaitForSeconds (1f);
		m_Pan.gameObject.SetActive (true);
		CCSound.Play (GameAudioType.Cake_Stove_MoveIn);
		LeanTween.moveLocalZ (m_Pan.gameObject, 0f, 0.5f);
		yield return new WaitForSeconds (0.5f);
		yield return CCTool.MoveGameobject (Camera.main.gameObject, m_CameraInit, 0.5f);

		yield return m_Animation.WaitForPlay ();
		yield return GuideTurnOffFire ();

		m_InInit = false;
	}

	private IEnumerator GuideTurnOffFire()
	{
		// The base view's listeners are detached before the final guide, so the rest of the step
		// runs without them.
		RemoveListeners ();
		yield return new WaitForSeconds (1f);
		m_Particle.Stop ();

		StartCoroutine(CCTool.MoveGameobject (Camera.main.gameObject, m_CameraSwitch, 0.5f, delegate() {

			Vector3 guidepos = CCTool.GetSceneToUIWorldPos(m_SwitchTrans.position);
			GameMainController.Guide.ShowTouch(guidepos, delegate() {
				
				GameMainController.Guide.Hide();
				m_Stove.SetState(false);
				m_FinishedSingal.Dispatch(CakeStep.Marshmallow_Melt);
				// Tweening the scale to one with destroy-on-complete works as a one-second timer
				// that destroys this view after the finished signal has gone out.
				LeanTween.scale(gameObject, Vector3.one, 1f).setDestroyOnComplete(true);
			});
		}));
	}
}
