/*
 * Drives a stirring machine through two tap phases with a drag stage between them. Show plays the
 * intro animation and points a tap guide at the switch. The first tap switches it on, notifies the
 * stirrer controller and calls Play, which loops the rotation and shows a rotate-drag hint. Drags
 * then slide the machine around its start point. ShowEndGuide, which needs Play to have run, stops
 * the hint, returns the machine to its start and re-shows the tap guide, whose tap switches it off
 * and plays the end animation.
 */
using UnityEngine;
using TabTale;
using System.Collections;

public class CakeMachineryControl : GameView
{
	[SerializeField]private Animation m_Animation;
	[SerializeField]private Transform m_GuideTrans;
	[SerializeField]private CakeSwitchControl m_SwitchControl;
	[SerializeField]private ParticleSystem m_Particle;

	private Transform m_MoveTrans;
	public float move_scale = 0.01f*0.05f;
	public float speed;
	private Vector3 startPos;
	private CakeStirrerControl m_Control;

	private CCGuideManager m_ClickGuide;
	private bool m_InEndGuide;

	private CakeGuide m_Guide;
	private bool m_InGuide;
	private int m_GuideFrame;

	private bool m_InWait;
	private float m_StartTime;

	/// <summary>
	/// Set until the switch-on animation completes; while set, drags are ignored and a guide tap
	/// takes the switch-on branch.
	/// </summary>
	private bool m_InInitGuide = true;
	protected override void Start()
	{
		base.Start ();
		m_MoveTrans = this.transform.parent;
		startPos = m_MoveTrans.localPosition;
	}
	public void SetControl(CakeStirrerControl control)
	{
		m_Control = control;
	}
	public void ShowEndGuide()
	{
		StopGuide ();
		LeanTween.moveLocal (m_MoveTrans.gameObject, startPos, 0.3f).setOnComplete (()=>
			{
				m_InEndGuide = true;
				ShowGuide ();
			});
	}
	public void ShowGuide()
	{
		if(m_ClickGuide == null)
		{
			m_ClickGuide = CCGuideManager.Create ();
			m_ClickGuide.OnGuideClick = OnGuideClick;
		}
		m_ClickGuide.ShowTouch (CCTool.GetSceneToUIWorldPos(m_GuideTrans.position), true);
	}
	/// <summary>
	/// Each branch hides the tap guide at once but clears its own flag only in the switch animation
	/// callback.
	/// </summary>
	private void OnGuideClick()
	{
		if(m_InInitGuide)
		{
			m_ClickGuide.Hide ();
			CCSound.Play (GameAudioType.Cake_FlourMix_TurnOn);
			m_SwitchControl.PlayOn (()=>
			{
				m_InInitGuide = false;
				m_Control.OnMachineryStartClick ();
				Play ();
			});
		}
		if(m_InEndGuide)
		{
			m_ClickGuide.Hide ();
			CCSound.Play (GameAudioType.Cake_FlourMix_TurnOff);
			m_SwitchControl.PlayOff (()=>
			{
					m_InEndGuide = false;
					Destroy (m_ClickGuide.gameObject);
					PlayEnd();
			});
		}
	}
	private void PlayEnd()
	{
		m_Particle.Stop ();
		StartCoroutine (m_Animation.WaitForPlay ("end", ()=>
		{
			Destroy(this.gameObject);
		}));
		m_Control.OnMachineryEndClick ();
	}
	private bool onDrag;
	public void OnDrag(DragGesture pDragGesture)
	{
		if(m_InInitGuide)
		{
			return;
		}
		switch (pDragGesture.Phase) 
		{
		case ContinuousGesturePhase.Started:
			onDrag = true;
			if(m_InGuide)
			{
				m_Guide.SetDragPress (true);
			}
			break;
		case ContinuousGesturePhase.Updated:
			
			// A zero delta means the finger is held still, so speed drops to zero and nothing
			// moves.
			if(pDragGesture.DeltaMove.sqrMagnitude == 0f)
			{
				speed = 0;
			}
			else
			{
				Move(pDragGesture.DeltaMove);
				if(m_InGuide)
				{
					// The hint closes after 20 moving updates, counted across separate drags.
					m_GuideFrame ++;
					if(m_GuideFrame == 20)
					{
						m_Guide.Stop ();
						m_InGuide = false;
					}
				}
			}break;
		case ContinuousGesturePhase.Ended:
			speed = 0;
			onDrag = false;
			if(m_InGuide)
			{
				m_Guide.SetDragPress (false);
			}
			break;
		}
	}
	private void Move(Vector2 _DeltaMove)
	{
		Vector2 move = _DeltaMove;
		move *= move_scale;
		m_MoveTrans.AddLocal (new Vector3 (-move.x,0f,-move.y));
		// tmp is measured before clamping, so speed uses the unclamped distance. Example: a delta
		// of (100, 0) times 0.0005 shifts local x by -0.05 from centre, which is inside 0.055 but
		// over 0.03, so speed becomes 0.004.
		Vector3 tmp = m_MoveTrans.localPosition - startPos;
		if(tmp.magnitude > 0.055f)
		{
			Vector3 pos = startPos + 0.055f / tmp.magnitude * tmp;
			m_MoveTrans.localPosition = pos;
		}
		if(tmp.magnitude > 0.03)
		{
			speed = 0.004f;
		}
		else
		{
			speed = 0.002f;
		}
	}

	public void Show()
	{
		this.gameObject.SetActive (true);
		m_Animation.gameObject.SetActive (true);
		StartCoroutine (m_Animation.WaitForPlay ("show",()=>
		{
			ShowGuide();
			m_InInitGuide = true;
		}));
	}
	public void Play()
	{
		m_Particle.Play ();
		m_Animation.Play ("rotate");
		m_Animation.PlayQueued ("rotate_loop", QueueMode.CompleteOthers);
		m_Guide = CakeGuide.Create ();
		m_Guide.SetRotateUnClock ();
		m_Guide.ShowRotateGuide ();
		m_InGuide = true;
		m_GuideFrame = 0;
		StartCoroutine (GuideLoop ());
	}
	/// <summary>
	/// Once neither the hint nor a drag is active, starts a timer; after more than three idle
	/// seconds it re-shows the hint and restarts the movement count.
	/// </summary>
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
		// This also ends GuideLoop.
		StopAllCoroutines ();
		m_Guide.Stop ();
	}
}
