/*
 * Runs the kiwi-peeling step: the camera moves in, the kiwi root drops into view, and a drag guide
 * appears. A tool follows the finger while it is down. Dragging the tool's cut point across a peel
 * strip's collider plays that strip's animation, with looping peel sound while strips are being
 * hit. Strips are peeled in pairs for each facing, and the kiwi turns to the next facing when both
 * strips of the current pair finish; drags are ignored during the turn. When every strip has
 * finished, the view removes itself and creates the kiwi cutting step.
 */
using System.Collections;
using System.Collections.Generic;
using Gesture;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;

public class CakeKiwiControl : CCDragGameView
{
	[SerializeField]
	CakeKiwiTool m_Tool;

	[SerializeField]
	GameObject m_Rotate;

	[SerializeField]
	GameObject m_PeelRoot;

	[SerializeField]
	Transform m_GuideTrans;

	[Inject]
	public DownEventSignal m_DownSingal { get; set; }

	[Inject]
	public UpEventSignal m_UpSingal { get; set; }

	[Inject]
	public CakeStepFinishedSingal m_FinishedSingal { get; set; }

	Dictionary<int, CakeKiwiAnimation> m_KiwiAniDict;

	int m_RotateIndex;
	bool m_InRotate;

	CakeGuide m_Guide;

	CakeKiwiAnimation m_LastAnimation;

	float m_lastPos;

	#region "Sound"

	bool m_InPlaySound;

	#endregion

	public static CakeKiwiControl Create()
	{
		CakeKiwiControl instance = CCLoad.Load<CakeKiwiControl>("cake_kiwi_peel");
		return instance;
	}

	protected override void AddListeners()
	{
		base.AddListeners();
		m_DownSingal.AddListener(OnDownEvent);
		m_UpSingal.AddListener(OnUpEvent);
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		m_DownSingal.RemoveListener(OnDownEvent);
		m_UpSingal.RemoveListener(OnUpEvent);
	}

	protected override void Awake()
	{
		base.Awake();
		// The root is hidden and raised to local y 0.1 here, so that Start can reveal it and drop
		// it to 0 once the camera arrives.
		m_Rotate.gameObject.SetActive(false);
		m_Rotate.transform.SetLocal_Y(0.1f);
	}

	protected override void Start()
	{
		base.Start();

		StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject, new Vector3(-1.65f, 0.377f, -0.348f), new Vector3(11.48f, 180, 0), 1, () =>
		{
			m_Rotate.gameObject.SetActive(true);
			InitAnimation();
			LeanTween.moveLocalY(m_Rotate, 0, 0.5f).setEase(LeanTweenType.easeInQuad).setOnComplete(InitGuide);
		}));
	}

	void InitGuide()
	{
		m_Guide = CakeGuide.Create();
		m_Guide.ShowDragGuide(CCTool.GetSceneToUIWorldPos(m_GuideTrans.position), GuideArrowType.Down);
	}

	void InitAnimation()
	{
		// Keys come from each CakeKiwiAnimation's own index, and two strips with the same index
		// would make Add throw. The pair checks read keys 2r-1 and 2r for facings r from 1 to 4.
		m_KiwiAniDict = new Dictionary<int, CakeKiwiAnimation>();

		var animations = GetComponentsInChildren<CakeKiwiAnimation>();
		foreach (var itemAni in animations)
		{
			m_KiwiAniDict.Add(itemAni.index, itemAni);
			itemAni.onFinished = OnAnimationFinisehd;
		}

		// Facing 1 makes strips 1 and 2 the active pair.
		m_RotateIndex = 1;
		m_InRotate = false;
	}

	protected void OnDownEvent(FingerDownEvent down)
	{
		// A press that starts on UI leaves the tool hidden, and OnDrag then ignores the whole
		// drag.
		if (GameMainController.Instance.IsUITouched)
		{
			return;
		}
		m_Tool.UpdatePosition();
		m_Tool.gameObject.SetActive(true);
	}

	protected void OnUpEvent(FingerUpEvent up)
	{
		m_Tool.gameObject.SetActive(false);
	}

	protected override void OnDrag(DragGesture pDragGesture)
	{
		if (!m_Tool.gameObject.activeSelf)
		{
			return;
		}

		// The tool keeps following the finger during a turn; only peeling is paused.
		m_Tool.UpdatePosition();

		if (m_InRotate)
		{
			return;
		}

		switch ((ContinuousGesture)pDragGesture)
		{
			case { Phase: ContinuousGesturePhase.Updated }:
                {
                    // A stationary update stops the sound and returns early, leaving
                    // m_LastAnimation unchanged.
                    if (pDragGesture.DeltaMove.sqrMagnitude == 0)
                    {
						StopSound();
						return;
                    }

					//是否hit动画
					var pos = CCTool.GetSceneToScreenPos(m_Tool.GetCutPos());

					var animation = GetTouchAniamtion(pos);
					if (animation != null)
					{
						//是否需要检测速度
						if (!m_InPlaySound)
						{
							CCSound.Play(this.gameObject, GameAudioType.Cake_Fruit_Peel_Normal, true);
							m_InPlaySound = true;
						}

						if (m_Guide != null) m_Guide.AddGuideFrame();
						animation.PlayAnimation();
						//进入新的动画，重置速度判断
						if (animation != m_LastAnimation)
						{
							animation.SetDragStartPostion(Time.time, pos.y);

						}
						else
						{
							animation.CheckSpeed(Time.time, pos.y);
						}
					}
					else
					{
						StopSound();
						//不在动画中的话
						if (m_LastAnimation != null && !m_LastAnimation.IsFinished)
						{
							// The last strip keeps receiving speed checks with the current time
							// and screen y after the cut point leaves its collider, as long as
							// that strip hasn't finished.
							m_LastAnimation.CheckSpeed(Time.time, pos.y);
						}
					}

					// This becomes null when no active strip was hit, so re-entering a strip
					// restarts its drag timing through SetDragStartPostion.
					m_LastAnimation = animation;
				}
                break;
			case { Phase: ContinuousGesturePhase.Ended }:
				{
					StopSound();
				}
				break;
		}
	}

	void StopSound()
    {
		if (m_InPlaySound)
		{
			CCSound.Stop(this.gameObject);
			m_InPlaySound = false;
		}
	}

	CakeKiwiAnimation GetTouchAniamtion(Vector3 screenpos)
	{
		CakeKiwiAnimation animationTarget = null;
		// Returns null when nothing is hit, when the hit strip has finished, or when the strip
		// belongs to another facing.
		var kiCollider = CCCollider.GetComponent<CakeKiwiCollider>(Camera.main, screenpos);
		if (kiCollider != null)
		{
			animationTarget = m_KiwiAniDict[kiCollider.index];
			if (animationTarget.IsFinished)
			{
				return null;
			}

			//检测动画是否符合，一次2个，判断2和3
			var dstIndex = m_RotateIndex * 2 - 1;
			// With m_RotateIndex at 3, dstIndex is 5, so only strips 5 and 6 are accepted.
			if (animationTarget.index != dstIndex && animationTarget.index != dstIndex + 1)
			{
				return null;
			}
		}

		return animationTarget;
	}

	IEnumerator RotateWiki()
	{
		StopSound();
		m_InRotate = true;
		// The index is incremented before the switch, so the first turn uses case 2 and goes to
		// 124 degrees. Every turn takes 0.3 s, which matches the wait below.
		m_RotateIndex++;
		switch (m_RotateIndex)
		{
			case 2:
				CCAction.RotateToY(m_Rotate, 124, 0.3f);
				break;
			case 3:
				CCAction.RotateToY(m_Rotate, -142, 0.3f);
				break;
			case 4:
				CCAction.RotateToY(m_Rotate, -46, 0.3f);
				break;
		}
		yield return new WaitForSeconds(0.3f);
		m_InRotate = false;
	}

	void OnAnimationFinisehd()
	{
		bool result = true;
		foreach (var itemKv in m_KiwiAniDict)
		{
			if (!itemKv.Value.IsFinished)
			{
				result = false;
				break;
			}
		}

		if (result)
		{
			PlayEnd();
		}
		else
		{
			//判断当前动画是否播放完毕
			var dstIndex = m_RotateIndex * 2 - 1;
			// No turn starts from facing 4; from there, only the all-finished branch above can end
			// the step.
			if (m_KiwiAniDict[dstIndex].IsFinished
				&& m_KiwiAniDict[dstIndex + 1].IsFinished
				&& m_RotateIndex != 4)
			{
				StartCoroutine(RotateWiki());
			}
		}
	}

	void PlayEnd()
	{
		// Destroy is deferred to the end of the frame, so the following lines still run. The kiwi
		// cutting step is created and m_Rotate is hidden within this same call.
		CCSound.Stop(this.gameObject);
		Destroy(m_Guide.gameObject);
		m_PeelRoot.gameObject.SetActive(false);
		Destroy(this.gameObject);

		CakeKiwiCutControl.Create();
		m_Rotate.gameObject.SetActive(false);
	}

}
