/*
 * The area a paint kit may paint: one alpha byte per pixel of a mask texture, rows from the
 * bottom as GetPixels32 gives them. A null texture becomes a 1×1 fully open mask.
 */
using UnityEngine;

public class TallenorMakeupMask
{
	private int mMaskWidth;

	private int mMaskHeight;

	private byte[] mMaskAlphas;

	public TallenorMakeupMask(Texture2D pMaskTexture)
	{
		mMaskAlphas = ReadAlphas(pMaskTexture, out mMaskWidth, out mMaskHeight);
	}

	public int MaskWidth { get { return mMaskWidth; } }

	public int MaskHeight { get { return mMaskHeight; } }

	public byte[] MaskAlphas { get { return mMaskAlphas; } }

	/// <summary>
	/// Copies the alpha of every pixel once, so later edits of the texture do not reach the mask.
	/// </summary>
	public static byte[] ReadAlphas(Texture2D pTexture, out int pWidth, out int pHeight)
	{
		if (pTexture == null)
		{
			pWidth = 1;
			pHeight = 1;
			return new byte[1] { 255 };
		}
		pWidth = pTexture.width;
		pHeight = pTexture.height;
		Color32[] tColors = pTexture.GetPixels32();
		byte[] tAlphas = new byte[tColors.Length];
		for (int i = 0; i < tColors.Length; i++)
		{
			tAlphas[i] = tColors[i].a;
		}
		return tAlphas;
	}
}
