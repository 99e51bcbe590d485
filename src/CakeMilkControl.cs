/*
 * Runs a milk-pouring step in which the carton is dragged onto a bowl. Start records the carton's
 * offset from the drag collider, and InitButter moves the camera, slides the carton to pos_start
 * and shows a finger guide. A drag counts only if it starts on the drag collider. It moves the
 * carton along a fixed-z plane, and touching the bowl collider starts Play, which runs the pour
 * animation and sound and dispatches Milk. Releasing anywhere else sends the carton back. m_InInit
 * and m_InPlay block input during these tweens.
 */
using UnityEngine;
using System.Collections;
using TabTale.Zenmenia;
using TabTale;

public class CakeMilkControl : GameView
{
	[Inject]
	public DragGestureSignal m_dragGestureSignal { get; set; }

	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal { get; set; }

	[SerializeField]
	private Collider m_BowlCollider;

	[SerializeField]
	private Collider m_DragCollider;

	[SerializeField]
	private GameObject m_MilkObj;

	[SerializeField]
	private GameObject m_GuideObj;

	private Vector3 offset;

	private Vector3 pos_start = new Vector3 (-0.11f, -0.09f, 0);

	private bool m_InInit;

	private bool m_InDrag;

	private bool m_InPlay;

	public static CakeMilkControl Create(Transform parent)
	{
		CakeMilkControl ctrl = CCLoad.Load<CakeMilkControl> ("milk/cake_milk", parent);
		return ctrl;
	}

	protected override void AddListeners ()
	{
		base.AddListeners ();
		m_dragGestureSignal.AddListener (OnDrag);
	}

	protected override void RemoveListeners ()
	{
		base.RemoveListeners ();
		m_dragGestureSignal.RemoveListener (OnDrag);
	}

	protected override void Start ()
	{
		base.Start ();
		// Move adds this offset back, so the carton keeps the same distance from the drag point
		// instead of snapping its pivot to the finger.
		offset = m_MilkObj.transform.position - m_DragCollider.transform.position;

		StartCoroutine (InitButter ());
	}

	private IEnumerator InitButter()
	{
		m_InInit = true;
		yield return CCTool.MoveGameobject (Camera.main.gameObject, new Vector3 (-1.020f, 0.475f, -0.264f), 
			new Vector3(40f, 180f, 0f), 0.5f);
		CCAction.MoveLocal (m_MilkObj, pos_start, 0.5f);

		yield return new WaitForSeconds (0.5f);
		m_InInit = false;
		Vector3 start = CCTool.GetSceneToUIWorldPos (m_DragCollider.transform.position);
		Vector3 end = CCTool.GetSceneToUIWorldPos (m_GuideObj.transform.position);
		GameMainController.Guide.ShowFinger (start, end, false);
	}

	private void OnDrag(DragGesture pDragGesture)
	{
		if (m_InInit)
		{
			return;
		}

		if (m_InPlay)
		{
			return;
		}

		switch (pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			// The hit test runs only at the start of a drag. If the press began off the carton,
			// every update in that drag is ignored until the next start.
			m_InDrag = GetTouchEnable ();
			break;

		case ContinuousGesturePhase.Updated:
			if (pDragGesture.DeltaMove.sqrMagnitude == 0)
			{
				return;
			}

			if (!m_InDrag)
			{
				return;
			}
			Move ();

			if(CCCollider.IsTouchCollider( Camera.main, m_BowlCollider))
			{
				// Play sets m_InPlay before its first yield, so the updates that follow return
				// early and Play is not started twice.
				StartCoroutine (Play ());
			}

			break;

		case ContinuousGesturePhase.Finished:
			if (m_InDrag)
			{
				m_InDrag = false;

				// m_InDrag is false once Play has begun, so a release after reaching the bowl
				// never runs MoveBack.
				StartCoroutine (MoveBack ());
			}

			break;
		}
	}

	private IEnumerator Play()
	{
		m_InDrag = false;
		m_InPlay = true;
		GameMainController.Guide.Hide ();

		// The carton is first moved to a zero position and rotation over 0.3 s, then the camera
		// shift runs alongside the pour animation.
		yield return CCTool.MoveGameobject (m_MilkObj, Vector3.zero, Vector3.zero, 0.3f);

		StartCoroutine (CCTool.MoveGameobject (Camera.main.gameObject, new Vector3 (-0.945f, 0.46f, -0.264f), 
			new Vector3(40f, 180f, 0f), 0.5f));

		Animation m_Animation = m_MilkObj.GetComponent<Animation> ();
		// The sound coroutine runs alongside the animation wait and starts its timed pour sound
		// after a fixed delay.
		StartCoroutine (PlaySound ());
		yield return m_Animation.WaitForPlay ();

		CCSound.Stop (gameObject);
		m_DragCollider.gameObject.SetActive (false);
		m_BowlCollider.gameObject.SetActive (false);
		m_InPlay = false;
		// Unsubscribing here ends all drag handling for this view, and the disabled colliders
		// cannot be hit again.
		m_dragGestureSignal.RemoveListener (OnDrag);
		m_FinishedSingal.Dispatch (CakeStep.Milk);
	}

	private IEnumerator PlaySound()
	{
		yield return new WaitForSeconds (0.9333333f);
		CCSound.PlayTimedSound (GameAudioType.Cake_Milk_Pour, 3.5666666f);
	}

	private IEnumerator MoveBack()
	{
		// m_InPlay blocks drags during the 0.3 s return tween.
		m_InPlay = true;

		CCAction.MoveLocal (m_MilkObj, pos_start, 0.3f);
		yield return new WaitForSeconds (0.3f);
		m_InPlay = false;
	}

	bool GetTouchEnable()
	{
		return CCCollider.GetHitEnable (m_DragCollider, Input.mousePosition);
	}

	public void Move( )
	{
		var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// Solves the mouse ray for the point whose z equals the drag collider's z. For example,
		// origin z -1 and direction z 0.5 with the collider at z 0 give t = 2.
		float t = (m_DragCollider.transform.position.z - ray.origin.z) / ray.direction.z;
		m_MilkObj.transform.position = (ray.GetPoint (t) + offset);
	}
}
