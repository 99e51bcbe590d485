/*
 * Lets the player stir a bowl by hand. A stirrer follows the pointer inside a small circle around
 * its start point. Drag direction, from the sign of a cross product about the centre, sets a spin
 * value that drives the flour rotation, the progress bar and the bowl frame animation. SetFlour
 * must come before any drag, and PlayInit records the centre and starts a guide loop that re-shows
 * the rotate hint after three idle seconds. When not dragging, Update keeps the flour turning and,
 * unless the player is holding still, orbits the stirrer with it.
 */
using UnityEngine;
using System.Collections;
using TabTale;

public class CakeManuallyControl : GameView
{
	[SerializeField]private Transform m_MoveTrans;
	private Vector3 m_StartPos;
	private Vector3 m_DragPos;

	[SerializeField]private Transform m_MoveTag;
	private Vector3 m_AnglePos;
	private Vector3 m_Offset;
	private CakeFlourControl m_FlourControl;

	private CakeStirrerProcess m_Processbar;
	private CCFrameAniamtion m_BowlFrameAnimation;

	private int m_SlowCount;
	public float move_scale = 0.01f*0.05f;
	public float scale;
	private float dragSpeed;
	/// <summary>
	/// Starts true so Update leaves things still until PlayInit clears it.
	/// </summary>
	private bool onDrag = true;
	private bool onHold;
	private CakeGuide m_Guide;
	private bool m_InGuide;
	private int m_GuideFrame;

	private bool m_InPlaySound;

	private bool m_InWait;
	private float m_StartTime;
	public void SetFlour(CakeFlourControl control,CakeStirrerProcess bar,CakePlantControl bowl)
	{
		m_Processbar = bar;
		m_FlourControl = control;
		m_FlourControl.InManually = true;
		m_BowlFrameAnimation = bowl.GetBowlFrameAniamtion ();
	}
	protected override void Start()
	{
		base.Start ();
		// m_Offset keeps the stirrer at the same spot relative to the tag when the tag is placed
		// on a point under the pointer.
		m_Offset = m_MoveTrans.position - m_MoveTag.position;
	}
	public void PlayInit()
	{
		m_StartPos = m_MoveTag.position;
		m_AnglePos = m_MoveTag.position;
		m_Guide = CakeGuide.Create ();
		m_Guide.ShowRotateGuide ();
		m_InGuide = true;
		m_GuideFrame = 0;
		StartCoroutine (GuideLoop ());
		onDrag = false;
	}
	public void OnDrag(DragGesture pDragGesture)
	{
		switch (pDragGesture.Phase) 
		{
		case ContinuousGesturePhase.Started:
			onDrag = true;
			onHold = false;
			m_FlourControl.SetInDrag (true);
			m_AnglePos = GetTouchPos ();
			if(m_InGuide)
			{
				m_Guide.SetDragPress (true);
			}
			break;
		case ContinuousGesturePhase.Updated:
			{
				Move (pDragGesture.DeltaMove);
				UpdateDragSpeed (pDragGesture.DeltaMove);
				MoveRotate (pDragGesture.DeltaMove);
				m_FlourControl.AddRotate (scale);
				// The flour turns by its current speed times the frame time, so the turn depends
				// on frame rate.
				float angle = m_FlourControl.RotateSpeed * Time.deltaTime;
				m_FlourControl.RotateAngle (angle);
				if (onDrag)
				{
                    m_BowlFrameAnimation.PlayByFrame();
				}
				if(m_InGuide)
				{
					m_GuideFrame ++;
					if(m_GuideFrame == 20)
					{
						m_Guide.Stop ();
						m_InGuide = false;
					}
				}
			}break;
		case ContinuousGesturePhase.Ended:
			{
				onDrag = false;
				onHold = false;
				m_FlourControl.SetInDrag (false);
				if (m_InPlaySound)
				{
					CCSound.Stop (this.gameObject);
					m_InPlaySound = false;
				}
				if(m_InGuide)
				{
					m_Guide.SetDragPress (false);
				}
			}break;
		}
	}
	public void Show()
	{
		this.gameObject.SetActive (true);
	}
	private Vector3 GetTouchPos()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		// Intersects the pointer ray with the horizontal plane at this object's height: d is the
		// distance along the ray that closes the height gap.
		float d = (this.transform.position.y - ray.origin.y) / ray.direction.y;
		Vector3 pos = ray.GetPoint (d);
		return pos;
	}
	private enum RotateType
	{
		Null,
		Clockwise,
		Anticlockwise
	}
	/// <summary>
	/// Compares the previous and current touch points, both relative to the centre and flattened to
	/// the ground plane. Example: (1,0,0) then (0,0,1) gives a cross y of -1, so Anticlockwise.
	/// </summary>
	private RotateType GetRotateType()
	{
		Vector3 lastPos = m_AnglePos;
		m_AnglePos = GetTouchPos ();
		Vector3 vA = lastPos - m_StartPos;
		Vector3 vB = m_AnglePos - m_StartPos;

		vA.y = 0;
		vB.y = 0;

		Vector3 result = Vector3.Cross (vA, vB);
		if(result.y > 0)
		{
			return RotateType.Clockwise;
		}
		else if(result.y < 0)
		{
			return RotateType.Anticlockwise;
		}
		return RotateType.Null;
	}
	private void UpdateDragSpeed(Vector2 DeltaMove)
	{
		float result = DeltaMove.magnitude;
		if(result == 0)
		{
			if(m_SlowCount < 5)
			{
				m_SlowCount++;
			}
			// Five zero-length updates in a row count as holding still: spin stops, the loop sound
			// ends, and Update turns the flour but not the stirrer.
			if(m_SlowCount >= 5)
			{
				scale = 0;
				onDrag = false;
				onHold = true;
				if(m_InPlaySound)
				{
					CCSound.Stop (this.gameObject);
					m_InPlaySound = false;
				}
			}
		}
		else
		{
			m_SlowCount = 0;
			onDrag = true;
			onHold = false;
			if(!m_InPlaySound)
			{
				m_InPlaySound = true;
				CCSound.Play(this.gameObject,GameAudioType.Cake_FlourMix_Manual,true);
			}
			// If the direction is Null, scale keeps its last value.
			RotateType type = GetRotateType ();
			if(type == RotateType.Anticlockwise)
			{
				scale = -0.6f;
			}
			else if(type == RotateType.Clockwise)
			{
				scale = 0.6f;
			}
		}
	}
	private void MoveRotate(Vector2 DeltaMove)
	{
		if(scale == 0)
		{
			return;
		}
		if(m_Processbar != null)
		{
			// Each update with a nonzero spin adds 0.002 to the progress bar.
			m_Processbar.AddPersent (0.002f);
		}
		if(m_FlourControl.MixInitFinished)
		{
			return;
		}
		m_FlourControl.PlayMixInit ();
	}
	private void Update()
	{
		if(!onDrag)
		{
			m_FlourControl.AddRotate (0);
			float angle = m_FlourControl.RotateSpeed * Time.deltaTime;
			m_FlourControl.RotateAngle (angle);
			if(!onHold)
			{
				m_MoveTrans.RotateAround (m_StartPos, Vector3.up, angle);
			}
		}
	}
	private IEnumerator GuideLoop()
	{
		while(true)
		{
			if(m_InGuide || onDrag)
			{
				m_InWait = false;
			}
			else
			{
				if(!m_InWait)
				{
					m_StartTime = Time.time;
					m_InWait = true;
				}
				if(Time.time - m_StartTime > 3)
				{
					m_Guide.ShowRotateGuide ();
					m_GuideFrame = 0;
					m_InGuide = true;
				}
			}
			yield return new WaitForEndOfFrame ();
		}
	}
	public void StopGuide()
	{
		CCSound.Stop (this.gameObject);
		m_InPlaySound = false;
		StopAllCoroutines ();
		m_Guide.Stop ();
		LeanTween.moveLocalY (m_MoveTrans.gameObject, 0.6f, 0.5f);
	}
	private void Move(Vector2 _DeltaMove)
	{
		Vector3 pos;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		float d = (m_MoveTag.position.y - ray.origin.y) / ray.direction.y;
		pos = ray.GetPoint (d);
		m_MoveTrans.transform.position = pos + m_Offset;

		// The clamp uses the horizontal distance from the centre only, pulling the tag back onto a
		// 0.055 circle along the same direction.
		Vector3 tmp = m_MoveTag.position - m_StartPos;
		tmp.y = 0;
		if(tmp.magnitude > 0.055f)
		{
			Vector3 p = m_StartPos + 0.055f / tmp.magnitude * tmp;
			m_MoveTrans.transform.position = p + m_Offset;
		}
	}
}
