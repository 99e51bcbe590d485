/*
 * Builds the dress-up menu: one button per category of the scene type and, for the selected
 * category, a grid of item buttons, one per item and color pair. Selecting a category starts the
 * UpdateList coroutine, which rebuilds the grid with touch off, slides the panel in, and then
 * dispatches dressCategoryClick so the scene can move its camera. Clicking an item dispatches
 * resetCharPos, wears or removes the item on the character given through SetCharacter, saves the
 * outfit through the character manager, and re-marks the worn items. SetCharacter must come before
 * InitCategory, because each grid build reads that character's worn items.
 */
using System.Collections;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using System;

	public class DressUIControl : GameView
	{
		#region DLL

		[SerializeField]
		private CCScrollControl m_CategoryScroll;
		[SerializeField]
		private CCScrollControl m_ItemScroll;
		[SerializeField] 
		private Transform itemPanel;

		private DressType m_CurSceneType;
		/// <summary>
		/// Tab currently highlighted; null until the first category is chosen.
		/// </summary>
		private DressCategoryButton m_SelectedCategory;
		private CCCharacterControl m_CharacterControl;
		/// <summary>
		/// Category shown in the item grid; set before each refresh.
		/// </summary>
		private DressCategory m_DressCategory = DressCategory.Dress;

		[Inject]
		public GameMainController m_MainControl { get; set; }

		[Inject]
		public CCCharacterManager m_CharacterManager { get; set; }

		[Inject]
		public GameData m_GameDress { get; set; }

		[Inject]
		public DressColorInitSignal m_ColorInitSingal { get; set; }

		[Inject]
		public DressColorBarShowSignal m_ColorBarShowSingal { get; set; }

		[Inject]
		public DressSceneChangeDress dressChange 
		{ 
			get; 
			set; 
		}

		[Inject]
		public DressSceneCategoryBtnClick dressCategoryClick 
		{ 
			get; 
			set; 
		}

		[Inject]
		public DressResetCharPos resetCharPos 
		{ 
			get; 
			set; 
		}
		
		protected override void Start()
		{
			base.Start();
		}

		#endregion

		#region CC

		public void InitCategory(DressType _SceneType)
		{
			m_CurSceneType = _SceneType;

			// Categorys available.
			DressCategory[] categoryList = DressData.Instance.GetSceneCategory(m_CurSceneType);
			// Requires a non-empty category list, since an empty array throws here. The first
			// category is selected during the loop, which starts the first grid build.
			DressCategory firstType = categoryList[0];
			foreach (DressCategory _type in categoryList)
			{
				// Buttons are parented under the category grid in list order.
				DressCategoryButton sb = DressCategoryButton.Create(_SceneType, _type, m_CategoryScroll.GridGroup.transform);
				sb.onCategoryClick = OnCategoryClick;
				if (sb.Category == firstType)
				{
					OnCategoryClick(sb);
				}
			}
		}

		private void OnCategoryClick(DressCategoryButton button)
		{
			// Only one tab stays highlighted; clicking the current tab again still reruns the
			// refresh.
			if (m_SelectedCategory != null)
			{
				m_SelectedCategory.SetUnSeclected();
			}

			button.SetSelected();
			m_SelectedCategory = button;
			SetCategory(button.Category);
		}

		public void SetCategory(DressCategory category)
		{
			m_DressCategory = category;
			StartCoroutine(UpdateList());
		}

		public void SetCharacter(CCCharacterControl character)
		{
			m_CharacterControl = character;
		}

		IEnumerator UpdateList()
		{
			// Touch and scrolling are off from here until the slide-in finishes, two frames plus
			// 0.3 s later.
			m_MainControl.SetTouchEnable(false);
			m_ItemScroll.ScrollRect.enabled = false;
			RectTransform rectTrans = m_ItemScroll.GridGroup.GetComponent<RectTransform>();
			m_ItemScroll.Clear();
			yield return new WaitForEndOfFrame();
			itemPanel.gameObject.SetActive(false);
			LoadItemList();
			yield return new WaitForEndOfFrame();
			// The panel is placed at local y -630 and the grid at -1355, then shown and tweened up
			// to local y 0 over 0.3 s.
			CCPosition.SetLocal_Y(itemPanel, -630);
			CCPosition.SetLocal_Y(m_ItemScroll.GridGroup.transform, -1355);
			itemPanel.gameObject.SetActive(true);
			CCAction.MoveLocalY(itemPanel.gameObject, 0, 0.3f, LeanTweenType.linear);
			yield return new WaitForSeconds(0.3f);
			m_ItemScroll.ScrollRect.enabled = true;
			m_MainControl.SetTouchEnable(true);
			// Dispatched only after the slide-in; DressSceneManager answers by turning the
			// character and moving the camera for this category.
			dressCategoryClick.Dispatch(m_DressCategory);
		}

		private void LoadItemList()
		{
			// Cell size and spacing come from the category, so the grid is reshaped before buttons
			// are added.
			GridInfo info = m_DressCategory.GetGridInfo();
			bool isInit = true;
			
			m_ItemScroll.GridGroup.cellSize = info.cellSize;
			m_ItemScroll.GridGroup.spacing = info.spacing;

			// Holds only this category's buttons; Setselected walks it.
			m_ButtonList.Clear();
			
			var curData = m_CharacterManager.MainCharacter.Dress.GetDressItem(m_DressCategory);
			bool isLockEnable = m_DressCategory.GetLockEnable();
			var sortList = GetSortList(m_DressCategory);
			var adjustList = AdjustList(sortList, m_DressCategory);
			int btnCount = 0;
			int itemCount = DressData.Instance.GetCount(DressType.Cakegirl, m_DressCategory);
			foreach (var data in adjustList)
			{
				DressItemButton item = CreateItemButton(data);
				m_ButtonList.Add(item);

				// When the category has locks disabled, no button's lock state is changed.
				if (!isLockEnable)
				{
					continue;
				}
				
				// The first button keeps its default lock state. From the second button on, the
				// pattern repeats every three: btnCount 1 unchanged, 2 unlocked, 3 locked, 4
				// unchanged, 5 unlocked, 6 locked. The label is built from the scene name, scene
				// type, category and 1-based position.
				if (btnCount != 0)
				{
					string str = CCFlurry.getFlurrySceneName(GameData.Instance.CurSceneID) + "_" + ((DressType)m_CurSceneType).ToCCString() + "_" + m_DressCategory.ToString() + "_" + (btnCount + 1);
					bool isFree = (btnCount - 1) % 3 == 1;
					bool isAds = (btnCount - 1) % 3 == 2;
					if (isFree)
					{
						item.SetLockState(false, str);
					}
					else if (isAds)
					{
						item.SetLockState(true, str);
					}
				}
				btnCount++;
			}
			

			// Sizes the scroll content to the new buttons, then re-highlights the items the
			// character already wears.
			m_ItemScroll.InitSize();
			m_ItemScroll.SetGridEnable(true);

			CheckSetselected();
		}

		private DressItemButton CreateItemButton(CCDressItemData _data)
		{
			// Each new button starts unselected; CheckSetselected marks the worn ones after the
			// grid is built.
			DressItemButton _item = DressItemButton.Create(m_ItemScroll.GridGroup.transform, _data);
			_item.LoadIconPrefabs(_data);
			_item.onDressItemClick = OnItemClick;
			_item.SetUnSelected();
			return _item;
		}

		private void OnItemClick(DressItemButton button)
		{
			if (button == null)
			{
				return;
			}

			CCDressItemData _newData = button.ItemData;
			CCDressItemData _curData = m_CharacterControl.Dress.GetDressItem(_newData.category);

			// DressSceneManager turns the character back to face the camera on this signal.
			resetCharPos.Dispatch();
			// Clicking the item already worn in its category takes it off. Any other item is worn
			// and highlighted, and it triggers that category's look animation, an effect and a
			// sound.
			if (_curData == _newData)
			{
				button.SetUnSelected();
				m_CharacterControl.Dress.RemoveDress(_newData);
			}
			else
			{
				Setselected(_newData);
				m_CharacterControl.Dress.AddDress(_newData);
				// DX-4232 Dress up UI-each item selected has a different animation
				dressChange.Dispatch(_newData.category);
				m_CharacterControl.Dress.AddDressEffect(_newData.category);
				// DX-3595 Implement audio
				CCSound.Play(GameAudioType.Character_Change_Dress);
			}
			// AddBasic runs after either branch; then the outfit is saved and the highlights are
			// recomputed from what is worn.
			m_CharacterControl.Dress.AddBasic();

			// dx-1623：在换装场景里面装备变化时设置角色view的dress
			m_CharacterManager.SaveCharacterDress(m_CharacterControl);
			CheckSetselected();
		}

		private void Setselected(CCDressItemData _data)
		{
			// Highlights the button whose data equals _data and unselects each button for which
			// IsDiffType reports true against it; other buttons keep their state.
			foreach (DressItemButton btn in m_ButtonList)
			{
				if (btn.ItemData == _data)
				{
					btn.SetSelected();
				}

				if (btn.ItemData.IsDiffType(_data))
				{
					btn.SetUnSelected();
				}
			}
		}

		private void CheckSetselected()
		{
			// Accessory subcategories count as the Acessory tab, so a worn accessory is
			// highlighted when that tab is open.
			List<CCDressItemData> datalist = m_CharacterControl.Dress.GetDressData();
			foreach (CCDressItemData data in datalist)
			{
				var tmpCate = data.category;
				if (tmpCate.IsAcessory())
				{
					tmpCate = DressCategory.Acessory;
				}
				if (tmpCate == m_DressCategory)
				{
					Setselected(data);
				}
			}
		}

		private bool CheckIsApron(CCDressItemData item)
		{
			if (item.category == DressCategory.Suit && item.itemIndex == 7)
			{
				//click apron
				if (!m_CharacterControl.Dress.HadDressItem(DressCategory.Suit))
				{
					m_CharacterControl.Dress.AddApron(item);
					m_CharacterControl.Dress.AddDressEffect(DressCategory.Suit);
				}
				else if (m_CharacterControl.Dress.GetDressItem(DressCategory.Suit).itemIndex == 7)
				{
					m_CharacterControl.Dress.RemoveDress(DressCategory.Suit);
					m_CharacterControl.Dress.AddApron(item);
					m_CharacterControl.Dress.AddDressEffect(DressCategory.Suit);
				}
				else
				{
					//click apron ,but there had suit
					m_CharacterControl.Dress.RemoveDress(DressCategory.Suit);
					m_CharacterControl.Dress.AddApron(item);
					m_CharacterControl.Dress.AddDressEffect(DressCategory.Suit);
					m_CharacterControl.Dress.AddApron(new CCDressItemData(DressType.Cakegirl, DressCategory.Dress,1,1));
					m_CharacterControl.Dress.AddApron(new CCDressItemData(DressType.Cakegirl, DressCategory.Headwear, 1, 1));
					m_CharacterControl.Dress.AddApron(new CCDressItemData(DressType.Cakegirl, DressCategory.Shoes, 1, 1));
				}

				return true;
			}
			
			if (item.category == DressCategory.Suit && item.itemIndex != 7 && m_CharacterControl.Dress.HadDressItem(DressCategory.Suit))
			{
				if (m_CharacterControl.Dress.GetDressItem(DressCategory.Suit).itemIndex == 7) 
				{
					//click dress but had apron
					m_CharacterControl.Dress.RemoveDress(DressCategory.Suit);
				}
				return false;
			}

			if (m_CharacterControl.Dress.GetDressItem(DressCategory.Suit).itemIndex == 7)
			{
				if (item.category == DressCategory.Dress || item.category == DressCategory.Shoes || item.category == DressCategory.Stocking || item.category == DressCategory.Headwear)
				{
					//click normal clothe
					m_CharacterControl.Dress.RemoveDress(item.category);
					m_CharacterControl.Dress.AddApron(item);
					m_CharacterControl.Dress.AddDressEffect(item.category);
					return true;
				}
			}

			return false;
		}

		List<CCDressItemData> AdjustList(List<CCDressItemData> oriList, DressCategory curCate)
		{
			// Dress and Apron lists keep their order. For other categories, the basic item of that
			// category, looked up in the Cakegirl basic set, is swapped to the front.
			if (curCate == DressCategory.Dress || curCate == DressCategory.Apron)
			{
				return oriList;
			}
			
			if (oriList == null || oriList.Count == 0)
			{
				return oriList;
			}

			CCDressItemData oriItem = new CCDressItemData();
			CCDressItemData tmpItem = new CCDressItemData();
			int oriIndex = 0;
			foreach (var tmpData in DressData.GetBasicDressData(DressType.Cakegirl))
			{
				if (tmpData.category == curCate)
				{
					oriItem = tmpData;
					break;
				}
			}

			// If no entry equals the basic item, oriIndex stays 0 and the swap leaves the list as
			// it was. The list is changed in place, and the same instance is returned.
			for (int j = 0; j < oriList.Count; j++)
			{
				if (oriItem == oriList[j])
				{
					oriIndex = j;
					break;
				}
			}
			
			tmpItem = oriList[0];
			oriList[0] = oriList[oriIndex];
			oriList[oriIndex] = tmpItem;
			return oriList;
		}

		private List<CCDressItemData> GetSortList(DressCategory category)
		{
			Dictionary<CCDressItemData, List<CCDressItemData>> sourceDict = new Dictionary<CCDressItemData, List<CCDressItemData>>();
			// columnSize is the color count per item and maxCount the item count; both indices
			// start at 1. Each item's color variants are stored under its color-1 entry.
			int columnSize = m_CurSceneType.GetColorCount(category);
			int maxCount = DressData.Instance.GetCount(m_CurSceneType, category);
			for (int itemIndex = 1; itemIndex <= maxCount; itemIndex++)
			{
				CCDressItemData matData = new CCDressItemData(m_CurSceneType, category, itemIndex, 1);
				List<CCDressItemData> colorsList = new List<CCDressItemData>();
				for (int colorIndex = 1; colorIndex <= columnSize; colorIndex++)
				{
					CCDressItemData _data = new CCDressItemData(m_CurSceneType, category, itemIndex, colorIndex);
					colorsList.Add(_data);
				}
				sourceDict.Add(matData, colorsList);
			}

			List<CCDressItemData> list = new List<CCDressItemData>();
			// With one color, the list is just the items in dictionary order.
			if (columnSize == 1)
			{
				foreach (KeyValuePair<CCDressItemData, List<CCDressItemData>> kv in sourceDict)
				{
					foreach (var l in kv.Value)
					{
						list.Add(l);
					}
				}
				return list;
			}

			List<CCDressItemData> columnList = new List<CCDressItemData>();
			foreach (KeyValuePair<CCDressItemData, List<CCDressItemData>> kv in sourceDict)
			{
				columnList.Add(kv.Key);
			}
			// The fixed seed gives the same layout on every run. The two GetRandomDict calls share
			// the generator, so their order decides the result.
			System.Random rd = new System.Random(678126);
			int rowSize = columnList.Count;
			Dictionary<int, List<int>> columnSortDict = GetRandomDict(columnSize, rowSize, rd);
			Dictionary<int, List<int>> rowSortDict = GetRandomDict(rowSize, columnSize, rd);
			// Output is columnSize rounds of rowSize entries. Each round visits the items in its
			// own shuffled order, and each item gives the color at that round's position in its
			// own shuffled color order. So every item-color pair appears exactly once; 2 items
			// with 3 colors give 6 entries in three rounds of two.
			for (int columnIndex = 0; columnIndex < columnSize; columnIndex++)
			{
				for (int rowIndex = 0; rowIndex < rowSize; rowIndex++)
				{
					int columnIndex1 = columnSortDict[columnIndex][rowIndex];
					CCDressItemData _matData = columnList[columnIndex1];
					int rowIndex1 = rowSortDict[columnIndex1][columnIndex];
					CCDressItemData _clolr = sourceDict[_matData][rowIndex1];
					list.Add(_clolr);
				}
			}

			return list;
		}

		/// <summary>
		/// Maps each key from 0 to size-1 to its own shuffled permutation of 0 to listsize-1, drawn
		/// in key order.
		/// </summary>
		private Dictionary<int, List<int>> GetRandomDict(int size, int listsize, System.Random rd)
		{
			Dictionary<int, List<int>> sortDict = new Dictionary<int, List<int>>();
			for (int i = 0; i < size; i++)
			{
				sortDict.Add(i, GetRandonList(listsize, rd));
			}
			return sortDict;
		}

		private List<int> GetRandonList(int size, System.Random rd)
		{
			List<int> list = new List<int>();
			for (int i = 0; i < size; i++)
			{
				list.Add(i);
			}

			// Forward shuffle: position i swaps with a random index in [i, size), since Next's
			// upper bound is exclusive. With size 0 or 1 the list comes back unchanged.
			for (int i = 0; i < size; i++)
			{
				int randomPos = rd.Next(i, size);
				int k = list[i];
				list[i] = list[randomPos];
				list[randomPos] = k;
			}
			return list;
		}
		#endregion

		#region DX

		/// <summary>
		/// Item buttons of the current category, rebuilt in LoadItemList.
		/// </summary>
		private List<DressItemButton> m_ButtonList = new List<DressItemButton>();
		#endregion
	}
