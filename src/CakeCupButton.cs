/*
 * Drag button that spawns a cupcake pour item and keeps it under the pointer on a fixed depth
 * plane. On release it drops the item into a CupCakePourCollider or discards it. On Awake, some
 * indexes get a CakeButtonStateControl. When that control reports the item locked, starting a drag
 * shows the ad or store instead, and the drag ends at once. m_CupCakePour is non-null only between
 * a started drag and its end, which lets the move and end handlers skip blocked drags. After a
 * successful drop, m_UIControl decides whether all pours are done and the touch signal fires.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using TabTale;

public class CakeCupButton : CCScrollDragButton {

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
		m_CupCakePour;

	CakeCupControl
		m_UIControl;

	CakeButtonStateControl m_ButtonState;
	
	public void SetControl(CakeCupControl control)
	{
		m_UIControl = control;
	}


	protected override void Awake ()
	{
		base.Awake ();
		AddStoreState();
	}

	protected override void OnButtonClick()
	{
		base.OnButtonClick();
		
		// ShowRV returns true for a locked item, so the click does nothing further.
		if (m_ButtonState != null && m_ButtonState.ShowRV())
		{
			return;
		}
	}
	
	protected override void OnStartDarg ()
	{
		base.OnStartDarg ();

		if (m_ButtonState != null && m_ButtonState.ShowRV())
		{
			// Ends the drag through the base class, so no pour item is created and m_CupCakePour
			// stays null for the move and end handlers.
			base.OnCCDragEnd(null);
			return;
		}

		m_Icon.gameObject.SetActive(false);
		
		GameMainController.Guide.HideFinger();
		
		// The prefab name appends the index to "CupCakePourItem_0", so index 3 loads
		// CupCakePourItem_03.
		m_CupCakePour = CCLoad.LoadGameObject("cupcake/CupCakePourItem_0" + m_Index.ToString(), null, true);
		
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Finds the distance along the ray to the plane z = −0.6. With origin z −2 and direction z
		// 1, lz is 1.4, which puts the item at z −0.6.
		float lz = (-0.6f - ray.origin.z) / ray.direction.z;
		m_CupCakePour.transform.position = ray.GetPoint(lz);
		
		// Keeps the item from going below y 0.019.
		if (m_CupCakePour.transform.position.y < 0.019f) {
			m_CupCakePour.transform.position = new Vector3(m_CupCakePour.transform.position.x, 0.019f, m_CupCakePour.transform.position.z);
		}
		
		m_CupCakePour.gameObject.SetActive(true);
	}

	protected override void OnCCDragMove (UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragMove (eventData);

		if (m_CupCakePour == null)
			return;
		
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float lz = (-0.6f - ray.origin.z) / ray.direction.z;
		m_CupCakePour.transform.position = ray.GetPoint(lz);
		
		if (m_CupCakePour.transform.position.y < 0.019f) {
			m_CupCakePour.transform.position = new Vector3(m_CupCakePour.transform.position.x, 0.019f, m_CupCakePour.transform.position.z);
		}
	}
	
	protected override void OnCCDragEnd (UnityEngine.EventSystems.PointerEventData eventData)
	{
		base.OnCCDragEnd (eventData);

		if (m_CupCakePour == null)
			return;

		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float lz = (-0.6f - ray.origin.z) / ray.direction.z;
		m_CupCakePour.transform.position = ray.GetPoint(lz);
		
		if (m_CupCakePour.transform.position.y < 0.019f) {
			m_CupCakePour.transform.position = new Vector3(m_CupCakePour.transform.position.x, 0.019f, m_CupCakePour.transform.position.z);
		}
		
		RaycastHit hit;
		Physics.Raycast(ray, out hit, 100f);
		
		if (hit.collider != null)
		{
			CupCakePourCollider collider = hit.collider.gameObject.GetComponent<CupCakePourCollider>();
			
			if (collider != null)
			{
				CCSound.Play(GameAudioType.Cake_CupPut);
				collider.setCupCakePour(m_CupCakePour, m_Index);
				
				// The signal fires only once the control reports that every pour is placed.
				if (m_UIControl.isCupCakePourFinished())
				{
					m_CupTouchSingal.Dispatch();
				}
			}
			else
			{
				Destroy(m_CupCakePour.gameObject);
			}
		}
		else
		{
			Destroy(m_CupCakePour.gameObject);
		}
		
		m_Icon.gameObject.SetActive(true);
		// Clearing this marks the drag as over, so later move and end calls do nothing.
		m_CupCakePour = null;
	}
	
	private CakeShapeType getShapeType(int pIndex)
	{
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
	
	private void AddStoreState()
	{
		// Index mod 3 selects the lock. Indexes 1 and 4 stay free with no state control, 2 and 5
		// can be unlocked by an ad, and 3 and 6 are forever locked.
		int mod = m_Index % 3;

		if (mod == 2)
		{
			m_ButtonState = CCLoad.Load<CakeButtonStateControl>("cake_button_state", transform);
			// The key is the scene name followed by the index padded to three digits, so index 5
			// gives "<scene>_CakeCup_005".
			string key = string.Format("{1}_CakeCup_{0:D3}", m_Index, CCFlurry.getFlurrySceneName( TabTale.Zenmenia.GameData.Instance.CurSceneID));
			m_ButtonState.InitRVInfo(GameProductID.AllItems, key);
		}
		else if (mod == 0)
		{
			m_ButtonState = CCLoad.Load<CakeButtonStateControl>("cake_button_state", transform);
			string key = string.Format("{1}_CakeCup_{0:D3}", m_Index, CCFlurry.getFlurrySceneName( TabTale.Zenmenia.GameData.Instance.CurSceneID));
			// Set before InitRVInfo, which reads foreverLock when it derives isRVLovk and
			// refreshes the state.
			m_ButtonState.foreverLock = true;
			m_ButtonState.InitRVInfo(GameProductID.AllItems, key);
		}
	}
}
