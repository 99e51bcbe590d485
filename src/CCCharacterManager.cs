/*
 * Keeps track of which character is the main one, builds that character under this object's
 * transform, and keeps each character's chosen dress items, persisted as a JSON array under the
 * record key "dress_save". Start loads the saved dress map from the injected record; SetCharacter
 * changes only the chosen ID, so InitMainCharacter must follow to rebuild the character and apply
 * its dress. The save methods copy a character's current items into the map and rewrite the whole
 * array. GameObjectState captures a Transform's placement and parent and puts them back later.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using LitJson;

public class CCCharacterManager : GameView
{
	// Save which character was playing last time
	private GameCharacterID m_CurCharacterID = GameCharacterID.Cakegirl;

	private CCCharacterControl m_MainCharacter;
	[Inject]
	public TabTale.Zenmenia.GameRecordStateModel m_record { get; set; }
	public CCCharacterControl MainCharacter { get { return m_MainCharacter; } }
	public CCCharacterControl TargetCharacter { get; set; }
	public GameCharacterID MainCharacterID { get { return m_CurCharacterID; } }

	private GameObjectState saveState = new GameObjectState();
	// Save Character Dress
	private Dictionary<GameCharacterID, List<CCDressItemData>> m_SaveData = new Dictionary<GameCharacterID, List<CCDressItemData>>();

	/// <summary>
	/// Load runs after base.Start, so the injected record must be available by then; if it is null,
	/// Load returns and every character starts with no dress items.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		Init();
		Load();
	}

	public void InitMainCharacter()
	{
		// Rebuilding only when the character ID differs keeps the current instance and its runtime
		// state when the same character is asked for again.
		if (m_MainCharacter != null && m_MainCharacter.CharacterID == m_CurCharacterID)
			return;

		if (m_MainCharacter != null)
		{
			GameObject.Destroy(m_MainCharacter.gameObject);
			m_MainCharacter = null;
		}

		// Create main character
		m_MainCharacter = CCCharacterControl.CreateCharacter(m_CurCharacterID, transform);

		// Set dress
		SetDress(m_MainCharacter);
	}

	/// <summary>
	/// Returns the main character to its default position, stops its animation and resets its
	/// shadow; nothing is written to the record.
	/// </summary>
	public void SaveState()
	{
		if (m_MainCharacter == null)
			return;

		m_MainCharacter.SetDefaultPositon();
		m_MainCharacter.Animation.Stop();
		m_MainCharacter.InitShadow();
	}

	public void LoadState()
	{
		if (m_MainCharacter == null)
			return;
		m_MainCharacter.gameObject.SetActive(false);
	}

	// Set main character
	public void SetCharacter(GameCharacterID ID)
	{
		// Only the ID is stored here; the visible character does not change until
		// InitMainCharacter is called.
		if (m_MainCharacter != null && m_CurCharacterID == ID)
			return;

		m_CurCharacterID = ID;
		GameData.CurCharaterID = ID;
	}

	#region Dress

	// Get dress data
	public List<CCDressItemData> GetDressData(GameCharacterID ID = GameCharacterID.Cakegirl)
	{
		// The stored list itself is returned, so editing it changes the cached dress without
		// saving; an unknown ID gets a fresh empty list that is not stored.
		if (m_SaveData.ContainsKey(ID))
		{
			return m_SaveData[ID];
		}
		else
		{
			List<CCDressItemData> list = new List<CCDressItemData>();
			return list;
		}
	}

	public void SetDressData(GameCharacterID ID, List<CCDressItemData> list)
	{
		if (!m_SaveData.ContainsKey(ID))
		{
			m_SaveData.Add(ID, list);
		}
		else
		{
			m_SaveData[ID] = list;
		}
	}

	public void SaveCharacterDress(CCCharacterControl character)
	{
		var list = character.Dress.GetDressData();
		SetDressData(character.CharacterID, list);
		Save();
	}
	/// <summary>
	/// Uses the main character, so InitMainCharacter must have run first.
	/// </summary>
	public void SaveCharacterDress()
	{
		var list = m_MainCharacter.Dress.GetDressData();
		SetDressData(m_MainCharacter.CharacterID, list);
		Save();
	}

	public void Save()
	{
		// root becomes a JSON array only when Add is first called, so an empty dress map leaves it
		// a non-array and nothing is written.
		JsonData root = new JsonData();
		foreach (KeyValuePair<GameCharacterID, List<CCDressItemData>> kvp in m_SaveData)
		{
			JsonData key = new JsonData();
			key["ID"] = kvp.Key.ToString();
			JsonData list = new JsonData();
			List<CCDressItemData> items = kvp.Value;
			if (items.Count > 0)
			{
				foreach (CCDressItemData item in items)
				{
					list.Add(item.ToString());
				}
			}
			else
			{
				// A character with no items is saved with an empty string instead of an array;
				// Load then skips that entry, and GetDressData returns an empty list for it
				// anyway.
				list = string.Empty;
			}
			key["data"] = list;
			root.Add(key);

		}
		if (root.IsArray)
		{
			if (m_record != null)
			{
				m_record.SetData("dress_save", root.ToJson());
			}
		}
	}

	void Load()
	{
		if (m_record == null)
			return;

		string cache = m_record.GetString("dress_save");
		// The stored value is read as text, so the array written by Save is parsed back from its
		// JSON string.
		JsonData root = JsonMapper.ToObject(cache);
		if (!root.IsArray)
			return;

		int count = root.Count;
		for (int i = 0; i < count; i++)
		{
			string ID = root[i]["ID"].ToString();
			JsonData list = root[i]["data"];
			GameCharacterID character = CCTool.GetEnmu<GameCharacterID>(ID);

			List<CCDressItemData> data = new List<CCDressItemData>();

			if (list.IsArray)
			{
				int itemCount = list.Count;
				for (int j = 0; j < itemCount; j++)
				{
					string str = list[j].ToString();
					CCDressItemData item = new CCDressItemData(str);
					data.Add(item);
				}

				// Existing entries for the same ID are replaced, so a later entry in the array
				// wins.
				SetDressData(character, data);
			}
		}
	}

	public void SetDress(CCCharacterControl control)
	{
		control.Dress.SetDress(GetDressData(control.CharacterID));
	}
	#endregion

	void Init()
	{
	}
}
public class GameObjectState
{
	private Vector3 position;
	private Quaternion rotation;
	private Vector3 scale;
	private Transform parent;

	private Transform m_target;

	/// <summary>
	/// Records world position and rotation, local scale, parent and the transform itself, so Load
	/// can restore that same object.
	/// </summary>
	public void Save(Transform trans)
	{
		position = trans.position;
		rotation = trans.rotation;
		scale = trans.localScale;
		parent = trans.parent;

		m_target = trans;
	}

	public void Load()
	{
		if (m_target == null)
			return;

		m_target.position = position;
		m_target.rotation = rotation;
		m_target.localScale = scale;
		// Unity's parent setter keeps the world position by default, so the position set just
		// above is preserved when the transform is reparented.
		m_target.parent = parent;
	}
}
