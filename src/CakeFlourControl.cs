/*
 * Runs the flour-sifting step: after Play moves the camera and lowers the drag root, dragging the
 * sieve across a narrow band advances the flour and sieve clips one sample per drag update and
 * fills the progress bar. When the clips are exhausted, it removes the sieve and dispatches
 * CakeStep.Flour_Shake. A guide coroutine re-shows the rotate hint after three idle seconds and
 * shares m_InDrag and m_InGuide with the drag handlers. Other members, called from outside, pick
 * bowl textures by cake colour, scrub a mix clip, and spin the bowl from an accumulated speed
 * while InManually and m_InDrag are both set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public class CakeFlourControl : GameView
{
	/// <summary>
	/// Number of shake samples spanning the whole clip: PlayShake maps m_Frame 0..150 to times
	/// 0..m_Anilength, so the step ends on the 151st qualifying drag update.
	/// </summary>
	private const int m_MaxFrame = 150;

	[SerializeField]
	private Animation m_Animation_Flour;
	[SerializeField]
	private Animation m_Animation_Sieve;
	[SerializeField]
	private MeshRenderer m_RotateRender;
	[SerializeField]
	private Transform m_DragRoot;
	[SerializeField]
	private Collider m_DragCollider;
	[SerializeField]
	private ParticleSystem m_Particle;
	[SerializeField]
	private GameObject m_ShakeRoot;

	[SerializeField]
	private List<Texture> m_WhiteTextureList;
	[SerializeField]
	private List<Texture> m_BrownTextureList;
	[SerializeField]
	private List<Texture> m_PinkTextureList;
	/// <summary>
	/// Texture list chosen by Awake or SetColor; SetTexture indexes it with 0 and 1, so every list
	/// needs at least two entries.
	/// </summary>
	private List<Texture> m_RotateTextureList;



	private AnimationClip m_FlourClip;
	private AnimationClip m_SieveClip;

	private Vector3 m_SieveStartPos;

	private CakeStirrerProcess m_Processbar;

	private	CakeGuide m_Guide;

	private int m_Frame = 0;
	private float m_Anilength;

	private bool m_OnDrag;

	/// <summary>
	/// True until InitSiece has finished moving the camera and drag root; OnDrag ignores all input
	/// while it is set.
	/// </summary>
	private bool m_InInit = true;

	[Inject]
	public DragGestureSignal m_dragGestureSignal { get; set; }

	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal { get; set; }

	public static CakeFlourControl Create (Transform parent)
	{
		CakeFlourControl r = CCLoad.Load<CakeFlourControl> (
			                    "cake_flour",
			                    parent
		                    );
		return r;
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		m_dragGestureSignal.RemoveListener (OnDrag);
	}

	protected override void Awake ()
	{
		base.Awake ();
		//初始时将搅拌杆放到最顶端
		m_DragRoot.SetLocal_Z (0.2f);

		// Any colour other than Brown or Pink falls back to the white list; SetColor can override
		// this choice later with the same mapping.
		CakeColorType cakeColortype = RecipeItemIdExtensions.GetColor(TabTale.Zenmenia.GameData.Instance.CurRecipeItemId);
		if (cakeColortype == CakeColorType.Brown) {
			m_RotateTextureList = m_BrownTextureList;
		} else if (cakeColortype == CakeColorType.Pink) {
			m_RotateTextureList = m_PinkTextureList;
		} else {
			m_RotateTextureList = m_WhiteTextureList;
		}
	}

	public void SetColor (CakeColorType color)
	{
		if (color == CakeColorType.Brown) {
			m_RotateTextureList = m_BrownTextureList;
		} else if (color == CakeColorType.Pink) {
			m_RotateTextureList = m_PinkTextureList;
		} else {
			m_RotateTextureList = m_WhiteTextureList;
		}
	}

	protected override void Start ()
	{
		base.Start ();
	}

	/// <summary>
	/// Must be called before any drag is handled: it caches the clips PlayShake samples, then
	/// starts the intro and only then subscribes to drags.
	/// </summary>
	public void Play ()
	{
		m_ShakeRoot.SetActive (true);
		m_Anilength = m_Animation_Flour.clip.length;
		m_FlourClip = m_Animation_Flour.GetClip ("flour_add");

		m_SieveClip = m_Animation_Sieve.GetClip ("shake");

		StartCoroutine (InitSiece ());
		m_dragGestureSignal.AddListener (OnDrag);
	}

	IEnumerator InitSiece ()
	{
		m_InInit = true;

		// The camera move is awaited before the progress bar is created, so m_Processbar exists
		// before m_InInit is cleared and PlayShake can reach it.
		yield return CCTool.MoveGameobject (Camera.main.gameObject, 
			             new Vector3 (-0.947f, 0.454f, -0.162f), 
			             new Vector3 (30.305f, 180, 0), 
			             0.5f,
			             null,
			             LeanTweenType.linear
		             );
		m_Processbar = CakeStirrerProcess.Create ();

		// Lowers the drag root from the local Z of 0.2 set in Awake to 0 over 0.5 s; the matching
		// wait keeps input blocked until it arrives.
		CCAction.MoveLocalZ (m_DragRoot.gameObject, 0, 0.5f);
		yield return new WaitForSeconds (0.5f);
		m_InInit = false;
		AddRotateGuide ();
	}

	void AddRotateGuide ()
	{
		m_Guide = CakeGuide.Create (null);
		m_Guide.ShowRotateGuide ();
		// A visible hint keeps GuideLoop from starting its idle timer; OnDragMove clears this
		// after 20 moves.
		m_InGuide = true;
		m_GuideFrame = 0;
		m_GuideCoroutine = StartCoroutine (GuideLoop ());
	}

	void PlayShake ()
	{
		// Example: at m_Frame 75, per is 0.5, so both clips are sampled at half of m_Anilength and
		// the bar shows 50%.
		float per = (float)m_Frame / m_MaxFrame;
		float currentTime = per * m_Anilength;
		m_FlourClip.SampleAnimation(m_Animation_Flour.gameObject, currentTime);
		m_SieveClip.SampleAnimation(m_Animation_Sieve.gameObject, currentTime);
		m_Frame ++;

		m_Processbar.SetPercent (per);

		// The check follows the increment, so the sample at per 1.0 is still drawn before PlayEnd
		// starts; PlayEnd removes the drag listener, which stops further calls.
		if (m_Frame > m_MaxFrame) {

			StartCoroutine (PlayEnd ());

			return;
		}
	}

	void OnDrag (DragGesture pDragGesture)
	{
		if (m_InInit)
			return;

		switch (pDragGesture.Phase) {
		case ContinuousGesturePhase.Started:
			OnDragStart (pDragGesture);
			break;
		case ContinuousGesturePhase.Updated:
			// A held but motionless finger still sends updates; after more than 10 in a row with
			// particles running, sound and particles stop, and the next real move restarts them in
			// OnDragMove.
			if (pDragGesture.DeltaMove.sqrMagnitude == 0) {
				if (m_Particle.isPlaying) {
					m_StopCount ++;
					if (m_StopCount > 10) {
						CCSound.Stop (gameObject);
						m_Particle.Stop ();
					}
				}
				return;
			}

			OnDragMove (pDragGesture);
			break;
		case ContinuousGesturePhase.Finished:
			OnDragEnd (pDragGesture);
			break;
		}
	}

	IEnumerator PlayEnd ()
	{
		// Effects and input are shut down first, so nothing can call PlayShake or restart the
		// particles while the sieve's remove clip plays.
		m_Particle.Stop ();
		CCSound.Stop (gameObject);

		m_dragGestureSignal.RemoveListener (OnDrag);
		StopGuide ();
		m_Processbar.Hide ();

		yield return m_Animation_Sieve.WaitForPlay ("remove");
		Destroy (m_Animation_Sieve.gameObject);

		m_FinishedSingal.Dispatch (CakeStep.Flour_Shake);
	}

	#region Rotate

	public void PlayRotate ()
	{
		StartCoroutine (CoroutineRotate ());
	}

	/// <summary>
	/// Swaps from texture 0 to texture 1 halfway through the intro clip, then switches to the
	/// looping clip and a looping sound on this object, which StopRotate ends.
	/// </summary>
	IEnumerator CoroutineRotate ()
	{
		CCSound.Play (GameAudioType.Cake_FlourMix_Ready);
		m_Animation_Flour.Play ("flour_rotate");
		float length = m_Animation_Flour.GetClip ("flour_rotate").length;
		SetTexture (0);
		yield return new WaitForSeconds (length / 2);

		SetTexture (1);
		yield return new WaitForSeconds (length / 2);

		CCSound.Play (gameObject, GameAudioType.Cake_FlourMix_Loop, true);
		m_Animation_Flour.Play ("flour_rotate_loop");
	}

	public void StopRotate ()
	{
		CCSound.Stop (gameObject);
		StartCoroutine (m_Animation_Flour.WaitForPlay ("flour_end"));
		StopGuide ();
	}

	public void SetTexture (int index)
	{
		// Writes to the shared material, so every renderer using that material shows the new
		// texture.
		m_RotateRender.sharedMaterial.SetTexture ("_MainTex", m_RotateTextureList [index]);
	}

	#endregion


	#region Mix

	private AnimationClip m_MixClip;
	private float m_MixInitLength = -1;
	private int m_MixInitFrame = -1;
	[HideInInspector]
	public bool MixInitFinished;

	private int m_CurMixFrame = 0;

	/// <summary>
	/// Advances the mix clip one step per call; the caller keeps calling until MixInitFinished.
	/// Example: a 2 s clip gives m_MixInitFrame = 60 * 3 = 180 steps, texture 1 at step 90, and
	/// MixInitFinished after the 180th call.
	/// </summary>
	public void PlayMixInit ()
	{
		if (m_MixInitLength == -1) {
			m_MixClip = m_Animation_Flour.GetClip ("flour_norotate");
			m_MixInitLength = m_MixClip.length;
			m_MixInitFrame = (int)(m_MixInitLength * 30) * 3;
			SetTexture (0);
		}

		float currentLength = (float)m_CurMixFrame / (float)m_MixInitFrame * m_MixInitLength;

		m_MixClip.SampleAnimation (m_Animation_Flour.gameObject, currentLength);

		if (m_CurMixFrame == (m_MixInitFrame / 2)) {
			SetTexture (1);
		}
		m_CurMixFrame++;
		if (m_CurMixFrame >= m_MixInitFrame) {
			MixInitFinished = true;
		}
	}

	#endregion

	private float m_RoateSpeed;

	public bool InManually;

	/// <summary>
	/// Only the sign of speed matters: positive adds 25, negative subtracts 25, and zero shrinks
	/// the magnitude by 16 while keeping the sign, snapping to 0 below 16 (for example, -40 becomes
	/// -24).
	/// </summary>
	public void AddRotate (float speed)
	{
		float maxSpeed = 700.0f;
		if (!MixInitFinished) {
			maxSpeed = 400.0f;
		}
		if (speed == 0) {
			float circSpeed = Mathf.Abs (m_RoateSpeed);
			if (circSpeed < 16) {
				m_RoateSpeed = 0;
			} else {
				m_RoateSpeed = ((circSpeed - 16)) * (m_RoateSpeed / circSpeed); 
			} 
		} else if (speed > 0) {
			m_RoateSpeed += 25;
			// Passing the current value as the lower bound makes this an upper cap only: 390 + 25
			// = 415 becomes 400 before the mix intro ends, and the cap is 700 after.
			m_RoateSpeed = Mathf.Clamp (m_RoateSpeed, m_RoateSpeed, maxSpeed);
		} else {
			m_RoateSpeed -= 25; 
			m_RoateSpeed = Mathf.Clamp (m_RoateSpeed, -maxSpeed, m_RoateSpeed);
		}

	}

	bool m_InDrag;

	/// <summary>
	/// m_RoateSpeed is applied as degrees per second; m_InDrag is written both by SetInDrag and by
	/// the flour drag handlers.
	/// </summary>
	void Update ()
	{

		if (!InManually)
			return;
		
		if (!m_InDrag)
			return;

		float angle = m_RoateSpeed * Time.deltaTime;
		RotateAngle (angle);
	}

	public void SetInDrag (bool value)
	{
		m_InDrag = value;
	}

	public float RotateSpeed {
		get { return m_RoateSpeed; }
	}

	/// <summary>
	/// m_FollowTransform must be set through SetFollowTransform before this runs.
	/// </summary>
	public void RotateAngle (float angle)
	{
		//自转
		m_RotateRender.transform.parent.Rotate (new Vector3 (0, 0, angle));

		//美你嗯围绕容器转
		m_FollowTransform.Rotate (new Vector3 (0, angle, 0));
	}

	Transform m_FollowTransform;

	public void SetFollowTransform (Transform tran)
	{
		m_FollowTransform = tran;
	}

	#region guide

	private Coroutine m_GuideCoroutine;
	private bool m_InWait;

	private float m_StartTime;
	private bool m_InGuide;
	private int m_GuideFrame;

	/// <summary>
	/// Runs until StopGuide. While neither a hint nor a drag is active, it times the idle period
	/// and re-shows the hint after more than 3 s; any drag or visible hint resets the timer.
	/// </summary>
	IEnumerator GuideLoop ()
	{

		while (true) {
			if (m_InGuide || m_InDrag) {
				m_InWait = false;
			} else {
				if (!m_InWait) {
					m_StartTime = Time.time;
					m_InWait = true;
				}
				if (Time.time - m_StartTime > 3) {
					//显示瓷碗转动提示
					m_Guide.ShowRotateGuide ();
					m_GuideFrame = 0;
					m_InGuide = true;
				}
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	public void StopGuide ()
	{
		if (m_GuideCoroutine != null) {
			StopCoroutine (m_GuideCoroutine);
		}
		if (m_Guide != null) {
			m_Guide.Stop ();
		}
	}

	#endregion

	private Vector3 m_Offset;
	private Vector3 m_HitPoint;
	private bool m_InPlayParticle;

	private int m_StopCount;
	//处理搅拌
	void MoveDragRoot (Vector2 input)
	{ 
		Camera cam = Camera.main;
		Ray pRay = cam.ScreenPointToRay (Input.mousePosition);
		// Intersects the pointer ray with the constant-world-Z plane through the original hit
		// point, then subtracts the grab offset so the grabbed point stays under the pointer.
		// Example: origin z -1, direction z 0.5, hit z 0 gives distance 2.
		float distanceToDesiredPos = (m_HitPoint.z - pRay.origin.z) / pRay.direction.z;
		m_DragRoot.position = pRay.GetPoint (distanceToDesiredPos) - m_Offset;

		Vector3 pLocalePos = m_DragRoot.localPosition;
		pLocalePos.z = Mathf.Clamp (pLocalePos.z, -0.02f, 0.02f);
		m_DragRoot.localPosition = pLocalePos;

		//模拟面粉摇晃
		if (pLocalePos.x.InRange (-0.1f, 0.1f)) {
			PlayShake ();
		}
	}

	private float m_LastPosition;

	void OnDragStart (DragGesture pDragGesture)
	{
		//检测点击位置是否搅拌位置
		RaycastHit hitInfo = CCCollider.GetColliderHit (Camera.main,
			                     m_DragCollider,
			                     Input.mousePosition
		                     );
		//如果点击位置在搅拌范围内
		if (hitInfo.collider != null) {

			m_HitPoint = hitInfo.point;
			m_Offset = m_HitPoint - m_DragRoot.position;

			m_InDrag = true;
			m_StopCount = 0;

			//处理提示

			if (m_InGuide) {
				m_Guide.SetDragPress (true);
			}

			// Cancels the return tween from OnDragEnd so it does not fight the new drag.
			LeanTween.cancel (m_DragRoot.gameObject);
		}
	}

	void OnDragMove (DragGesture pDragGesture)
	{
		if (!m_InDrag)
			return;

		m_StopCount = 0;
		if (!m_Particle.isPlaying) {
			CCSound.Play (gameObject, GameAudioType.Cake_Flour_Shake, true);
			m_Particle.Play ();
		}

		MoveDragRoot (pDragGesture.Position);

		//处理提示
		if (m_InGuide) {
			m_GuideFrame ++;
			// After 20 moves with the hint shown, it is hidden and m_InGuide cleared, letting
			// GuideLoop start its idle timer.
			if (m_GuideFrame == 20) {
				m_Guide.Stop ();
				m_InGuide = false;
			}
		}
	}

	void OnDragEnd (DragGesture pDragGesture)
	{
		bool wasInDrag = m_InDrag;
		if (m_InDrag) {
			m_InDrag = false;
			// Returns the root to its local origin over 0.5 s; OnDragStart cancels this if a new
			// drag begins.
			LeanTween.moveLocal (m_DragRoot.gameObject, Vector3.zero, 0.5f);
		}

		CCSound.Stop (gameObject);
		m_Particle.Stop ();
		m_StopCount = 0;
		if (wasInDrag) {
			if (m_InGuide) {
				m_Guide.SetDragPress (false);
			}
		}
	}
}
