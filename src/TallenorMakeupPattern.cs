/*
 * The picture a paint kit lays down: the pixels of a pattern texture copied once, rows from the
 * bottom. CanvasArea maps the pattern over the whole canvas, BrushArea repeats it under each
 * brush tap. A null texture becomes a 1×1 white pattern.
 */
using UnityEngine;

public class TallenorMakeupPattern
{
	public enum FillMode
	{
		CanvasArea,

		BrushArea,
	}

	private int mPatternWidth;

	private int mPatternHeight;

	private Color32[] mPatternPixels;

	public TallenorMakeupPattern(Texture2D pPatternTexture, FillMode pFillMode)
	{
		PatternFillMode = pFillMode;
		if (pPatternTexture != null)
		{
			mPatternPixels = pPatternTexture.GetPixels32();
			mPatternWidth = pPatternTexture.width;
			mPatternHeight = pPatternTexture.height;
		}
		else
		{
			mPatternPixels = new Color32[1] { new Color32(255, 255, 255, 255) };
			mPatternWidth = 1;
			mPatternHeight = 1;
		}
	}

	public FillMode PatternFillMode { get; private set; }

	public int PatternWidth { get { return mPatternWidth; } }

	public int PatternHeight { get { return mPatternHeight; } }

	public Color32[] PatternPixels { get { return mPatternPixels; } }
}
