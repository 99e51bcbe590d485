/*
 * Colour-space conversion for the paint colours, which the game keeps as hue, saturation and
 * lightness in the r, g and b of a Color, each from 0 to 1.
 */
using UnityEngine;

public static class TallenorColorConvert
{
	/// <summary>
	/// Opaque RGB of an HSL colour; for example (0, 1, 0.5) is pure red and any hue with
	/// saturation 0 is the grey of its lightness.
	/// </summary>
	public static Color Hsl2Rgb(float pH, float pS, float pL)
	{
		if (pS <= 0)
		{
			return new Color(pL, pL, pL, 1);
		}
		float tQ = pL < 0.5f ? pL * (1 + pS) : pL + pS - pL * pS;
		float tP = 2 * pL - tQ;
		return new Color(Hue2Rgb(tP, tQ, pH + 1f / 3), Hue2Rgb(tP, tQ, pH), Hue2Rgb(tP, tQ, pH - 1f / 3), 1);
	}

	private static float Hue2Rgb(float pP, float pQ, float pT)
	{
		pT = Mathf.Repeat(pT, 1);
		if (pT < 1f / 6)
		{
			return pP + (pQ - pP) * 6 * pT;
		}
		if (pT < 0.5f)
		{
			return pQ;
		}
		if (pT < 2f / 3)
		{
			return pP + (pQ - pP) * (2f / 3 - pT) * 6;
		}
		return pP;
	}
}
