/*
 * Paints frosting colour onto one cake layer's mesh. Injected signals carry a colour index, a
 * layer number and a texture coordinate. AddColor ends the stroke for calls aimed at other layers.
 * For its own layer it records the finished item, swaps in that colour's pattern textures when the
 * index changes, then paints the same coordinate into the base, effect and (birthday-cake scene
 * only) normal-map kits. The kits are built by InitPaintKit and released by CleanAsset, and
 * SetMixColor sets the tint used by PaintPixel, the base kit's per-pixel callback.
 */
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

public class CakeColorControl : GameView
{
	[Inject]
	public CakeColorSingal m_ColorSignal { get; set;}

	[Inject]
	public CakeColorEndSingal m_ColorEndSignal { get; set;}

	public int LayerNumber
	{
		get{ return m_layerNumber;}
	}

	public int ColorIndex
	{
		get{ return m_CurColorIndex;}
	}

	const int BREAD_SPEED = 10;
	[SerializeField]
	private int m_layerNumber;

	protected	override void AddListeners()
	{
		base.AddListeners();
		m_ColorSignal.AddListener(AddColor);
		m_ColorEndSignal.AddListener(EndColor);
	}

	protected	override void RemoveListeners()
	{
		base.RemoveListeners();
		m_ColorSignal.RemoveListener(AddColor);
		m_ColorEndSignal.RemoveListener(EndColor);
	}

	public	CCPaintOneKit m_PaintKit;

	public	CCPaintOneKit m_EffectPaintKit;
	public	CCPaintOneKit m_NormalPaintKit;

	const	float	COLOR_SPEED	= 0.04f;

	/// <summary>
	/// Starts at -1 so the first ResetMat call loads textures for any non-negative colour index.
	/// </summary>
	int m_CurColorIndex = -1;

	private	Material	m_Material;
	private	Collider	m_Collider;

	protected	override void Start()
	{
		base.Start();

		m_Collider = GetComponent<Collider>();

		InitPaintKit();
	}

	protected	override void OnDisable()
	{
		base.OnDisable();
		if (m_ColorSignal != null)
		{
			m_ColorSignal.RemoveListener(AddColor);
		}
		if (m_ColorEndSignal != null)
		{
			m_ColorEndSignal.RemoveListener(EndColor);
		}
	}

	protected	override void OnDestroy()
	{
		base.OnDestroy();
	}

	bool	m_Inited = false;
	const	float	START_HUE	= 0.6f;
	/// <summary>
	/// The m_Inited guard means only the first call builds kits for this material. Each kit covers
	/// 512x512 on one material texture property: base and effect start white with zero alpha, and
	/// the normal kit starts at (128,128,255), the flat-normal colour. Only the base kit blends
	/// through PaintPixel.
	/// </summary>
	public	void	InitPaintKit()
	{
		if (m_Inited)
		{
			return;
		}
		m_Inited	= true;
		MeshRenderer	meshRenderer	= GetComponent<MeshRenderer>();
		m_PaintKit	= new CCPaintOneKit(meshRenderer.material, "_MainTex", 512, 512, new Color32(255, 255, 255, 0));
		m_PaintKit.PaintPixelFunc	= PaintPixel;

		if(gameData.CurSceneID == GameSceneID.BirthdayCake)
		{
			m_NormalPaintKit = new CCPaintOneKit(meshRenderer.material, "_BumpMap", 512, 512, new Color32(128, 128, 255, 128));
		}

		m_EffectPaintKit = new CCPaintOneKit(meshRenderer.material, "_PropertyTex", 512, 512, new Color32(255, 255, 255, 0));

		m_Material	= meshRenderer.material;
		
	}

	public	void	UnloadPaintKit()
	{
	}

	/// <summary>
	/// Each kit is cleaned and nulled, the normal kit only in the birthday-cake scene where it was
	/// created. m_Inited stays true, so a later InitPaintKit returns without rebuilding them.
	/// </summary>
	public	void	CleanAsset()
	{

		if (m_PaintKit != null)
		{
			m_PaintKit.CleanTexture();
			m_PaintKit = null;
		}

		if (m_EffectPaintKit != null)
		{
			m_EffectPaintKit.CleanTexture();
			m_EffectPaintKit = null;
		}

		if(gameData.CurSceneID == GameSceneID.BirthdayCake)
		{
			if (m_NormalPaintKit != null)
			{
				m_NormalPaintKit.CleanTexture();
				m_NormalPaintKit = null;
			}
		}
	
	}

	/// <summary>
	/// A stroke for another layer ends this layer's current stroke instead of painting, so dragging
	/// off this layer closes it. ResetMat runs before painting so the kits already hold the pattern
	/// for this index.
	/// </summary>
	public	void	AddColor(int index, int _layerNumber, Vector2 textureCoord)
	{
		if (m_layerNumber != _layerNumber)
		{
			EndColor();
			return;
		}
		gameData.m_FrostingRecord.AddFinshed(index, _layerNumber);

		ResetMat(index);
		
		m_PaintKit.Paint(textureCoord);
		m_EffectPaintKit.Paint(textureCoord);

		if(gameData.CurSceneID == GameSceneID.BirthdayCake)
		{
			m_NormalPaintKit.Paint(textureCoord);
		}

	}

	public	void	EndColor()
	{
		m_PaintKit.PaintEnd();
	}

	/// <summary>
	/// Only a change of index reloads textures; repeated strokes in the same colour skip the
	/// Resources loads.
	/// </summary>
	public	void	ResetMat(int index)
	{

		if (m_CurColorIndex == index)
		{
			return;
		}
		m_CurColorIndex = index;

		SetEffectKit(index);
		SetNormalKit(index);
	}

	[Inject]
	public	GameData	gameData	{get; set ;}

	void	SetEffectKit(int index)
	{
		string	strPath	= gameData.GetFrostingColorPath(gameData.CurSceneID, gameData.CurRecipeItemId, index);
		Texture2D	picTexture	= Resources.Load<Texture2D>(strPath);
		m_EffectPaintKit.CurrentPattern	= new TallenorMakeupPattern(picTexture, TallenorMakeupPattern.FillMode.CanvasArea);
		Resources.UnloadAsset(picTexture);
	}

	void	SetNormalKit(int index)
	{
		if(gameData.CurSceneID == GameSceneID.BirthdayCake)
		{
			string	strPath	= gameData.GetFrostingNormalPath(gameData.CurSceneID, gameData.CurRecipeItemId, index);
			Texture2D	picTexture	= Resources.Load<Texture2D>(strPath);
			m_NormalPaintKit.CurrentPattern	= new TallenorMakeupPattern(picTexture, TallenorMakeupPattern.FillMode.CanvasArea);
			Resources.UnloadAsset(picTexture);
		}
	}
	/// <summary>
	/// Leaves the pixel unchanged where the mask, brush or pattern alpha is zero. Otherwise it
	/// tints the pattern by m_MixColor and overlay-blends it with the brush colour per channel,
	/// with alpha the smaller of brush and pattern alpha. Example: pattern r 64, brush r 200 gives
	/// 2*64*200/255 = 100. Pattern r 200, brush r 100 gives 255 - 2*55*155/255 = 189.
	/// </summary>
	Color32	PaintPixel(Color32 pLayerColor, byte pMaskAlpha, byte pBrushAlpha, Color32 pBrushMixColor, Color32 pPatternColor)
	{
		if (pMaskAlpha == 0)
		{
			return pLayerColor;
		}
		if (pBrushAlpha == 0)
		{
			return pLayerColor;
		}
		if (pPatternColor.a == 0)
		{
			return	pLayerColor;
		}
		// Multiplies component-wise, alpha included, so a low mix alpha also lowers the cap on the
		// output alpha.
		pPatternColor	= m_MixColor	* pPatternColor;

		int		alpha	= pBrushAlpha;
		if (alpha > pPatternColor.a) { alpha = pPatternColor.a; }
		
		pLayerColor.r	= (byte)((pPatternColor.r < 128) ?
								2 * pPatternColor.r * pBrushMixColor.r / 255 :
								255 - 2 * (255 - pPatternColor.r) * (255 - pBrushMixColor.r) / 255);
		pLayerColor.g	= (byte)((pPatternColor.g < 128) ?
								2 * pPatternColor.g * pBrushMixColor.g / 255 :
								255 - 2 * (255 - pPatternColor.g) * (255 - pBrushMixColor.g) / 255);
		pLayerColor.b	= (byte)((pPatternColor.b < 128) ?
								2 * pPatternColor.b * pBrushMixColor.b / 255 :
								255 - 2 * (255 - pPatternColor.b) * (255 - pBrushMixColor.b) / 255);
		pLayerColor.a	= (byte)alpha;


		return pLayerColor;
	}

	private Color	m_MixColor;
	public	void	SetMixColor(Color color)
	{
		m_MixColor	= color;
	}

	/// <summary>
	/// Compares against the collider cached in Start, so before Start this matches only a null
	/// collider.
	/// </summary>
	public bool IsTouch(Collider _collider) {
		return m_Collider == _collider;
	}
}
