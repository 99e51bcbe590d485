/*
 * Declares the cup touch signal and a drag button that puts a cupcake topper on whichever cupcake
 * the pointer passes over. Each drag move casts a ray from the pointer. On hitting a
 * CupCakeTopperCollider, it applies topper m_Index and ends the drag. Releasing elsewhere shows
 * the icon again.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using TabTale;

public class CakeCupTouchSingal : Signal{}

public class CakeCup3DButton : CCScrollDragButton {

	[Inject]
	public CakeCupTouchSingal m_CupTouchSingal { get; set; }
	
	[Inject]
	new public TabTale.Zenmenia.GameData gameData { get; set; }
	
	[SerializeField]
	GameObject
		m_Icon;
	
	[SerializeField]
	int
		m_Index;
	
	GameObject
		m_DragGlass;
	
	CakeCup3DControl
		m_UIControl;
	
	bool
		m_Finished;


	public void SetControl(CakeCup3DControl control)
	{
		m_UIControl = control;
	}
	
	protected override void OnStartDarg ()
	{
		base.OnStartDarg ();
	}
	
	protected override void OnCCDragMove (UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragMove (eventData);

		if (m_Finished)
			return;

		Move(eventData);
	}
	
	protected override void OnCCDragEnd (UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragEnd (eventData);

		if (m_Finished)
			return;

		m_Icon.gameObject.SetActive(true);
	}

	private void Move(UnityEngine.EventSystems.PointerEventData eventData)
	{
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		// Casts up to 100 units; when nothing is hit, hit keeps its default with a null collider.
		Physics.Raycast(ray, out hit, 100f);

		if (hit.collider != null)
		{
			CupCakeTopperCollider topper = hit.collider.gameObject.GetComponent<CupCakeTopperCollider>();
			
			if (topper != null)
			{
				CCSound.Play(GameAudioType.Cake_Decorate_Top);
				topper.setTopper(gameData.GetCupCakeTopperName(m_Index), m_Index);
				// Calls the base end directly, so this call does not go through this class's
				// OnCCDragEnd override.
				base.OnCCDragEnd(eventData);
			}
		}
	}

	private CakeShapeType getShapeType(int pIndex)
	{
		// Indexes 1 to 6 map to CupCake1 to CupCake6; any other value falls back to CupCake1.
		CakeShapeType result = CakeShapeType.CupCake1;
		switch(pIndex)	
		{
		case 1:
			result = CakeShapeType.CupCake1;
			break;
		case 2:
			result = CakeShapeType.CupCake2;
			break;
		case 3:
			result = CakeShapeType.CupCake3;
			break;
		case 4:
			result = CakeShapeType.CupCake4;
			break;
		case 5:
			result = CakeShapeType.CupCake5;
			break;
		case 6:
			result = CakeShapeType.CupCake6;
			break;
		}
		return result;
	}
}
