/*
 * Runs the cake decoration item panel. Choosing a category slides the item grid out, rebuilds its
 * buttons from the item counts in gameData and slides it back, with touch and scrolling blocked
 * while this happens. The class also keeps a finger-guide flag for each category, read from and
 * saved to PlayerPrefs, shows or hides the previous button, and slides the category panel. Start
 * stores this instance in a static field on GameData for other code to reach.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine.UI;

public class CakeUIControl: GameView
{

	[Inject]
	public GameMainController m_MainControl{ get; set; }


	[Inject]
	public TabTale.Zenmenia.GameData gameData{ get; set; }


	[SerializeField]
	CCScrollControl
		m_CategoryScroll;

	[SerializeField]
	CakeControl
		m_CakeControl;

	[SerializeField]
	Transform
		m_cakeCenter;

	[SerializeField]
	Transform
		m_cakeTop;

	[SerializeField]
	GameObject
		m_PreButton;

	private CakeItemButton
		m_FirstButton;

	private List<CakeItemButton>
		m_ButtonList = new List<CakeItemButton> ();

	private List<CakeItemInfo>
		m_ItemInfoList = new List<CakeItemInfo> ();

	/// <summary>
	/// Frosting is the category in effect before any SetCategory call.
	/// </summary>
	CakeCategory
		m_CurCategory = CakeCategory.Frosting;


	/// <summary>
	/// The setter only stores the value. Use ResetCategory to rebuild the list and the buttons.
	/// </summary>
	public CakeCategory CurCategory
	{ 
		get { return m_CurCategory; }
		set
		{
			m_CurCategory = value;
		}
	}

	protected override void Start()
	{
		base.Start();
		InitFingerGuide();

		TabTale.Zenmenia.GameData.CakeUI = this;
	}

	void SetCategory(CakeCategory category)
	{

		m_CurCategory = category;

		StartCoroutine(UpdateList());
		// The top collider is on only for Topper and Cream. These are the same two categories
		// whose guide points at m_cakeTop.
		m_CakeControl.SetTopColliderEnable(category == CakeCategory.Topper || category == CakeCategory.Cream);
	}


	/// <summary>
	/// Slides the grid down 768 units over 0.3 s, clears it, rebuilds it a frame later, puts it at
	/// its own height and slides it back to 0 over 0.3 s. Touch and scrolling come back only after
	/// that, and then the finger guide points from the first button to the cake.
	/// </summary>
	IEnumerator UpdateList()
	{

		GameMainController.Guide.HideFinger();
		m_MainControl.SetTouchEnable(false);
		m_CategoryScroll.ScrollRect.enabled = false;

		RectTransform rectTrans = m_CategoryScroll.GridGroup.GetComponent<RectTransform>();
		CCAction.MoveLocalY(m_CategoryScroll.GridGroup.gameObject, -768f, 0.3f, LeanTweenType.linear);

		yield return new WaitForSeconds(0.3f);

		m_CategoryScroll.Clear();

		yield return new WaitForEndOfFrame();

		LoadItemList();

		// One more frame passes after loading before the grid height is read, so the new buttons
		// are in place.
		yield return new WaitForEndOfFrame();

		CCPosition.SetLocal_Y(m_CategoryScroll.GridGroup.transform, rectTrans.GetHeight());

		CCAction.MoveLocalY(m_CategoryScroll.GridGroup.gameObject, 0, 0.3f, LeanTweenType.linear);

		yield return new WaitForSeconds(0.3f);

		m_CategoryScroll.ScrollRect.enabled = true;
		m_MainControl.SetTouchEnable(true);


		if(m_FirstButton != null)
		{
			if(m_CurCategory == CakeCategory.Topper || m_CurCategory == CakeCategory.Cream)
			{
				GameMainController.Guide.ShowFinger(m_FirstButton.transform.position, m_cakeTop.position, true);	
			}
			else
			{
				GameMainController.Guide.ShowFinger(m_FirstButton.transform.position, m_cakeCenter.position, true);
			}
			
		}

	}

	CakeItemButton CreateItemButton(CakeItemInfo _data)
	{
		CakeItemButton btn = _data.CreateButton(m_CategoryScroll.GridGroup.transform);
		btn.SetUnSelected();
		return btn;
	}

	/// <summary>
	/// Buttons are created in m_ItemInfoList order. Dragging follows the category. For Topper, the
	/// button whose index matches the cake's TopIndex starts selected. The first button is kept for
	/// the finger guide.
	/// </summary>
	void LoadItemList()
	{

		m_FirstButton = null;
		m_ButtonList.Clear();
		InitItemInfo();
		m_CategoryScroll.GridGroup.SetInfo(m_CurCategory.GetGridInfo());

		bool enable = m_CurCategory.GetDragEnable();

		foreach(var _data in m_ItemInfoList)
		{
			CakeItemButton btn = CreateItemButton(_data);
			btn.enableMove = enable;
			m_ButtonList.Add(btn);

			if(_data.category == CakeCategory.Topper && _data.index == m_CakeControl.TopIndex )
			{
				btn.SetSelectedButton();
			}

			if(m_FirstButton == null)
				m_FirstButton = btn;
			
		}

		m_CategoryScroll.InitSize();
		m_CategoryScroll.SetGridEnable(true);
	}

	/// <summary>
	/// Builds indices 1..count, or for Patten four sub-items each, numbered i*100+j. With count 2,
	/// Patten gives 101–104 and 201–204, then index 0 is inserted at position 8, which is the end.
	/// </summary>
	void InitItemInfo()
	{
		m_ItemInfoList.Clear();

		int count = gameData.GetCount(m_CurCategory);
		for (int i = 1; i <= count; i++)
		{
			if (m_CurCategory == CakeCategory.Patten)
			{
				for (int j = 1; j <= 4; j++)
				{
					int index = i * 100 + j;
					m_ItemInfoList.Add(new CakeItemInfo(m_CurCategory, index));
				}

			}
			else
			{
				m_ItemInfoList.Add(new CakeItemInfo(m_CurCategory, i));
			}
		}



		if (m_CurCategory == CakeCategory.Patten)
			m_ItemInfoList.Insert(gameData.GetCount(CakeCategory.Patten) * 4, new CakeItemInfo(m_CurCategory, 0));

		// Inserting at the count equals appending, so index 0 is always last for these categories.
		if (m_CurCategory == CakeCategory.Topper)
			m_ItemInfoList.Insert(gameData.GetCount(CakeCategory.Topper), new CakeItemInfo(m_CurCategory, 0));

		if(m_CurCategory == CakeCategory.Cream)
			m_ItemInfoList.Insert(gameData.GetCount(CakeCategory.Cream), new CakeItemInfo(m_CurCategory, 0));

		if (m_CurCategory == CakeCategory.Ribbon)
		{
			m_ItemInfoList.Insert(gameData.GetCount(CakeCategory.Ribbon), new CakeItemInfo(m_CurCategory, 0));
		}

		// Ribbon writes indices 6 and 5 into positions 4 and 5, which needs at least six entries.
		// With count 6 the list becomes 1,2,3,4,6,5,0.
		if (m_CurCategory == CakeCategory.Ribbon)
		{
			CakeItemInfo bow2000Data = new CakeItemInfo(m_CurCategory, 5);
			CakeItemInfo bow3000Data = new CakeItemInfo(m_CurCategory, 6);
			m_ItemInfoList[4] = bow3000Data;
			m_ItemInfoList[5] = bow2000Data;
		}
	}


	/// <summary>
	/// Auto-rotate is off and camera rotation is on only for Decoration3d. Unused assets are
	/// unloaded after each switch.
	/// </summary>
	public void ResetCategory(CakeCategory next_category)
	{
		SetCategory(next_category);
		UpdatePreButton();

		bool autoRotateEnable = next_category != CakeCategory.Decoration3d;
		m_CakeControl.SetAutoRotateEnable(autoRotateEnable);

		if (next_category == CakeCategory.Decoration3d)
		{
			m_CakeControl.SetCameraRotateEnable(true);
		}
		else
			m_CakeControl.SetCameraRotateEnable(false);

		Resources.UnloadUnusedAssets();
	}


	public void UpdatePreButton()
	{
		// The previous button is hidden for the first categories, Frosting and BackGround.
		if (m_CurCategory == CakeCategory.Frosting || m_CurCategory == CakeCategory.BackGround)
		{
			m_PreButton.gameObject.SetActive(false);
		}
		else
		{
			m_PreButton.gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// Filled once in Start, with one entry for each category in gameData.m_UICount.
	/// </summary>
	Dictionary<CakeCategory, bool> m_GuideDcit;

	void InitFingerGuide()
	{
		m_GuideDcit = new Dictionary<CakeCategory, bool>();
		foreach (KeyValuePair<CakeCategory, int> item in gameData.m_UICount)
		{
			string key = GetFingetKey(item.Key);
			// A stored value of 0 enables the guide. A key never saved also reads as 0, so the
			// guide shows by default.
			bool enable = PlayerPrefs.GetInt(key) == 0;
			m_GuideDcit.Add(item.Key, enable);
		}
	}

	string GetFingetKey(CakeCategory category)
	{
		return string.Format("cake_fingerguide_{0}", category.ToString());
	}

	/// <summary>
	/// A category with no entry never shows the guide.
	/// </summary>
	public bool GetGuideEnable(CakeCategory category)
	{
		if (m_GuideDcit.ContainsKey(category))
		{
			return m_GuideDcit[category];
		}
		return false;
	}

	/// <summary>
	/// Only the first completion for a category changes the flag and writes PlayerPrefs; repeat
	/// calls return early.
	/// </summary>
	public void AddGuideFinished(CakeCategory category)
	{
		if (!m_GuideDcit.ContainsKey(category))
			return;
		if (!m_GuideDcit[category])
			return;

		m_GuideDcit[category] = false;
		string key = GetFingetKey(category);
		PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.Save();
	}


	[SerializeField]
	SceneNextButton
		m_NextButton;

	public void PlayNextButtonComplete()
	{
		m_NextButton.PlayPingpong();
		m_NextButton.PlayShowEffect();
	}

	public void PlayPingpong()
	{
		m_NextButton.PlayPingpong();
	}
	
	[SerializeField]
	private GameObject mCategoryParentObj;
	/// <summary>
	/// Shown means x 0 and hidden means x 400, reached over 0.5 s; the end scene uses x 190.
	/// </summary>
	public void showOrHideCakeDesignCategory(bool pShow)
	{
		if (pShow == true){
			LeanTween.moveLocalX(mCategoryParentObj, 0.0f, 0.5f);
		}else{
			LeanTween.moveLocalX(mCategoryParentObj, 400.0f, 0.5f);
		}
	}
	
	public void showOrHideEndScene(bool pShow)
	{
		if (pShow == true){
			LeanTween.moveLocalX(mCategoryParentObj, 190.0f, 0.5f);
		}else{
			LeanTween.moveLocalX(mCategoryParentObj, 400.0f, 0.5f);
		}
	}

}
