/*
 * Popup for choosing between the manual and mechanical stirrer. Awake binds the canvas to the UI
 * camera and parks the right panel at x 200. Start moves the main camera into place over 0.5 s,
 * then slides the panel to x 0 and lifts the input mask. Either drag button's onFinished calls
 * Hide. Hide reports the type through onFinished, masks input, slides the panel back out and
 * destroys this object.
 */
using UnityEngine;
using TabTale;
using System;

public class CakeStirrerSelectControl : GameView
{
	[SerializeField] GameObject m_RightUI;

	[SerializeField] GameObject m_Mask;

	[SerializeField] CakeStirrerDragButton m_MechineryButton;
	[SerializeField] CakeStirrerDragButton m_ManualButton;

	GameObject m_manually;
	GameObject m_mechinery;

	/// <summary>
	/// An empty default delegate lets Hide invoke it with no subscriber.
	/// </summary>
	public Action<CakeMakeType> onFinished = delegate {};
		
	public void SetMoveGameobject(GameObject manually , GameObject mechinery)
	{
		m_MechineryButton.SetMoveGameobject(mechinery);
		m_ManualButton.SetMoveGameobject(manually);
	}

	public static CakeStirrerSelectControl Create()
	{
		return CCLoad.Load<CakeStirrerSelectControl>("stirrer/cake_stirrer_select", GameMainController.UICamera.transform);
	}

	protected override void Awake ()
	{
		base.Awake ();
		GetComponent<Canvas>().worldCamera = GameMainController.UICamera;
		m_RightUI.transform.SetLocal_X(200);
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();
		m_ManualButton.onFinished = Hide;
		m_MechineryButton.onFinished = Hide;
		// The mask blocks input until the panel has slid in.
		m_Mask.SetActive(true);
		StartCoroutine(CCTool.MoveGameobject(Camera.main.gameObject,new Vector3(-0.95f,0.749f,0.101f),new Vector3(35.65f,180,0),0.5f,()=>{
			LeanTween.moveLocalX(m_RightUI,0,0.3f).setOnComplete(()=>{
				m_Mask.SetActive(false);
			});
		}));
	}

	public void Hide(CakeMakeType type)
	{
		onFinished(type);
		m_Mask.SetActive(true);
		// Any slide-in still running is cancelled, so it doesn't fight the slide-out.
		LeanTween.cancel(m_RightUI);
		LeanTween.moveLocalX(m_RightUI,200,0.3f).setOnComplete(()=>{
			Destroy(gameObject);
		});
	}
}
