/*
 * Loads a body model and dress-item prefabs under the character and rebinds each skinned mesh's
 * bones to transforms of the same name in the character's skeleton. Category items are tracked in
 * two category-keyed dictionaries, one for the spawned object and one for its data. Items added by
 * name live in a separate string-keyed dictionary. AddDress first clears every category in the
 * item's slot list, and AddBasic fills defaults only where none of those slots hold data.
 * CCDressItemData is a value describing one item and builds its resource paths, names and a
 * pipe-separated string form.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TabTale.Zenmenia;

public class CCCharacterDress : MonoBehaviour {

    /// <summary>
    /// Taken once, from active transforms only, before the body or any dress is loaded. Transforms
    /// added later are therefore never used as bind targets.
    /// </summary>
    private Transform[] m_hips;

    /// <summary>
    /// One spawned object per category. Kept in step with m_DressData by AddDress, AddApron and
    /// RemoveDress. SetItemData and RemoveBouquet change only one of the two.
    /// </summary>
    Dictionary<DressCategory, GameObject> m_DressObject;
    Dictionary<DressCategory, CCDressItemData> m_DressData;
	CCCharacterBody m_Body;
	
	public CCCharacterBody body
	{
		get{ return m_Body; }
	}
	
	private DressType m_DressType ;

	/// <summary>
	/// Created on first AddDress(string) and keyed by the exact name passed.
	/// </summary>
	private Dictionary<string, GameObject> m_TempDress;
	
	/// <summary>
	/// IDs not listed here leave m_DressType unchanged, and AddBasic reads that value.
	/// </summary>
	public void SetType(GameCharacterID ID)
	{
		switch (ID)
        {
			case GameCharacterID.Bridge:
				m_DressType = DressType.Bridge;
				break;
			case GameCharacterID.Bridgroom:
				m_DressType = DressType.Bridgeroom;
				break;
			case GameCharacterID.Flowergirl:
				m_DressType = DressType.Flowergirl;
				break;	
            case GameCharacterID.Cakegirl:
                m_DressType = DressType.Cakegirl;
                break;	
		}
	}
	
    private void Awake()
    {
        m_DressObject = new Dictionary<DressCategory, GameObject>();
        m_DressData = new Dictionary<DressCategory, CCDressItemData>();
		if(m_hips == null)
		{
        	m_hips = GetComponentsInChildren<Transform>();
		}
    }

    /// <summary>
    /// An empty name, which GetBodyName returns for every ID except Bridge and Cakegirl, loads no
    /// body and leaves m_Body as it was.
    /// </summary>
    private void LoadCharacter(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
			return ;
        }

		m_Body = CCLoad.Load<CCCharacterBody> (name , transform);
		// The new body's meshes are rebound to the skeleton already under this object.
		SkinnedMeshRenderer[] smrs = m_Body.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer smr in smrs)
        {
            BindBone(smr);
        }
    }
	
	/// <summary>
	/// This rebinds every skinned mesh under the character, body and dress alike, against the same
	/// stored bone list.
	/// </summary>
	public void UpdateBindBone()
	{
		SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer smr in smrs)
        {
            BindBone(smr);
        }
	}
    /// <summary>
    /// Each bone is matched by name to the first transform in m_hips with that name. Bones with no
    /// match are left out, so bones named [A, X, B] with no X present become [A, B]. The cost is
    /// bone count times m_hips length per mesh.
    /// </summary>
    void BindBone(SkinnedMeshRenderer smr)
    {
        List<Transform> bone = new List<Transform>();
        for (int j = 0; j < smr.bones.Length; j++)
        {
            for (int i = 0; i < m_hips.Length; i++)
            {
                if (m_hips[i].name != smr.bones[j].name)
                {
                    continue;
                }
                bone.Add(m_hips[i]);
                break;
            }
        }
        smr.bones = bone.ToArray();
    }
	
    public void SetCharacter(GameCharacterID ID)
    {
        if (m_hips == null)
        {
            m_hips = GetComponentsInChildren<Transform>();
        }

		SetType (ID);
		LoadCharacter(ID.GetBodyName ());
    }

	public void AddDress(List<CCDressItemData> items)
	{
		foreach(CCDressItemData item in items)
		{
			AddDress(item);
		}
	}
	
    public void AddDress(CCDressItemData item)
    {
        // Clears every category in this item's slot list, its own included, before loading. If the
        // load then fails, those slots stay empty.
        DressCategory type = item.category;
        RemoveDressBySlot(item.category);
        string path = item.GetPrefabsPath();
        GameObject obj = CCLoad.LoadGameObject(path , transform,true);
        if (obj==null)
        {
            return;
        }
        SkinnedMeshRenderer[] smrs = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer smr in smrs)
		{
			// Bounds are recomputed even when off screen, so a skinned item is not culled while
			// its bones move it back into view.
			smr.updateWhenOffscreen = true;
			BindBone(smr);
		}


        if (m_DressObject.ContainsKey(type))
        {
            m_DressObject[type] = obj;
        }
        else
        {
            m_DressObject.Add(type, obj);
        }

        if (m_DressData.ContainsKey(type))
        {
            m_DressData[type] = item;
        }
        else
        {
            m_DressData.Add(type, item);
        }
    }
	
	/// <summary>
	/// Unlike AddDress, no slot list is cleared. Only the object in the same category is destroyed,
	/// and only after the new one has loaded, so a failed load keeps the old apron. Only the first
	/// skinned mesh found is bound and marked for off-screen updates.
	/// </summary>
	public void AddApron(CCDressItemData item)
	{
		DressCategory type = item.category;

		string path = item.GetPrefabsPath();
        GameObject obj = CCLoad.LoadGameObject(path , transform,true);
        if (obj==null)
        {
            return;
        }
        if (m_DressObject.ContainsKey(type))
        {
            Destroy(m_DressObject[type]);
        }
        SkinnedMeshRenderer smrs = obj.GetComponentInChildren<SkinnedMeshRenderer>();
		smrs.updateWhenOffscreen = true;
		BindBone(smrs);
		
        if (m_DressObject.ContainsKey(type))
        {
            m_DressObject[type] = obj;
        }
        else
        {
            m_DressObject.Add(type, obj);
        }

        if (m_DressData.ContainsKey(type))
        {
            m_DressData[type] = item;
        }
        else
        {
            m_DressData.Add(type, item);
        }
	}

    public void RemoveDress(CCDressItemData _data)
    {
        RemoveDress(_data.category);
    }

    /// <summary>
    /// Removes data and object separately, so a category with only one of them is still cleared.
    /// Unity's Destroy takes effect at the end of the frame.
    /// </summary>
    public void RemoveDress(DressCategory _category)
    {
        if (m_DressData.ContainsKey(_category))
        {
            m_DressData.Remove(_category);
        }

        if (m_DressObject.ContainsKey(_category))
        {
            GameObject obj = m_DressObject[_category];
            Destroy(obj);
            m_DressObject.Remove(_category);
        }
    }
	
	/// <summary>
	/// When data exists, only the data entry is removed and the object stays in the scene. The
	/// object is destroyed only for a category that has an object and no data.
	/// </summary>
	public void RemoveBouquet(DressCategory _category)
	{
		if (m_DressData.ContainsKey(_category))
        {
            m_DressData.Remove(_category);
        }
		else if (m_DressObject.ContainsKey(_category))
        {
            GameObject obj = m_DressObject[_category];
            Destroy(obj);
            m_DressObject.Remove(_category);
        }
	}

    public void RemoveAllDress(DressCategory pExcept)
    {
        if(m_DressObject == null)
        {
            return;
        }

        // The keys are copied first because RemoveDress changes the dictionary, and a foreach over
        // live keys would throw. Categories that have data but no object are not visited.
        DressCategory[] keys = m_DressObject.Keys.ToArray();

        for(int i = 0; i < keys.Length; ++i)
        {
            var key = keys[i];

            if(pExcept == key)
            {
                continue;
            }

            RemoveDress(key);
        }
    }

    /// <summary>
    /// Slot lists come from GetSlotList. Removing a category that is not present does nothing.
    /// </summary>
    void RemoveDressBySlot(DressCategory _category)
    {
       List<DressCategory> slots =  _category.GetSlotList();
       foreach (DressCategory s in slots)
	   {
           RemoveDress(s);
	   }
    }
	
	// Get Data
	public List<CCDressItemData> GetDressData()
	{
		List<CCDressItemData> list = new List<CCDressItemData>();
		foreach (var item in m_DressData)
		{
			list.Add(item.Value);
		}
		return list; 
	}
    /// <summary>
    /// A later item whose slot list covers an earlier item's category removes it. AddBasic then
    /// fills defaults only for categories whose slot lists are still free.
    /// </summary>
    public void SetDress(List<CCDressItemData> list)
    {
        foreach (CCDressItemData data in list)
        {
            AddDress(data);
        }
		AddBasic ();
    }
	
	public bool HadDressItem(DressCategory category)
	{
		if (!m_DressData.ContainsKey(category))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// A missing category returns a default struct with itemIndex 0, which the name builders treat
	/// as "none".
	/// </summary>
	public CCDressItemData GetDressItem(DressCategory category)
	{
		if (!m_DressData.ContainsKey(category))
		{
			return new CCDressItemData();
		}	
	
		return m_DressData[category];
	}
	
	public GameObject GetDressObject(DressCategory category)
	{
		if (!m_DressObject.ContainsKey(category))
		{
			return null;
		}	
		
		return m_DressObject [category];
	}
	
	public void SetObjectEnable(DressCategory category,bool Enable)
	{
		if (!m_DressObject.ContainsKey(category))
		{
			return ;
		}		
		
		m_DressObject[category].SetActive(Enable);
	}
	
	/// <summary>
	/// Returns false when any category in the slot list already has data. The loop runs to the end,
	/// but the result matches an early exit.
	/// </summary>
	public bool IsEnableAdd(DressCategory _type)
	{ 
		bool ret = true;
		List<DressCategory> slots = _type.GetSlotList();;
		foreach(DressCategory t in slots)
		{
			if(m_DressData.ContainsKey(t))
			{
				ret = false;
			}
		}

		return ret;
	}
	
	public void AddBasic()
	{
		// Default items depend on m_DressType, so SetType must have run first through
		// SetCharacter.
		List<CCDressItemData> dresslist = DressData.GetBasicDressData(m_DressType);
		foreach(CCDressItemData item in dresslist)
		{
			if(IsEnableAdd(item.category))
			{
				AddDress(item);
			}
		}
	}
	/// <summary>
	/// Writes the "_Discolor" shader colour on the first material instance of the given renderer.
	/// </summary>
	private void changeHairColor(SkinnedMeshRenderer smr, Color c)
    {
        Material mt = smr.materials[0];

        mt.SetColor("_Discolor", c);
    }

    /// <summary>
    /// Only the data entry is set. No object is loaded or destroyed.
    /// </summary>
    public void SetItemData(CCDressItemData _data)
    {
        if (!m_DressData.ContainsKey(_data.category))
        {
            m_DressData.Add(_data.category, _data);
        }
        else
        {
            m_DressData[_data.category] = _data;
        }
    }
	public void AddDressEffect(DressCategory _category)
	{
		// Effects go onto the first skinned mesh of the item currently spawned for that category.
		// Missing objects or meshes are ignored.
		GameObject obj = GetDressObject(_category);
		if (obj == null)
		{
			return;
		}
		
		SkinnedMeshRenderer skinMesh = obj.GetComponentInChildren<SkinnedMeshRenderer>();
		if (skinMesh==null)
		{
			return ;
		}
		
		TallenorSkinnedMeshEffect.Create(skinMesh);
	}

	/// <summary>
	/// The new object loads first, so a failed load keeps the existing one under the same name.
	/// Only the first skinned mesh is bound.
	/// </summary>
	public void AddDress(string name)
	{
		GameObject obj = CCLoad.LoadGameObject(name , transform,true);
		if (obj==null)
		{
			return;
		}
		SkinnedMeshRenderer smr = obj.GetComponentInChildren<SkinnedMeshRenderer>();
		smr.updateWhenOffscreen = true;
		BindBone(smr);

		// The old entry must go before Add, because Dictionary.Add throws on a duplicate key.
		RemoveDress(name);
		if (m_TempDress == null)
		{
			m_TempDress = new Dictionary<string, GameObject>();
		}
		m_TempDress.Add(name, obj);
	}

	public void RemoveDress(string name)
	{
		if (m_TempDress == null)
		{
			return;
		}
		if (!m_TempDress.ContainsKey(name))
		{
			return;
		}
		GameObject obj = m_TempDress[name];
		m_TempDress.Remove(name);
		Destroy(obj);
	}

	public void AddFlower(int index)
	{
		RemoveFlower();
	}

	public void RemoveFlower()
	{
		if (m_TempDress == null)
		{
			return;
		}
		// This is the entry AddDress("flower") would have stored.
		string key = "flower";
		if (!m_TempDress.ContainsKey(key))
		{
			return;
		}
		GameObject obj = m_TempDress[key];
		m_TempDress.Remove(key);
		Destroy(obj);
	}
}

/// <summary>
/// A plain value compared field by field. The string constructor and ToString use the form
/// scene|category|colorIndex|itemIndex.
/// </summary>
public struct CCDressItemData
{
	public DressType scene;
	public DressCategory category;
	public int colorIndex;
	public int itemIndex;
	
	public CCDressItemData(DressType _scene, DressCategory _category, int _index , int _colorIndex = 1)
	{
		scene = _scene;
		category = _category;
		colorIndex = _colorIndex;
		itemIndex = _index;
	}
	
	public CCDressItemData(string str)
	{
		// "S|C|2|5|" yields colorIndex 2 and itemIndex 5. The empty fifth part left by ToString's
		// trailing separator is ignored. Fewer than four parts throws IndexOutOfRangeException,
		// and a non-number makes int.Parse throw.
		string[] list =str.Split('|');
		scene =CCTool.GetEnmu<DressType>(list[0].ToString ());
		category =CCTool.GetEnmu<DressCategory>(list[1].ToString ());
		colorIndex =int.Parse (list[2]);
		itemIndex =int.Parse (list[3]);
	}
	
	public void Init(DressCategory _type , int _index , int _colorIndex = 1)
	{
		category = _type;
		colorIndex = _colorIndex;
		itemIndex = _index;
	}
	
	/// <summary>
	/// Ends with a trailing "|", which the string constructor accepts.
	/// </summary>
	public override string ToString()
	{
		string str = string.Empty;
		
		str +=scene.ToString () + "|";
		str +=category.ToString () + "|";
		str +=colorIndex.ToString () + "|";
		str +=itemIndex.ToString () + "|";
		
		return str;
	}
	
	/// <summary>
	/// Same fields as ToString, without the trailing separator.
	/// </summary>
	public string GetFlurryKey()
	{
		string str = string.Empty;
		
		str +=scene.ToString () + "|";
		str +=category.ToString () + "|";
		str +=colorIndex.ToString () + "|";
		str +=itemIndex.ToString ();
		
		return str;
	}
	
	public static bool Equals(CCDressItemData left, CCDressItemData right)
	{
		return left == right;
	}
	
	public bool Equals(CCDressItemData right)
	{
		return this == right;
	}
	
	/// <summary>
	/// True when scene and category match and either the item differs or the same item has another
	/// colour. False for identical items or a different scene or category.
	/// </summary>
	public bool IsDiffType(CCDressItemData right)
	{
		if(scene == right.scene && category == right.category &&itemIndex == right.itemIndex&&colorIndex != right.colorIndex)
		{
			return true;
		}
		
		if(scene == right.scene && category == right.category &&itemIndex != right.itemIndex)
		{
			return true;
		}
		return false;
	}

    public string GetDressIconPath()
    {
        string check;

        string sceneName = CCEnum.Get(scene);
        string categoryName = CCEnum.Get(category);

        if (itemIndex != 0)
        {
            // The scene name is not used in the path. Category "hair", item 5, colour 2 gives
            // "UI/dressup/hair/DUICON_dressup_hair_005_color_002". Item 0 maps to the shared
            // "none" atlas entry.
            check = string.Format("UI/dressup/{1}/DUICON_dressup_{1}_{2:D3}_color_{3:D3}", sceneName, categoryName, itemIndex , colorIndex );
        }
        else
        {
            check = string.Format("dressup_uiatlas_none");
        }

        return check;
    }
	
	public string GetDressIconImage()
    {
        string check;

        string sceneName = CCEnum.Get(scene);
        string categoryName = CCEnum.Get(category);

        if (itemIndex != 0)
        {
            // Category "hair", item 5 gives "hair/dressup_hair_005". Colour is not part of the
            // name.
            check = string.Format("{0}/dressup_{0}_{1:D3}", categoryName, itemIndex);
        }
        else
        {
            check = string.Format("dressup_uiatlas_none");
        }

        return check;
    }

	public string GetDressItemName()
	{
		string sceneName = CCEnum.Get(scene);
		string categoryName = CCEnum.Get(category);
		
		string check;
        if(itemIndex == 0)
        {
            check = string.Format("{0}_none" , categoryName );
        }
        else
		{
			// Scene "s", category "c", item 3, colour 1 gives "s_c_003_color_001". Item 0 gives
			// "c_none" and ignores colour.
			check = string.Format("{0}_{1}_{2:D3}_color_{3:D3}", sceneName, categoryName, itemIndex, colorIndex);
		}
		
		return check;
	}
	
    public string GetPrefabsPath()
    {
        string sceneName = CCEnum.Get(scene);
        string categoryName = CCEnum.Get(category);

		// Scene "s", category "c", item 3, colour 1 gives "s/c/s_c_003_color_001". D3 pads to at
		// least three digits, so 1234 stays four digits. Item 0 is not special-cased here.
		string check  = string.Format("{0}/{1}/{0}_{1}_{2:D3}_color_{3:D3}", sceneName, categoryName, itemIndex , colorIndex);

        return check;
    }
	
	public string GetPrefabsPath( int texIndex , int color )
	{
		string sceneName = CCEnum.Get(scene);
        string categoryName = CCEnum.Get(category);

		// texIndex takes the slot that holds colorIndex in the other overload, and color is added
		// as an extra padded suffix.
		string check  = string.Format("{0}/{1}/{0}_{1}_{2:D3}_color_{3:D3}_{4:D3}", sceneName, categoryName, itemIndex , texIndex , color);

        return check;
	}
	
	public static bool operator == (CCDressItemData left, CCDressItemData right)
	{
		// All four fields must match. The Equals overloads both route through this operator.
		if(left.scene == right.scene && left.category == right.category && left.colorIndex == right.colorIndex && left.itemIndex == right.itemIndex)
		{
			return true;
		}
		
		return false;
	}
	
	public static bool operator != (CCDressItemData left, CCDressItemData right)
	{
		return !(left == right);
	}
}
