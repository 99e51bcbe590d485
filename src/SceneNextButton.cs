/*
 * A next-step button that shows or hides itself on the enable signal and changes its icon on the
 * state signal. It can run a looping scale pulse, and a click enters m_NextSceneID unless that ID
 * is None.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneNextButton : CCButton
{
	[Inject]
	public NextButtonEnableSingal m_EnableSingal{ get; set; }

	[Inject]
	public NextButtonStateSingal m_StateSingal{ get; set; }


	[SerializeField]
	GameSceneID
		m_NextSceneID;

	[SerializeField]
	bool
		m_PlayPingpong;


	NextButtonState
		m_CurState;
	Image
		m_Icon;

	protected override void AddListeners()
	{
		base.AddListeners();
		m_EnableSingal.AddListener(SetNextButtonEnable);
		m_StateSingal.AddListener(SetState);

	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		m_EnableSingal.RemoveListener(SetNextButtonEnable);
		m_StateSingal.RemoveListener(SetState);
	}

	protected override void Start()
	{
		base.Start();

		m_Icon = GetComponent<Image>();

		if(m_PlayPingpong)
			PlayPingpong();
	}

	/// <summary>
	/// Starts true, so the first Show does nothing, and repeat calls to Show or Hide are ignored.
	/// </summary>
	bool InShow = true;

	public void Show()
	{
		if(InShow)
			return;
		InShow = true;

		gameObject.SetActive(true);

		if(m_PlayPingpong)
			PlayPingpong();
	}

	public void Hide()
	{
		if(!InShow)
			return;
		InShow = false;

		gameObject.SetActive(false);
	}

	public void PlayShowEffect()
	{
		CCLoad.LoadGameObject("particle_getfree", transform, true);
		CCSound.Play(GameAudioType.Button_Released);
	}

	/// <summary>
	/// The scale is reset and running tweens are cancelled before pulsing from 1 to 1.1 over one
	/// second each way, so pulses never stack. The flag makes a button release restart the pulse.
	/// </summary>
	public void PlayPingpong()
	{
		transform.localScale = Vector3.one;
		LeanTween.cancel(gameObject);
		LeanTween.scale(gameObject, Vector3.one * 1.1f, 1).setLoopPingPong();
		m_PlayPingpong = true;
	}

	public void StopPingpong()
	{
		transform.localScale = Vector3.one;
		LeanTween.cancel(gameObject);
		m_PlayPingpong = false;
	}

	/// <summary>
	/// Pressing stops the pulse. Releasing restarts it when the flag is set.
	/// </summary>
	protected override void OnButtonPress(bool press)
	{
		base.OnButtonPress(press);

		LeanTween.cancel(gameObject);

		if(!press && m_PlayPingpong)
		{
			PlayPingpong();
		}
	}

	void SetNextButtonEnable(bool enable)
	{
		if(enable)
			Show();
		else
			Hide();
	}

	public void SetState(NextButtonState state)
	{
		switch (state)
		{
			case NextButtonState.Next:
				SetNextState();
				break;
			case NextButtonState.Complete:
				SetCompleteState();
				break;
			default:
				break;
		}

		// The state is stored after the handlers run, so SetCompleteState compares against the
		// previous state.
		m_CurState = state;

	}

	public void SetNextState()
	{

		m_Icon.sprite = CCLoad.LoadSprite("common_btn_next");
	}
	
	public void setVoteState()
	{
		m_Icon.sprite = CCLoad.LoadSprite("common_btn_vote");
	}
	public void SetCompleteState()
	{
		m_Icon.sprite = CCLoad.LoadSprite("common_btn_yes");

		// The first switch to Complete clears InShow so that Show runs again even if the button is
		// visible, which reactivates it and restarts the pulse.
		if (m_CurState != NextButtonState.Complete)
		{
			InShow = false;
			Show();
		}

	}

	public void SetNextSceneID(GameSceneID ID)
	{
		m_NextSceneID = ID;
	}
	protected override void OnButtonClick()
	{
		base.OnButtonClick();
		// None means the button does not navigate. Otherwise the entry event is recorded before
		// entering the scene.
		if(m_NextSceneID != GameSceneID.None)
		{
			CCBehavior.SetSceneState(SceneEnterEventType.From_Done_Click, m_NextSceneID);
			GameMainController.EnterScene(m_NextSceneID);
		}
	}
}
