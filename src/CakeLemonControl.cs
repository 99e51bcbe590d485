/*
 * Runs a lemon-zesting step with horizontal drags. MoveCamera moves the camera, drops the lemon
 * root in, creates the progress bar and the shake-drag guide, and turns the edge transforms into
 * screen x bounds; until then m_InInit makes OnDrag ignore input. Each drag update maps the
 * finger's x to the lemon's local x. Each update that really moves the lemon adds 0.005 to
 * m_MoveLength, which scrubs the animation, lowers the lemon and fills the bar. At 1, PlayEnd
 * tears the step down and dispatches Lemon_Zest.
 */
using UnityEngine;
using System.Collections;
using TabTale.Zenmenia;

public class CakeLemonControl : CCDragGameView
{
	[Inject]
	public  CakeStepFinishedSingal m_FinishedSingal { get; set; }

	[SerializeField]
	private GameObject m_Lemon;

	[SerializeField]
	private GameObject m_MoveRoot;

	[SerializeField]
	private Transform m_EdgeLeft;

	[SerializeField]
	private Transform m_EdgeRight;

	[SerializeField]
	private Transform m_GuideTrans;

	[SerializeField]
	private Animation mLemonAni;

	[SerializeField]
	private ParticleSystem m_Particle;

	private CakeStirrerProcess m_Processbar;

	private CakeGuide m_Guide;

	private bool m_InInit;

	private const int m_LoopCount = 20;

	private const float m_MaxCutOffset = -0.015f;

	private const float m_MaxMoveOffset = -0.05f;

	private const float m_MoveStartPos = 0.03f;

	private float m_Left;

	private float m_Right;

	private float m_LastPosition;

	private float m_MoveLength;

	private Vector3 m_StartPos;

	private const int m_MaxFrame = 200;

	private float m_Anilength;

	private int m_StopCount;

	private bool m_InPlaySound;

	public static CakeLemonControl Create()
	{
		CakeLemonControl ctrl = CCLoad.Load<CakeLemonControl> ("lemon/lemon_zest", null);
		return ctrl;
	}

	protected override void Awake ()
	{
		base.Awake ();

		m_MoveRoot.gameObject.SetActive (false);
		// The resting position is saved before the root is lifted to y 0.25, so that MoveCamera
		// can tween it back down to that spot.
		m_StartPos = m_MoveRoot.transform.localPosition;
		m_MoveRoot.transform.Set_Y (0.25f);
	}

	protected override void Start ()
	{
		base.Start ();
		// The clip length is cached so that MoveLemon can sample the clip by time from a 0 to 1
		// progress value.
		m_Anilength = mLemonAni.clip.length;
		StartCoroutine (MoveCamera ());
	}

	private IEnumerator MoveCamera()
	{
		m_InInit = true;
		yield return CCTool.MoveGameobject (Camera.main.gameObject, new Vector3 (-1.649f, 0.277f, -0.381f),
			new Vector3 (31.5123f, 180f, 0f), 1);
		m_MoveRoot.SetActive (true);
		LeanTween.moveLocal (m_MoveRoot.gameObject, m_StartPos, 0.5f).setEase (LeanTweenType.easeInQuad);

		yield return new WaitForSeconds (0.5f);
		m_Processbar = CakeStirrerProcess.Create ();
		m_InInit = false;
		// The bounds are taken after the camera has reached its final pose, so they match what is
		// shown on screen.
		m_Left = Camera.main.WorldToScreenPoint (m_EdgeLeft.position).x;
		m_Right = Camera.main.WorldToScreenPoint (m_EdgeRight.position).x;
		m_LastPosition = m_Lemon.transform.localPosition.x;

		m_Guide = CakeGuide.Create (null);
		m_Guide.ShowShakeDragGuide (
			CCTool.GetSceneToUIWorldPos (m_GuideTrans.position),
			CCTool.GetSceneToUIWorldPos(m_EdgeRight.position),
			CCTool.GetSceneToUIWorldPos(m_EdgeLeft.position));
	}

	protected override void OnDrag (DragGesture pDragGesture)
	{
		if (m_InInit)
		{
			return;
		}

		switch (pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			// A new drag resets the idle counter, so the stop-after-ten check counts only updates
			// within this drag.
			m_StopCount = 0;
			m_Guide.SetDragPress (true);
			m_Guide.SetLoopEnable (false);
			break;
		case ContinuousGesturePhase.Updated:
			MoveLemon (pDragGesture.Position.x);
			break;
		case ContinuousGesturePhase.Finished:
			CCSound.Stop (gameObject);
			m_Particle.Stop ();
			m_Guide.SetDragPress (false);
			m_Guide.SetLoopEnable (true);
			break;
		}
	}

	private void MoveLemon(float screen_x)
	{
		screen_x = Mathf.Clamp (screen_x, m_Left, m_Right);
		// Linear map of the clamped screen x: at m_Left it gives 0.03, at m_Right 0.03 - 0.05 =
		// -0.02, and halfway 0.005.
		float pos_x = m_MoveStartPos + m_MaxMoveOffset * ((screen_x - m_Left) / (m_Right - m_Left));

		// An exact match means the lemon has not moved, for example when the finger stays past an
		// edge. After more than 10 such updates the particles and sound stop, while the lemon
		// itself stays where it is.
		if (m_LastPosition == pos_x)
		{
			m_StopCount ++;
			if (m_StopCount > 10 && m_Particle.isPlaying )
			{
				CCSound.Stop (gameObject);
				m_Particle.Stop ();
			}
			return;
		}

		m_Guide.AddGuideFrame ();

		m_StopCount = 0;
		if (!m_Particle.isPlaying)
		{
			m_Particle.Play ();
			CCSound.Play (gameObject, GameAudioType.Cake_Mongo_Zest, true);
		}
		m_LastPosition = pos_x;
		m_Lemon.transform.SetLocal_X (pos_x);


		// Progress counts moving updates, not distance: 0.005 per update takes about 200 moving
		// updates to reach 1, and Clamp01 caps it at exactly 1.
		m_MoveLength = Mathf.Clamp01 (m_MoveLength + 0.005f);
		// The two 200f factors cancel, so the sample time is m_MoveLength times the clip length;
		// for example 0.5 on a 2 s clip samples 1 s.
		float frame = 200f * m_MoveLength / 200f * m_Anilength;
		mLemonAni.clip.SampleAnimation (mLemonAni.gameObject, frame);

		m_Lemon.transform.SetLocal_X (pos_x);
		// The lemon sinks in step with progress, to y = m_MoveLength × -0.015; for example -0.0075
		// at halfway.
		m_Lemon.transform.SetLocal_Y (m_MoveLength * m_MaxCutOffset);
		m_Processbar.AddPersent (0.005f);

		// The exact comparison can succeed because Clamp01 has pinned the value at 1.
		if (m_MoveLength == 1)
		{
			StartCoroutine (PlayEnd ());
		}
	}

	private IEnumerator PlayEnd()
	{
		Destroy (m_Guide.gameObject);
		CCSound.Stop (gameObject);
		m_Particle.Stop ();

		// Drag input is detached before the exit tween, so no further drags move the lemon or fill
		// the bar.
		RemoveListeners ();
		CCAction.MoveLocal (m_MoveRoot, new Vector3 (-0.27f, 0.27f, 0f), 0.3f);
		yield return new WaitForSeconds (0.3f);
		m_MoveRoot.gameObject.SetActive (false);
		yield return new WaitForSeconds (1f);
		m_Processbar.Hide ();
		// The finished signal goes out 1.3 s after completion, once the root has slid away and the
		// bar is hidden, and the view is destroyed one second later.
		m_FinishedSingal.Dispatch(CakeStep.Lemon_Zest);
		yield return new WaitForSeconds (1f);
		Destroy (gameObject);
	}
}
