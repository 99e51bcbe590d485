/*
 * Wraps the saved game record in typed properties, and each setter writes one field and then calls
 * Save. Two other storage styles sit beside those fields. A generic key-value store is kept as
 * JSON text in SaveStr, parsed once into JsData and written back in full on every SetData call.
 * Lists of recipes, scenes and gesture tips are kept as strings of ';'-separated names. The star
 * balance reads as a fixed 99 and ignores writes once the full version has been bought.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TabTale.Zenmenia
{
	public class GameRecordStateModel : StateModel<GameRecordData>
	{
		private JsonData m_JsData;
		public JsonData JsData
		{
			get
			{
				// Parsed only on first access; later changes to SaveStr made outside StateSave are
				// not seen by the cached JsData.
				if (m_JsData == null)
				{
					m_JsData = JsonMapper.ToObject(_data.SaveStr);
				}
				return m_JsData;
			}
		}

		public bool AppIsNewInstalled
		{
			get
			{
				// Versions are compared part by part, as numbers where both parts are numeric. When
				// the stored version sorts lower, the getter saves the current one, so it returns
				// true once and false on every later read.
				bool ret = CompareVersion(_data.appVersion, TallenorCurrentBundleVersion.version) < 0;
				if (ret)
				{
					_data.appVersion = TallenorCurrentBundleVersion.version;
					Save();
				}
				return ret;
			}
		}

		private static int CompareVersion(string a, string b)
		{
			string[] pa = (a ?? string.Empty).Split('.');
			string[] pb = (b ?? string.Empty).Split('.');
			int count = Math.Max(pa.Length, pb.Length);
			for (int i = 0; i < count; i++)
			{
				string sa = i < pa.Length ? pa[i] : "0";
				string sb = i < pb.Length ? pb[i] : "0";
				int na, nb;
				int c;
				if (int.TryParse(sa, out na) && int.TryParse(sb, out nb))
				{
					c = na.CompareTo(nb);
				}
				else
				{
					c = string.CompareOrdinal(sa, sb);
				}
				if (c != 0)
				{
					return c;
				}
			}
			return 0;
		}

		public string AppVersion
		{
			get { return _data.appVersion; }
		}

		public int totalTime
		{
			get { return _data.totalTime; }
			set
			{
				_data.totalTime = value;
				Save();
			}
		}

		public int totalSessionNum
		{
			get { return _data.totalSessionNum; }
			set
			{
				_data.totalSessionNum = value;
				Save();
			}
		}

		public int totalPurchaseNum
		{
			get { return _data.totalPurchaseNum; }
			set
			{
				_data.totalPurchaseNum = value;
				Save();
			}
		}

		public bool FirstTimeFlow
		{
			get { return _data.firstTimeFlow; }
			set
			{
				_data.firstTimeFlow = value;
				Save();
			}
		}

		public bool FirstTimeFlow1
		{
			get { return _data.firstTimeFlow1; }
			set
			{
				_data.firstTimeFlow1 = value;
				Save();
			}
		}

		public bool FirstTimeFlow2
		{
			get { return _data.firstTimeFlow2; }
			set
			{
				_data.firstTimeFlow2 = value;
				Save();
			}
		}     

		public bool FirstTimeFlow3
		{
			get { return _data.firstTimeFlow3; }
			set
			{
				_data.firstTimeFlow3 = value;
				Save();
			}
		}

		public int SceneEntryTimes
		{
			get { return _data.sceneEntryTimes; }
			set
			{
				_data.sceneEntryTimes = value;
				Save();
			}
		}

		public bool IsUnlockRecipeitem(RecipeItemId pItem)
		{
			// Membership is a substring test on the ';'-joined string, for example ";Cake;Cream"
			// for two unlocked items.
			return _data.UnlockRecipeItem.Contains(pItem.ToString());
		}

		public void setUnlockRecipeitem(RecipeItemId pItem)
		{			
			if(!IsUnlockRecipeitem(pItem))
			{
				// Each new item adds a leading ';'; the duplicate check above keeps repeat calls
				// from growing the string.
				_data.UnlockRecipeItem+=";" + pItem.ToString();
				Save();
			}
		}
		
		public bool firstEnterScene(Enum pSceneId)
		{
			return !_data.firstEnterScenes.Contains(pSceneId.ToString());
		}

		/// <summary>
		/// With pIsFirst false, a scene not yet recorded is appended, so after
		/// SetFirstEnteredScene(Kitchen) the string gains ";Kitchen" and firstEnterScene(Kitchen)
		/// returns false. With pIsFirst true, that ";Kitchen" is removed so the scene counts as
		/// first again.
		/// </summary>
		public void SetFirstEnteredScene(Enum pSceneId, bool pIsFirst = false)
		{
			if(pIsFirst && !firstEnterScene(pSceneId))
			{
				_data.firstEnterScenes = _data.firstEnterScenes.Replace(";" + pSceneId.ToString(),string.Empty);
				Save();
			}
			else if(!pIsFirst && firstEnterScene(pSceneId))
			{
				_data.firstEnterScenes+=";" + pSceneId.ToString();
				Save();
			}
		}
		
		public string EnteredScenesString
		{
			get { return _data.firstEnterScenes; }
		}

		public string GetFinishedPhotoGestureTips()
		{
			return _data.finishedPhotoGestureTips;
		}

		public void SetFinishedPhotoGestureTips(string pGestureTip)
		{
			// Appends every time with no duplicate check, so repeated tips appear more than once.
			_data.finishedPhotoGestureTips+=";" + pGestureTip;
			Save();
		}

		public bool firstMainEndRateUsUsed
		{
			get { return _data.firstMainEndRateUsUsed; }
			set
			{
				_data.firstMainEndRateUsUsed = value;
				Save();
			}
		}

		public DateTime nextDailyTime
		{
			get { return _data.dailyTime; }
			set
			{
				_data.dailyTime = value;
				Save();
			}
		}

		public bool firstMsgShowed
		{
			get { return _data.firstMsgShowed; }
			set
			{
				_data.firstMsgShowed = value;
				Save();
			}
		}

		public bool firstNextTowMsgShowed
		{
			get { return _data.firstMsgTwoNextShowed; }
			set
			{
				_data.firstMsgTwoNextShowed = value;
				Save();
			}
		}

		public int IsGodOrReset
		{
			get { return _data.isGodOrReset; }
			set
			{
				_data.isGodOrReset = value;
				Save();
			}
		}

		public int DurationTime
		{
			get { return _data.durationTime; }
			set
			{
				_data.durationTime = value;
				Save();
			}
		}

		public int SceneEntryCount
		{
			get { return _data.scene_entry_count; }
			set
			{
				_data.scene_entry_count = value;
				Save();
			}
		}

		public int HomeGiftOpened
		{
			get { return _data.homeGiftOpened; }
			set
			{
				_data.homeGiftOpened = value;
				Save();
			}
		}

		public int HomeGiftUsed
		{
			get { return _data.homeGiftUsed; }
			set
			{
				_data.homeGiftUsed = value;
				Save();
			}
		}

		public int HomeGiftRemoved
		{
			get { return _data.homeGiftRemoved; }
			set
			{
				_data.homeGiftRemoved = value;
				Save();
			}
		}

		#region save generate func

		public void SetData(string key, bool value)
		{
			// Each overload writes into the cached JsData and reserializes the whole object, so
			// every call rewrites all keys.
			JsData[key] = value;
			StateSave();
		}

		public void SetData(string key, int value)
		{
			JsData[key] = value;
			StateSave();
		}

		public void SetData(string key, float value)
		{
			JsData[key] = value;
			StateSave();
		}

		public void SetData(string key, string value)
		{
			JsData[key] = value;
			StateSave();
		}

		public bool GetBool(string key)
		{
			if (!CCTool.JSContainsKey(JsData, key))
			{
				return false;
			}

			// The value's JSON text is parsed back into the type asked for; a missing key gives
			// false, 0 or an empty string instead.
			string str = JsData[key].ToJson();
			return bool.Parse(str);
		}

		public int GetInt(string key)
		{
			if (!CCTool.JSContainsKey(JsData, key))
			{
				return 0;
			}
			string str = JsData[key].ToJson();
			return int.Parse(str);
		}

		public float GetFloat(string key)
		{
			if (!CCTool.JSContainsKey(JsData, key))
			{
				return 0;
			}
			string str = JsData[key].ToJson();
			return float.Parse(str, CultureInfo.InvariantCulture);
		}

		public string GetString(string key)
		{
			if (!CCTool.JSContainsKey(JsData, key))
			{
				return string.Empty;
			}
			// ToString, not ToJson, so a string value comes back without JSON quotes.
			string str = JsData[key].ToString();
			return str;
		}

		protected void StateSave()
		{
			_data.SaveStr = JsData.ToJson();
			Save();
		}

		public bool GetGuideEnable(string key)
		{
			// Guide flags are stored inverted, so a key that was never set reads as enabled:
			// GetBool gives false and this returns true.
			return !GetBool(key);
		}

		public void SetGuideEnable(string key, bool enable)
		{
			SetData(key, !enable);
		}

		#endregion

		public int PermissionRequestFlag
		{
			set
			{
				_data.permissionRequestFlag = value;
				Save();
			}
			get { return _data.permissionRequestFlag; }
		}

		#region [CakePhoto]
		public List<string> getCakePhotoPaths()
		{
			// Returns the stored list itself; changes made through it are not saved until some
			// later Save call.
			return _data.cakePhotoPaths;
		}

		public void addCakePhotoPath(string pPath)
		{
			// The list is created on first add, so a record with no photos can hold a null list.
			if (_data.cakePhotoPaths == null)
			{
				_data.cakePhotoPaths = new List<string>();
			}
			_data.cakePhotoPaths.Add(pPath);
			Save();
		}
		#endregion

		#region[star]
		public int StarCount
		{
			get
			{
				// With the full version bought, the balance always reads 99 and the setter below
				// leaves the stored count untouched.
				if (StoreData.Instance.IsPurchased(GameProductID.FullVersion))
				{
					return 99;
				}
				return _data.starCount;
			}
			set
			{
				if (!StoreData.Instance.IsPurchased(GameProductID.FullVersion))
				{
					_data.starCount = value;
					// Negative results clamp to zero: a count of 3 set to 3 - 5 = -2 is stored as
					// 0.
					if (_data.starCount <= 0)
					{
						_data.starCount = 0;
					}
					Save();
				}
			}
		}



		public int CurStarNum
		{
			get { return _data.curStarsNum; }
			set
			{
				_data.curStarsNum = value;
				Save();
			}
		}

		public int MaxStarNum
		{
			get { return _data.maxStarsNum; }
			set
			{
				_data.maxStarsNum = value;
				Save();
			}
		}
		#endregion
	}
}
