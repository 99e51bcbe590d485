/*
 * A painting brush: the alpha of its texture is the stroke shape, Size is how many canvas pixels
 * one tap covers (the mask is stretched to it) and PointMaxSpacing the largest step between taps
 * along a stroke. It starts at the texture's own size with an eighth of it as spacing, at least 1.
 */
using UnityEngine;

public class TallenorMakeupBrush
{
	private int mMaskWidth;

	private int mMaskHeight;

	private byte[] mMaskAlphas;

	private Vector2 mSize;

	private Vector2 mMaxSpacing;

	public TallenorMakeupBrush(Texture2D pBrushTexture)
	{
		mMaskAlphas = TallenorMakeupMask.ReadAlphas(pBrushTexture, out mMaskWidth, out mMaskHeight);
		Size = new Vector2(mMaskWidth, mMaskHeight);
		PointMaxSpacing = Size / 8;
	}

	public Vector2 Size
	{
		get { return mSize; }
		set { mSize = Vector2.Max(value, Vector2.one); }
	}

	public Vector2 PointMaxSpacing
	{
		get { return mMaxSpacing; }
		set { mMaxSpacing = Vector2.Max(value, Vector2.one); }
	}

	public int MaskWidth { get { return mMaskWidth; } }

	public int MaskHeight { get { return mMaskHeight; } }

	public byte[] MaskAlphas { get { return mMaskAlphas; } }
}
