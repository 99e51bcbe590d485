/*
 * Runs the push step of the cake: an intro animation, then a drag in which the player sweeps a
 * knife leftward across a board to push the shattered pieces off. Init moves the camera and board
 * and brings the knife in. Only when the knife tween completes does it clear m_InInited, start the
 * UpdateChecke coroutine and create the guide. OnDrag moves the knife and push object along the
 * line between m_Left and m_Right. UpdateChecke ends the step by destroying the guide and calling
 * onFinished once every piece has fallen below m_FinishTrans.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using System;

public class CakeBananaPush : GameView
{
	public Action onFinished = () => {};
	[SerializeField]
	private GameObject
		m_PushObj;
	[SerializeField]
	private GameObject
		m_Board;
	[SerializeField]
	private GameObject
		m_TouchBoard;
	[SerializeField]
	private Transform
		m_Left;
	[SerializeField]
	private Transform
		m_Right;
	[SerializeField]
	private GameObject
		m_Knife;
	[SerializeField]
	private Transform
		m_FinishTrans;
	[SerializeField]
	private CakeCutBowlControl
		m_Bowl;
	[SerializeField]
	private Transform
		m_CameraPush;
	[SerializeField]
	private Transform
		m_PushInit;
	[SerializeField]
	private Transform
		m_PushReady;
	[SerializeField]
	private Transform
		m_PushGuideTrans;
	
	
	private Collider
		m_BoardCollider;
	
	private CakeGuide
		m_Guide;
	
	private List<ShatterTool>
		m_ShtterList;
	
	/// <summary>
	/// True while the intro plays; OnDrag ignores all gestures while it is set.
	/// </summary>
	private bool
		m_InInited;

	private float move_length;
	/// <summary>
	/// Screen x of the last accepted drag position. It is compared against the next update to
	/// reject rightward movement.
	/// </summary>
	private float move_x;
	private bool m_InDrag;


	public void Init()
	{
		m_InInited = true;
		m_BoardCollider = m_TouchBoard.GetComponent<Collider>();
		Camera main_camera = Camera.main;
		m_ShtterList = new List<ShatterTool>(GetComponentsInChildren<ShatterTool>());
		// Pieces are frozen so the board and camera tweens do not knock them loose. The freeze is
		// lifted once the knife starts moving in.
		foreach (ShatterTool shatter in m_ShtterList)
		{
			shatter.GetComponent<Rigidbody>().constraints = 
				RigidbodyConstraints.FreezeAll;
		}
		m_Bowl.Play();


		
		StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, m_CameraPush, 0.5f));
		
		CCAction.RotateTo(m_Board, new Vector3(0, 0, -23.479f), 0.5f, LeanTweenType.linear);
		LeanTween.moveLocal(m_Board, new Vector3(0.0310f, 0.28f, 0.016f), 0.5f)
			.setOnComplete( () => {
				
				LeanTween.moveLocalX(m_Board, 0.113f, 0.3f)
					.setOnComplete( () => {
						m_PushObj.SetActive(true);
						m_Knife.transform.position = m_PushReady.position;
						m_Knife.gameObject.SetActive(true);
						LeanTween.move(m_Knife.gameObject, m_PushInit.position, 0.5f)
							.setOnComplete( () => {
								m_InInited = false;
								StartCoroutine(UpdateChecke());
								InitGuide();
						});
						
						// The list is rebuilt before unfreezing so it matches the current
						// children.
						m_ShtterList = new List<ShatterTool>(GetComponentsInChildren<ShatterTool>());
						foreach (ShatterTool shatter in m_ShtterList)
						{
							shatter.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
						}
					});
			});
	}
	
	private bool inPlaySound = false;

	private void InitGuide()
	{
		m_Guide = CakeGuide.Create();
		m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_PushGuideTrans.position), CCTool.GetSceneToUIWorldPos(m_Right.position), CCTool.GetSceneToUIWorldPos(m_Left.position));
		m_Guide.SetLoopEnable(true);
	}

	IEnumerator UpdateChecke()
	{
		m_ShtterList = new List<ShatterTool>(GetComponentsInChildren<ShatterTool>());

		while (true)
		{
			bool allFinished = true;
			foreach (ShatterTool shatter in m_ShtterList)
			{
				// A piece counts as finished when the centre of its render bounds is below the
				// finish mark's y. A single piece above the mark keeps the loop running.
				if (shatter.GetComponent<MeshRenderer>().bounds.center.y > m_FinishTrans.position.y)
				{
					allFinished = false;
					break;
				}
			}
			
			if (allFinished)
			{
				Destroy(m_Guide.gameObject);
				onFinished();
				break;
			}
			// Checks once per frame, at frame end, until everything has fallen.
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void OnDrag(DragGesture pDragGesture)
	{
		if (m_InInited)
			return;

		switch (pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			// A drag counts only if it starts on the touch board; otherwise the Updated phase does
			// nothing.
			m_InDrag = m_BoardCollider.GetHitEnable(Input.mousePosition);

			if (!m_InDrag)
				return;

			move_x = pDragGesture.Position.x;
			Move();
			m_Guide.SetDragPress(true);
			m_Guide.SetLoopEnable(false);
			
			break;
		case ContinuousGesturePhase.Updated:

			if (!m_InDrag)
				return;
			m_Guide.AddGuideFrame();

			// Only leftward movement (screen x decreasing) pushes. A pause or any rightward step
			// stops the sound without moving anything.
			if (pDragGesture.DeltaMove.sqrMagnitude == 0f || 
				pDragGesture.Position.x > move_x)
			{
				StopSound();
				return;
			}

			PlaySound();

			
			Move();
			move_x = pDragGesture.Position.x;
			
			break;
		case ContinuousGesturePhase.Ended:

			StopSound();
			m_Guide.SetDragPress(false);
			m_Guide.SetLoopEnable(true);
			// On release the knife snaps back to its start, while m_PushObj stays where it was
			// left.
			m_Knife.transform.position = m_PushInit.position;

			if (!m_InDrag)
				return;

			break;
		}
	}

	private void PlaySound()
	{
		// The guard keeps the looping sound from restarting on every drag update.
		if (inPlaySound)
			return;
		CCSound.Play(this.gameObject, GameAudioType.Cake_Fruit_Push, true);
		inPlaySound = true;
	}

	private void StopSound()
	{
		CCSound.Stop(this.gameObject);
		inPlaySound = false;
	}
	
	private void Move()
	{
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		Plane surface = new Plane(m_TouchBoard.transform.forward, m_TouchBoard.transform.position);
		
		float enter;
		
		if (surface.Raycast(ray, out enter))
		{
			var worldPosition = ray.GetPoint(enter);
			
			// Clamps with m_Right as the minimum and m_Left as the maximum, so the layout expects
			// m_Right to lie at the smaller x.
			float x = Mathf.Clamp(worldPosition.x, m_Right.position.x, m_Left.position.x);
			
			Vector3 moveVect = m_Right.position - m_Left.position;
			// Interpolates from Left toward Right by the fraction of x travelled, so y and z
			// follow a sloped board. With Left.x 0.2, Right.x 0 and x 0.1, t = (0.1 − 0.2) / (0 −
			// 0.2) = 0.5, which gives the midpoint.
			Vector3 target = m_Left.position + new Vector3(((x - m_Left.position.x) / moveVect.x) * moveVect.x, 
			                                               ((x - m_Left.position.x) / moveVect.x) * moveVect.y,
			                                               ((x - m_Left.position.x) / moveVect.x) * moveVect.z);

			// Lifts the target slightly above the board surface.
			target.y += 0.013f;
			
			m_PushObj.transform.position = target;
			m_Knife.transform.position = target;
		}
	}
}
