/*
 * Keeps at most one ribbon object per cake layer. A layer is chosen by a raycast that must hit a
 * pattern collider and a colour collider of the same layer. m_ObjectDict and m_InfoDict are both
 * keyed by layer and are added to and removed from together, so one holds the spawned ribbon and
 * the other its index.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public class CakeRibbonControl : GameView {
	
	List<CakePattenItem>	m_PattenList;
	List<CakeColorControl>	m_ColorList;
	Dictionary<int, CakeRibbonTag>	m_ObjectDict;
	Dictionary<int, int>			m_InfoDict;
	[Inject]
	public	GameData	gameData	{get; set ;}

	CakeControl		m_CakeConrol;
	protected	override void Start()
	{
		base.Start();
		m_PattenList	= new List<CakePattenItem>(GetComponentsInChildren<CakePattenItem>());
		m_ColorList		= new List<CakeColorControl>(GetComponentsInChildren<CakeColorControl>());
		m_ObjectDict	= new Dictionary<int, CakeRibbonTag>();
		m_InfoDict		= new Dictionary<int, int>();
		m_CakeConrol	= GetComponentInParent<CakeControl>();
	}

	/// <summary>
	/// Each lookup takes the first match in hit order on its own. Example: pattern layer 2 with
	/// colour layer 2 gives 2. Pattern 2 with colour 1, or no colour hit, gives -1.
	/// </summary>
	public	int	GetTouchLayer(Vector3 pOffset)
	{
		List<RaycastHit>	hitList	= CCCollider.GetHitList(Input.mousePosition + pOffset);
	
		int	pattenLayer	= GetHitPattenLayer(hitList);
		if (pattenLayer == -1)
		{
			return -1;
		}
		int	colorLayer	= GetHitColorLayer(hitList);
		if (pattenLayer == colorLayer)
		{
			return pattenLayer;
		}

		return -1;
	}

	int	GetHitPattenLayer(List<RaycastHit> list)
	{
		foreach (RaycastHit hit in list)
		{
			foreach (CakePattenItem item in m_PattenList)
			{
				if (item.IsTouch(hit.collider))
				{
					return item.m_layer;
				}
			}
		}
		return -1;
	}

	int	GetHitColorLayer(List<RaycastHit> list)
	{
		foreach (RaycastHit hit in list)
		{
			foreach (CakeColorControl item in m_ColorList)
			{
				if (item.IsTouch(hit.collider))
				{
					return item.LayerNumber;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// The same index reactivates the existing ribbon. A different index destroys the old one
	/// first, and index 0 only removes it. An empty prefab name leaves the layer empty. A new
	/// ribbon plays a sound and spawns a particle effect such as cakeparticle_ribbon_02 for layer
	/// 2.
	/// </summary>
	public	void	AddRibbon(int layer, int ribbonIndex)
	{
		if (m_InfoDict.ContainsKey(layer) && m_InfoDict[layer] == ribbonIndex)
		{
			m_ObjectDict[layer].gameObject.SetActive(true);
			return;
		}

		if (m_InfoDict.ContainsKey(layer))
		{
			GameObject	tempObject	= m_ObjectDict[layer].gameObject;
			GameObject.Destroy(tempObject);
			m_ObjectDict.Remove(layer);
			m_InfoDict.Remove(layer);
		}


		if (ribbonIndex != 0)
		{
			string	prefaeName	= GetPrefabeName(layer, ribbonIndex);
			if (string.IsNullOrEmpty(prefaeName))
			{
				return;
			}
			CCSound.Play(GameAudioType.Cake_Decorate_Ribbon);
			CakeRibbonTag	tag	= CCLoad.Load<CakeRibbonTag>(prefaeName, transform);
			m_ObjectDict.Add(layer, tag);
			m_InfoDict.Add(layer, ribbonIndex);
		
			string	effectName	= string.Format("cakeparticle_ribbon_{0:D2}", layer);
			CCLoad.LoadGameObject(effectName, transform);
		}
	}

	/// <summary>
	/// Example: shape 1, ribbon 3, layer 2 gives "ribbon_001_003_002". A negative shape index gives
	/// an empty name, which AddRibbon treats as nothing to load.
	/// </summary>
	string	GetPrefabeName(int layer, int index)
	{
		int	shapeIndex	= gameData.GetShapeIndex();
		if (shapeIndex < 0)
		{
			return string.Empty;
		}
		return	string.Format("ribbon_{0:D3}_{1:D3}_{2:D3}", shapeIndex, index, layer);	
	}

	/// <summary>
	/// Covers only the ribbons currently held in m_ObjectDict.
	/// </summary>
	public	void	SetColliderEnable(bool enable)
	{
		foreach (var value in m_ObjectDict)
		{
			value.Value.SetColliderEnable(enable);
		}
	}
}
