/*
 * Shared weighing step for the sugar and cocoa prefabs, with Create choosing the prefab by step.
 * InitScene brings in the scale and the container, then subscribes to finger down and up. While
 * the finger is held on the collider, Update tilts the container toward m_MaxAngel. Once fully
 * tilted, it plays particles and sound, advances the frame animation and shows the weight. Lifting
 * the finger rotates the container back to 0. When the animation reaches 100 percent, PlayEnd
 * stops input, dispatches the stored step and destroys the view.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine.UI;

public class CakeWeighSugar : GameView {
	
	[Inject]
	public DownEventSignal m_DownSingal { get; set; }

	[Inject]
	public UpEventSignal m_UpSingal { get; set; }

	[Inject]
	public CakeStepFinishedSingal m_FinishedSinal { get; set; }

	private float m_CurAngel;

	[SerializeField]
	private GameObject m_MoveRoot;

	[SerializeField]
	private GameObject m_RotateRoot;

	[SerializeField]
	private CCFrameAniamtion m_FrameAnimation;

	[SerializeField]
	private Text m_Text;

	[SerializeField]
	private Collider m_Collider;

	[SerializeField]
	private ParticleSystem m_Particle;

	[SerializeField]
	private Transform m_GuideTrans;

	private bool m_InDown;

	private bool m_InUp;

	private Vector3 m_StartPos;

	[SerializeField]
	private float m_MaxAngel = -100;

	private float speed = -3;

	[HideInInspector]
	public CakeStep m_CakeStep;

	private bool m_InInit;

	public static CakeWeighSugar Create(CakeStep step)
	{
		CakeWeighSugar ctrl = null;
		// Any other step loads nothing and returns null, so m_CakeStep is set only on a loaded
		// view.
		if (step == CakeStep.Sugar_Weight)
		{
			ctrl = CCLoad.Load<CakeWeighSugar> ("powder/sugar_weigh", null);
		} else if (step == CakeStep.Cocoa_Weight)
		{
			ctrl = CCLoad.Load<CakeWeighSugar> ("powder/cocoa_weigh", null);
		}
		if (ctrl != null) {
			ctrl.m_CakeStep = step;
		}
		return ctrl;
	}

	protected override void AddListeners ()
	{
		base.AddListeners ();
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		// These removals pair with the AddListener calls at the end of InitScene, not with
		// AddListeners, so finger input is hooked only after the intro.
		m_DownSingal.RemoveListener (OnDownEvent);
		m_UpSingal.RemoveListener (OnUpEvent);
	}

	protected override void Awake ()
	{
		base.Awake ();

		m_StartPos = m_RotateRoot.transform.localPosition;
		m_RotateRoot.gameObject.SetActive (false);
		m_RotateRoot.transform.SetLocal_Y (0.4f);
		m_MoveRoot.SetActive (false);
		m_MoveRoot.transform.SetLocal_Z (0.3f);

		m_InInit = true;
	}

	protected override void Start ()
	{
		base.Start ();

		m_FrameAnimation.Init (null, 3f);
		StartCoroutine (InitScene ());
	}

	private IEnumerator InitScene()
	{
		yield return CCTool.MoveGameobject (Camera.main.gameObject, new Vector3 (-1.65f, 0.38f, -0.216f),
			new Vector3 (28.43f, 180f, 0f), 1);
		m_MoveRoot.SetActive (true);
		LeanTween.moveLocal (m_MoveRoot, Vector3.zero, 0.8f);

		yield return new WaitForSeconds (1f);
		m_RotateRoot.SetActive (true);
		LeanTween.moveLocal (m_RotateRoot, m_StartPos, 0.8f).setEase (LeanTweenType.easeInQuad);

		yield return new WaitForSeconds (0.8f);
		m_DownSingal.AddListener (OnDownEvent);
		m_UpSingal.AddListener (OnUpEvent);
		GameMainController.Guide.ShowHandClick (CCTool.GetSceneToUIWorldPos (m_GuideTrans.position));
		m_InInit = false;
	}

	protected void OnDownEvent(FingerDownEvent down)
	{
		// Touches on UI are ignored, and a down event counts only if it hits the container
		// collider. OnUpEvent, by contrast, resets state on any finger up.
		if(GameMainController.Instance.IsUITouched)
		{
			return;
		}

		if(CCCollider.IsTouchCollider( Camera.main, m_Collider))
		{
			m_InDown = true;
			m_InUp = false;
			GameMainController.Guide.Hide();
		}
	}

	protected void OnUpEvent(FingerUpEvent up)
	{
		m_InDown = false;
		m_InUp = true;
		m_Particle.Stop ();
		CCSound.Stop (gameObject);
	}

	void Update()
	{
		if (m_InDown) {
			// With the default -100 the angle steps 0, -6 … -96. The next step would reach -102,
			// so it is clipped to -4, and the container is fully tilted after 17 frames.
			if (m_CurAngel > m_MaxAngel) {
				float a = -6;
				if (m_CurAngel + a < m_MaxAngel) {
					a = m_MaxAngel - m_CurAngel;
				}
				m_CurAngel += a;
				m_RotateRoot.transform.Rotate (Vector3.forward, a);
			} else {
				if (!m_Particle.isPlaying) {
					CCSound.Play (gameObject, GameAudioType.Cake_Weight_Pour, true);
					m_Particle.Play ();
				}
			
				m_FrameAnimation.PlayByFrame ();
				float persent = m_FrameAnimation.GetPercent ();
				// The displayed weight is the percent scaled to 40 and truncated; for example 0.5
				// shows 20 and 1 shows 40.
				m_Text.text = ((int)(persent * 40)).ToString ();

				if (persent == 1) {
					// PlayEnd calls OnUpEvent before its first yield, which clears m_InDown, so
					// this branch does not run again on later frames.
					StartCoroutine (PlayEnd ());
				}
			}
		} else if(m_InUp){
			// Returning from -100 takes 8-degree steps to -4, then a clipped +4, which brings the
			// angle back to exactly 0 after 13 frames.
			if (m_CurAngel < 0) {
				float a = 8f;
				if (m_CurAngel + a > 0) {
					a = 0 - m_CurAngel;
				}
				m_CurAngel += a;
				m_RotateRoot.transform.Rotate (Vector3.forward, a);
			} else {
				m_InUp = false;
			}
		}
	}

	private IEnumerator PlayEnd()
	{
		// Passing null is fine because OnUpEvent never reads its argument.
		OnUpEvent (null);
		RemoveListeners ();
		yield return new WaitForSeconds (1f);
		m_FinishedSinal.Dispatch(m_CakeStep);
		yield return new WaitForSeconds (1f);
		Destroy (gameObject);
	}
}
