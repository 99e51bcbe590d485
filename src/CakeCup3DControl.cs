/*
 * Cupcake cup picker panel, loaded under the UI camera. Awake binds the canvas to the UI camera,
 * parks the right panel at x 400 and gives each CakeCup3DButton child this control. Start raises
 * the input mask while init moves the camera, then slides the panel to x 0 and clears the mask. A
 * cup touch slides the panel out and destroys the view, while the Scene_Next button hides the
 * panel and dispatches the decoration signal. Hide and Show tween the panel between x 350 and x 0.
 */
using UnityEngine;
using System.Collections;
using TabTale;

public class CakeCup3DControl : GameView {
	public static CakeCup3DControl Create()
	{
		CakeCup3DControl ctrl = CCLoad.Load<CakeCup3DControl>("CupCake/cake_cupcake3D_ui", GameMainController.UICamera.transform);
		
		return ctrl;
	}

	[Inject]
	public CakeCupTouchSingal m_CupTouchSingal  { get; set; }

	[SerializeField]
	private GameObject m_RightUI;

	[SerializeField]
	private GameObject m_Mask;

	[Inject]
	public CakeDecorationSingal cakeDecorationSingal  { get; set; }

	[Inject]
	public  CakeStepFinishedSingal m_FinishedSingal { get; set; }

	protected override void AddListeners()
	{
		base.AddListeners();
		m_CupTouchSingal.AddListener (OnCupSelected);

		// GetComponentsInChildren skips inactive children by default, so only buttons that are
		// active at this point get the click handler.
		foreach (var btn in GetComponentsInChildren<CCButton>())
		{
			btn.onClick += OnButtonClick; 
		}
	}
	protected virtual void OnButtonClick(CCButton button)
	{
		GameButtonID btnID = button.ButtonID;
		switch (btnID)
		{
		case GameButtonID.Scene_Next:
			Hide ();
			cakeDecorationSingal.Dispatch ();
			break;
		}
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		m_CupTouchSingal.RemoveListener (OnCupSelected);
		foreach (var btn in GetComponentsInChildren<CCButton>())
		{
			btn.onClick -= OnButtonClick; 
		}
	}

	protected override void Awake()
	{
		base.Awake();

		//get canvas
		GetComponent<Canvas>().worldCamera = GameMainController.UICamera;

		m_RightUI.transform.SetLocal_X (400f);
		foreach(var btn in GetComponentsInChildren<CakeCup3DButton>())
		{
			btn.SetControl(this);
		}
	}

	private IEnumerator init()
	{
		CCAction.Move (Camera.main.gameObject, new Vector3 (-1.03f, 0.28f, 0.915f), 0.8f);
		CCAction.RotateTo(Camera.main.gameObject, new Vector3(40f, -180f,0 ),0.8f);
		yield return new WaitForSeconds (0.8f);
		// Any Hide or Show tween still running on the panel is cancelled first, so it cannot fight
		// the slide-in.
		LeanTween.cancel (m_RightUI);
		LeanTween.moveLocalX(m_RightUI, 0f, 0.3f).setOnComplete(() =>
			{
				m_Mask.SetActive(false);
			});
	}

	protected override void Start ()
	{
		base.Start ();
		// The mask stays up through the camera move and the slide-in, and only the tween's
		// completion callback in init clears it.
		m_Mask.SetActive (true);
		StartCoroutine (init ());
	}

	private void OnCupSelected()
	{
		// The mask goes up at once so nothing is pressed while the panel leaves, and the whole
		// view is destroyed when the tween completes.
		LeanTween.moveLocalX (m_RightUI, 350f, 0.3f).setOnComplete (() => {
			Destroy (gameObject);
		});

		m_Mask.SetActive (true);
	}

	public void Hide()
	{
		m_Mask.SetActive (true);
		LeanTween.cancel (m_RightUI);
		LeanTween.moveLocalX (m_RightUI, 350f, 0.3f);
	}

	public void Show()
	{
		LeanTween.cancel (m_RightUI);
		LeanTween.moveLocalX (m_RightUI, 0f, 0.3f);
	}
}
