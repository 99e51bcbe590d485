/*
 * Paints brush stamps into a 256x256 ARGB32 texture through a CPU-side Color32 array that mirrors
 * it. The constructor fills the array with one color, uploads it and binds the texture to a
 * material slot; SetBrush and SetPattern must be called before painting. Each PaintProcess call
 * turns a 0..1 coordinate into pixels, fills the gap from the previous point with evenly spaced
 * stamps, stamps the current point and uploads the array. PaintEnd ends the stroke, so the next
 * call starts without gap filling.
 */
using UnityEngine;
/// <summary>
/// 图片绘制工具类
/// 用于在纹理上绘制各种图形。保持接口的绝对简洁
/// </summary>
public class CakePaintKit
{
	//目标纹理的大小
	private const int TEXTURE_SIZE = 256;
	
	/// <summary>
	///	目标纹理
	/// </summary>
	private Texture2D m_TargetTexture;
	
	/// <summary>
	///	目标纹理的像素信息
	/// </summary>
	private Color32[] m_PixelColor;
	
	/// <summary>
	///	目标纹理的宽度
	/// </summary>
	private int m_TextureWidth;

	/// <summary>
	///	目标纹理的高度
	/// </summary>
	private int m_TextureHeight;
	
	/// <summary>
	/// 当前笔刷
	/// </summary>
	private TallenorMakeupBrush CurrentBrush;
	
	/// <summary>
	///	正在绘制中
	/// </summary>
	private bool m_IsPainting;
	
	/// <summary>
	/// 上一帧绘制的位置，只有 IsPainting 为true 时才有效
	/// </summary>
	private Vector2 m_PaintLastPos;

	/// <summary>
	/// 是否启用混色
	/// </summary>
	private bool m_MixEnable;
	
	/// <summary>
	/// 混色颜色
	/// </summary>
	private Color m_MixColor;

	/// <summary>
	/// Source pixels for stamps, indexed the same way as m_PixelColor, so it must cover every
	/// painted index.
	/// </summary>
	private TallenorMakeupPattern m_Patten;

	/// <summary>
	/// The initial fill color, which erase mode writes back.
	/// </summary>
	private Color32 m_OriginColor;

	private bool m_EraseMode;
	
	/// <summary>
	/// 构造函数
	/// </summary>
	/// <param name='color'>
	/// 纹理初始化的颜色
	/// </param>
	public CakePaintKit(Material mat, string name, Color32 color)
	{
		//初始化纹理
		m_PixelColor = TallenorMiscTool.CreateArray<Color32>(TEXTURE_SIZE * TEXTURE_SIZE, color);
		m_TargetTexture = new Texture2D(TEXTURE_SIZE, TEXTURE_SIZE,TextureFormat.ARGB32,false);
		m_TargetTexture.SetPixels32(m_PixelColor);
		m_TargetTexture.Apply();
		mat.SetTexture(name, m_TargetTexture);
		
		m_TextureWidth = TEXTURE_SIZE;
		m_TextureHeight = TEXTURE_SIZE;
		m_OriginColor = color;
	}
	
	public bool EraseMode
	{
		set {
			m_EraseMode = value;
		}
	}

	public void SetPattern(TallenorMakeupPattern patten)
	{
		m_Patten = patten;
	}

	public void SetBrush(TallenorMakeupBrush brush)
	{
		CurrentBrush = brush;
	}

	/// <summary>
	/// 后处理(看完全部笔触后,最后的效果) 
	/// </summary>
	public void PaintPost()
	{
		m_TargetTexture.SetPixels32(m_PixelColor);
		m_TargetTexture.Apply();
	}
	
	/// <summary>
	/// 在指定位置绘制笔触
	/// </summary>
	/// <param name='pPaintPos'>
	/// 绘制到纹理的位置
	/// </param>
	private void PaintTap(Vector2 pPaintPos)
	{
		//左下角点的坐标
		int tTargetX = (int)pPaintPos.x;
		int tTargetY = (int)pPaintPos.y;
		int tWidth = (int)CurrentBrush.Size.x;
		int tHeight = (int)CurrentBrush.Size.y;

		//迭代步长
		float tDeltaWidth = (float)CurrentBrush.MaskWidth / (float)tWidth;
		float tDeltaHeight = (float)CurrentBrush.MaskHeight / (float)tHeight;
		// Sampling starts half a step into the mask, so each pixel reads the mask at its centre; a
		// 256-wide mask drawn 128 pixels wide steps 2.0 and starts at 1.0.
		float tMaskX = tDeltaWidth * 0.5f;
		float tMaskY = tDeltaHeight * 0.5f;

		// Clipping the left edge: a stamp at x = -20 loses 20 columns and skips 20 steps of mask
		// texels, so the visible part still lines up.
		if(tTargetX < 0)
		{
			tWidth += tTargetX;
			tMaskX -= tTargetX * tDeltaWidth;
			tTargetX = 0;
		}
		// The right and top edges only shrink the size, because the clipped texels lie at the end
		// of each row.
		if(tTargetX + tWidth >= m_TextureWidth)
		{
			tWidth = m_TextureWidth - tTargetX;
		}
	
		if(tTargetY < 0)
		{
			tHeight +=  tTargetY;
			tMaskY -= tTargetY * tDeltaHeight;
			tTargetY = 0;
		}
		if(tTargetY + tHeight >= m_TextureHeight)
		{
			tHeight = m_TextureHeight - tTargetY;
		}
		
		int tTargetOffset = tTargetY * m_TextureWidth + tTargetX;
		// The mask index is the truncated row start plus a fractional column, and the column is
		// truncated at each read.
		float tMaskOffset = (int)tMaskY * CurrentBrush.MaskWidth + tMaskX;
		for(int y = 0; y < tHeight; y++)
		{
			for(int x = 0; x < tWidth; x++)
			{
				int tMaskValue = CurrentBrush.MaskAlphas[(int)tMaskOffset];
				// A zero mask texel leaves the pixel untouched, and any nonzero value paints at
				// full strength with no alpha blending.
				if(tMaskValue != 0)
				{
					if(m_EraseMode)
					{
						m_PixelColor[tTargetOffset] = m_OriginColor;
					}
					else
					{
						if(m_MixEnable)
						{
							Color tColor = m_Patten.PatternPixels[tTargetOffset] * m_MixColor ;//计算混色
							m_PixelColor[tTargetOffset] = tColor; 
						}
						else 
						{
							m_PixelColor[tTargetOffset] = m_Patten.PatternPixels[tTargetOffset]; 
						}
					}
				}
				tTargetOffset++;
				tMaskOffset += tDeltaWidth; //  取值迭代步长
			}
			tTargetOffset += m_TextureWidth - tWidth;//再跳转到下一行
			tMaskOffset = (int)(tMaskY + (y + 1) * tDeltaHeight) * CurrentBrush.MaskWidth + tMaskX;//再跳转到下一行
		}
	}

	/// <summary>
	/// 绘制过程
	/// </summary>
	/// <param name='pTextureCoord'>
	/// P texture coord.
	/// </param>
	public void PaintProcess(Vector2 pTextureCoord)
	{	
		Vector2 tCurrentPos = pTextureCoord;
		tCurrentPos.x *= m_TextureWidth;
		tCurrentPos.y *= m_TextureHeight;

		if(!m_IsPainting)
		{
			m_IsPainting = true;
			m_PaintLastPos = tCurrentPos;
		}
		
		//从m_PaintLastPos 到 tCurrentPaintPos 距离较小时，离散化画笔点
		Vector2 tLastPaintPos = new Vector2(m_PaintLastPos.x - CurrentBrush.Size.x * 0.5f, 
			                                m_PaintLastPos.y - CurrentBrush.Size.y * 0.5f);
		float tDistance = Vector2.Distance(m_PaintLastPos, tCurrentPos);	
		
		//"断点"平滑处理需要在这里修改
		const float PAINT_NEED_SMOOTH_DISTANCE_FACTOR = 0.25f;
		float tNeedSmoothDistanceX = m_TextureWidth * PAINT_NEED_SMOOTH_DISTANCE_FACTOR;
		float tNeedSmoothDistanceY = m_TextureHeight * PAINT_NEED_SMOOTH_DISTANCE_FACTOR;
		// Gaps are filled only when the jump is under a quarter of the texture (64 pixels); a
		// longer jump counts as a break and only the new point is stamped. For example, a 40-pixel
		// move with spacing 16 gives 3 steps, stamps at 1/3 and 2/3 of the way, and then the end
		// point below.
		if(tDistance < tNeedSmoothDistanceX && tDistance < tNeedSmoothDistanceY)//"断点"平滑处理
		{
			int tSteps = Mathf.CeilToInt(tDistance / CurrentBrush.PointMaxSpacing.x);
			if(tSteps != 0)
			{
				Vector2 tPaintPoscIterator = (tCurrentPos - m_PaintLastPos) / tSteps;
				for(int i = 1; i < tSteps; i++)
				{
					tLastPaintPos.x += tPaintPoscIterator.x;
					tLastPaintPos.y += tPaintPoscIterator.y;
					PaintTap(tLastPaintPos);
				}
			}
		}

		//根据当前位置绘制
		Vector2 tCurrentPaintPos = new Vector2(tCurrentPos.x - CurrentBrush.Size.x * 0.5f, 
			                                   tCurrentPos.y - CurrentBrush.Size.y * 0.5f);
		PaintTap(tCurrentPaintPos);
		
		m_PaintLastPos = tCurrentPos;

		PaintPost();
	}

	/// <summary>
	/// 绘制结束
	/// </summary>
	public void PaintEnd()
	{
		m_IsPainting = false;
	}

	/// <summary>
	/// 设置混色颜色.一旦设置则该次绘制才可以使用
	/// </summary>
	/// <param name='color'>
	/// Color.
	/// </param>
	public void SetMixColor(Color color)
	{
		m_MixColor = color;
		m_MixEnable = true;
	}

	public void ClearAsset() {
		Object.Destroy(m_TargetTexture);
		m_TargetTexture = null;
	}
}
