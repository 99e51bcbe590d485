/*
 * Keeps every CakeColorControl under this object painting with one shared mask, brush, pattern and
 * mix color. Init must run first: it finds the parent CakeControl, collects the child controls,
 * creates the mask from the cake's mask texture and hands it to each control after calling
 * InitPaintKit. SetBrush, SetCurrentPattern and SetColorIndex then push new settings to that same
 * list. UnLoad drops the mask, unloads each control's kits and frees unused resources.
 * m_NormalPaintKit is only touched in the BirthdayCake scene.
 */
using UnityEngine;
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;

public class CakeColorManager : GameView {
	private TallenorMakeupBrush m_Brush; 
	private TallenorMakeupMask m_MainMask;
	private TallenorMakeupPattern m_MainPatten;
	private CakeControl m_CakeControl;
	List<CakeColorControl> m_ColorControlList;
	bool m_Inited = false;
	private int m_BrushIndex = -1;
	
	protected override void Start() {
		base.Start();
	}
	
	public void Init(int ShapeIndex)
	{
		m_Inited = true;
		m_CakeControl = GetComponentInParent<CakeControl>();
		// The list is a snapshot taken at Init, so controls added later are not reached by the
		// setters below.
		m_ColorControlList = new List<CakeColorControl>(GetComponentsInChildren<CakeColorControl>());
		m_MainMask = new TallenorMakeupMask(m_CakeControl.MaskTexture);
		foreach(CakeColorControl control in m_ColorControlList) {
			control.InitPaintKit();
			control.m_PaintKit.CurrentPaintMask = m_MainMask;
			control.m_PaintKit.CurrentPattern = m_CakeControl.CurMakeupPattern;
			control.m_EffectPaintKit.CurrentPaintMask = m_MainMask;
			
			if(gameData.CurSceneID == GameSceneID.BirthdayCake)
			{
				control.m_NormalPaintKit.CurrentPaintMask = m_MainMask;
			}
		}
	}
	public void UnLoad()
	{
		m_MainMask = null;
		foreach(CakeColorControl control in m_ColorControlList) {
			control.UnloadPaintKit();
		}
		Resources.UnloadUnusedAssets();
	}
	protected override void OnDestroy() {
		CleanAsset();
		base.OnDestroy();
	}
	
	private string GetBurshName(int index)
	{
		switch(index)
		{
		case 1:
			return "brush/brush_cream_001_1";
		case 2:
			return "brush/brush_cream_002_1";
		case 3:
			return "brush/brush_cream_003_1";
		default:
			return "brush/brush_cream_001_1";
		}
	}
	
	public void SetBrush(int index) {
		// A repeated index returns early, so the brush is only rebuilt on a change; the first call
		// always loads because the index starts at -1.
		if(index == m_BrushIndex)
			return;
		
		m_BrushIndex = index;
		Texture2D tBrsh = Resources.Load<Texture2D>(GetBurshName(index));
		m_Brush = new TallenorMakeupBrush(tBrsh);
		m_Brush.Size = new Vector2(128, 128);
		m_Brush.PointMaxSpacing = new Vector2(64, 64);
		
		foreach(CakeColorControl control in m_ColorControlList) 
		{
			control.m_PaintKit.CurrentBrush = m_Brush;
			control.m_EffectPaintKit.CurrentBrush = m_Brush;
			if(gameData.CurSceneID == GameSceneID.BirthdayCake)
			{
				control.m_NormalPaintKit.CurrentBrush = m_Brush;
			}
		}
		Resources.UnloadAsset(tBrsh);
	}
	
	public void SetCurrentPattern(int index) 
	{
		m_CakeControl.SetMakeupPattern(index);
		foreach(CakeColorControl control in m_ColorControlList) 
		{
			control.m_PaintKit.CurrentPattern = m_CakeControl.CurMakeupPattern;
		}
	}
	
	[Inject]
	public GameData gameData{get;set;}
	
	public void SetColorIndex(int index) 
	{
		Color tHSLColor = gameData.GetFrostingColor(gameData.CurSceneID,index);

		// The frosting color's r, g and b carry hue, saturation and lightness, and its alpha acts
		// as a brightness scale: the RGB result is multiplied by it, then its own alpha is
		// restored.
		Color tMixColor = TallenorColorConvert.Hsl2Rgb(tHSLColor.r, tHSLColor.g, tHSLColor.b);
		float tOriginAlpha = tMixColor.a;
		tMixColor *= tHSLColor.a;
		tMixColor.a = tOriginAlpha;
		
		foreach(CakeColorControl control in m_ColorControlList) 
		{
			control.SetMixColor(tMixColor);
		}
	}
	
	public void CleanAsset() {
		m_Brush = null;
	}
}
