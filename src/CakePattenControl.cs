/*
 * Drives pattern painting across the cake's layers, each a child CakePattenItem with main and
 * normal paint kits. Init gives every kit one shared wide brush. SetPattenIndex loads the pattern
 * and normal textures for a pattern group and the tint for the item. Paint raycasts a screen
 * point, paints the first hit layer through PaintByLayer and toggles a "press" animation on a tool
 * object that follows the pointer. PaintEnd closes strokes on all kits. The methods iterate the
 * list that Start fills, so they rely on Start having run.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

public class CakePattenControl : GameView
{
	/// <summary>
	/// Brush width, used with height 64 for both size and maximum point spacing.
	/// </summary>
	const	float	BRUSH_SIZE	= 1024;
	Texture2D		m_OriginTexture;
	Color32[]		m_TargetPixels;
	bool[]			m_BrushRecord;
	int				m_TextureWidth;
	int				m_TextureHeight;
	
	bool			m_IsPainting;
	Vector2			m_PaintLastPos;
	TallenorMakeupBrush	CurrentBrush;

	[SerializeField]
	Texture2D	m_Texture;
	public	static	string	m_StrTexture_Opacity	= "_opacity";
	public	static	string	m_StrTexture_Base	= "_MainTex";
	public	static	string	m_StrTexture_Normal	= "_BumpMap";
	public	static	string	m_StrTexture_Mask	= "_MaskTex";

	[Inject]
	public	GameData	gameData	{get; set ;}

	[Inject]
	public	GameMainController	m_MainControl	{get; set;}

	Animator	m_PattenAnimator;
	/// <summary>
	/// Built on first use: the tool is loaded at scale 0.2, and m_PattenOffset is set so its tip
	/// point sits just off the placed position. Animator speed is set to 3.
	/// </summary>
	public	Animator	PattenAnimator
	{
		get
		{
			if (m_PattenAnimator == null)
			{
				m_PattenAnimator	= CCLoad.LoadGameObject("caketool_patten", null).GetComponent<Animator>();
				m_PattenAnimator.transform.localScale	= Vector3.one * 0.2f;
				m_PattenPoint	= m_PattenAnimator.GetComponentInChildren<CakePattenPointTag>();
				m_PattenOffset	= m_PattenAnimator.transform.position - m_PattenPoint.transform.position + new Vector3(0.01f, 0.01f, 0);
				m_PattenAnimator.speed	= 3;
			}
			return m_PattenAnimator;
		}
	}

	[HideInInspector]
	public	CakePattenPointTag	m_PattenPoint;
	Vector3	m_PattenOffset;

	List<CakePattenItem>	m_PattenItemList;
	TallenorMakeupPattern	m_MainPatten;
	TallenorMakeupPattern	m_NormalPatten;

	protected	override void Start()
	{
		base.Start();
		m_PattenItemList	= new List<CakePattenItem>(GetComponentsInChildren<CakePattenItem>());
	}

	protected	override void OnDestroy()
	{
		base.OnDestroy();
		m_MainPatten	= null;
		m_NormalPatten	= null;
		CurrentBrush	= null;
		if (m_PattenItemList != null)
		{
			m_PattenItemList.Clear();
		}
	}

	
	bool	m_Inited	= false;
	/// <summary>
	/// Runs once. The brush is created even when there are no items, but no kit receives it then.
	/// </summary>
	public	void	Init()
	{
		if (m_Inited)
		{
			return;
		}
		m_Inited	= true;

		Texture2D	brushTexture	= Texture2D.whiteTexture;
		CurrentBrush	= new TallenorMakeupBrush(brushTexture);
		CurrentBrush.Size	= new Vector2(BRUSH_SIZE, 64);
		CurrentBrush.PointMaxSpacing	= new Vector2(BRUSH_SIZE, 64);

		if (m_PattenItemList.Count == 0)
		{
			return;
		}

		foreach (CakePattenItem item in m_PattenItemList)
		{
			item.MainPaintKit.SetBrush(CurrentBrush);
			item.NormalPaintKit.SetBrush(CurrentBrush);
		}
	}

	public	void	PaintEnd()
	{
		foreach (CakePattenItem item in m_PattenItemList)
		{
			item.MainPaintKit.PaintEnd();
			item.NormalPaintKit.PaintEnd();
		}
	}

	public	bool	IsTouch(Collider collider)
	{
		foreach (CakePattenItem item in m_PattenItemList)
		{
			if (item.IsTouch(collider))
			{
				return true;
			}
		}
		return false;
	}

	Vector3	screen_offset	= new Vector3(-80, -50, 0);
	/// <summary>
	/// Moves the tool first, then raycasts at screenPos shifted by (-80,-50). The first hit
	/// collider owned by any item decides the layer, and every hitting call adds a pattern score.
	/// IsPress makes the animator bool change only on transitions. Returns true only when something
	/// was painted.
	/// </summary>
	public	bool	Paint(Vector3 screenPos)
	{

		SetDisablState();

		Vector3	offset	= screenPos + screen_offset;

		List<RaycastHit>	hitList	= CCCollider.GetHitList(offset);

		foreach (RaycastHit hit in hitList)
		{
			foreach (CakePattenItem item in m_PattenItemList)
			{
				if (item.IsTouch(hit.collider))
				{
					gameData.AddFinishedScore(CakeCategory.Patten);
					PaintByLayer(item.m_layer, hit);
					if (!IsPress)
					{
						IsPress	= true;
						PattenAnimator.SetBool("press", true);
					}
					return true;
				}
			}
		}

		if (IsPress)
		{
			IsPress	= false;
			PattenAnimator.SetBool("press", false);
		}

		return false;

	}

	/// <summary>
	/// Uses Input.mousePosition rather than the Paint argument. A z of 0.5 places the tool half a
	/// unit in front of the main camera.
	/// </summary>
	void	SetDisablState()
	{
		Vector3	mousePos	= Input.mousePosition;
		Vector3 showPos	= mousePos + screen_offset;
		showPos.z		= 0.5f;
		Vector3	worldPos	= Camera.main.ScreenToWorldPoint(showPos);

		PattenAnimator.transform.position	= worldPos + m_PattenOffset;
	}

	bool		IsPress	= false;
	int			m_CurPattenIndex	= -1;
	/// <summary>
	/// The index is group*100 + item. Example: 305 asks for the tint of group 3, item 5. Pattern
	/// textures reload only when the group differs from the last one, and a repeated index returns
	/// at once.
	/// </summary>
	public	void	SetPattenIndex(int index)
	{
		if (m_CurPattenIndex == index)
		{
			return;
		}
		m_CurPattenIndex	= index;

		SetColorIndex(index);

		int	temp	= index / 100;
		if (temp != m_ItemIndex)
		{
			m_ItemIndex	= temp;
			string	path	= gameData.GetPattenTextureName(gameData.CurSceneID, gameData.CurRecipeItemId, temp);
			Texture2D	pattenTexture2D	= Resources.Load<Texture2D>(path);
			string	path2	= gameData.GetPattenNormalName(gameData.CurSceneID, gameData.CurRecipeItemId, temp);
			Texture2D	normalTexture2D	= Resources.Load<Texture2D>(path2);

			m_MainPatten	= new TallenorMakeupPattern(pattenTexture2D, TallenorMakeupPattern.FillMode.BrushArea);
			m_NormalPatten	= new TallenorMakeupPattern(normalTexture2D, TallenorMakeupPattern.FillMode.BrushArea);

			foreach (CakePattenItem item in m_PattenItemList)
			{
				item.SetPatten(m_MainPatten, m_NormalPatten);
			}
			Resources.UnloadAsset(pattenTexture2D);
			Resources.UnloadAsset(normalTexture2D);
		}
	}

	/// <summary>
	/// -1 forces the first SetPattenIndex to load textures.
	/// </summary>
	int		m_ItemIndex	= -1;

	public	void	PaintByLayer(int layer, RaycastHit hit)
	{
		foreach (CakePattenItem item in m_PattenItemList)
		{
			if (item.m_layer == layer)
			{
				item.MainPaintKit.PaintProcess(hit.textureCoord);
				item.NormalPaintKit.PaintProcess(hit.textureCoord);
			}
		}
	}

	/// <summary>
	/// Treats the stored colour's r, g, b as hue, saturation and lightness. The converted RGB is
	/// scaled by color.a while keeping the converted alpha, so color.a 0.5 halves brightness.
	/// </summary>
	public	void	SetColorIndex(int	index)
	{
		int	mainIndex	= index / 100;
		int	index2	= index % 100;
		Color	color	= gameData.GetDecorateColor(gameData.CurSceneID, mainIndex, index2);
		Color	resultColor	= TallenorColorConvert.Hsl2Rgb(color.r, color.g, color.b);
		float	tmpAlpha	= resultColor.a;
		resultColor	*= color.a;
		resultColor.a	= tmpAlpha;
		foreach (CakePattenItem item in m_PattenItemList)
		{
			item.SetMixColor(resultColor);
		}
	}

	/// <summary>
	/// Applies to every layer's main and normal kits together.
	/// </summary>
	public	void	SetEraseEnable(bool enable)
	{
		foreach (CakePattenItem item in m_PattenItemList)
		{
			item.MainPaintKit.EraseMode		= enable;
			item.NormalPaintKit.EraseMode	= enable;
		}
	}

}
