/*
 * Gives this renderer its own material copy and two paint kits bound to it: a base kit starting
 * transparent white and a normal kit starting mid-grey, each painting from its own pattern. Only
 * the base kit receives the mix color, and IsTouch compares a hit collider with this object's
 * collider.
 */
using UnityEngine;

public class CakePattenItem : MonoBehaviour {
	
	private MeshRenderer m_MeshRenderer;
	private Material m_TargetMaterial;
	Collider m_collider;
	private CakePaintKit m_MainPaintKit;
	public CakePaintKit MainPaintKit { get { return m_MainPaintKit; } }
	private CakePaintKit m_NormalPaintKit;
	public CakePaintKit NormalPaintKit { get { return m_NormalPaintKit; } }
	
	public int m_layer = 0;

	// Use this for initialization
	void Start () {
		Init();
	}
	void OnDestroy()
	{
		m_MeshRenderer = null;
		m_collider = null;
	}
	public void Init () {
		//修改材质贴图
		m_MeshRenderer = GetComponent<MeshRenderer>();
		m_collider = m_MeshRenderer.GetComponent<Collider>();
		// Copying the shared material stops painting on this item from changing other renderers
		// that share it.
		m_TargetMaterial = new Material(m_MeshRenderer.sharedMaterial);
		m_MeshRenderer.material = m_TargetMaterial;
		
		m_MainPaintKit = new CakePaintKit(m_TargetMaterial, CakePattenControl.m_StrTexture_Base, new Color32(255,255,255,0));
		m_NormalPaintKit = new CakePaintKit(m_TargetMaterial, CakePattenControl.m_StrTexture_Normal, new Color32(128,128,128,128));
	}
	
	public void SetPatten(TallenorMakeupPattern main, TallenorMakeupPattern norlmal)
	{
		m_MainPaintKit.SetPattern(main);
		m_NormalPaintKit.SetPattern(norlmal);
	}
	
	public bool IsTouch(Collider _collider)
	{
		return m_collider == _collider;
	}
	
	public void SetMixColor(Color color)
	{
		m_MainPaintKit.SetMixColor(color);
	}
	
	public void CleanAsset() {
		OnDestroy();
	}
}
