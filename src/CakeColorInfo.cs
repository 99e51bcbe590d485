/*
 * A value of hue, saturation, lightness and mix factor with component-wise scaling, subtraction
 * and addition, which is enough to interpolate between two settings as a + (b - a) * t.
 */
using UnityEngine;

public struct CakeColorInfo
{
	public float hue;
	public float saturation;
	public float lightness;
	public float mixfactor;
	
	public CakeColorInfo(float _hue, float _saturation, float _lightness, float _mixfactor)
	{
		hue = _hue;
		saturation = _saturation;
		lightness = _lightness;
		mixfactor = _mixfactor;
	}
	
	/// <summary>
	/// Scales all four fields, mixfactor included, and never wraps hue, so a hue of 0.8 times 2
	/// gives 1.6.
	/// </summary>
	public static CakeColorInfo operator *(CakeColorInfo info, float c2)
	{
		return new CakeColorInfo(info.hue * c2, info.saturation * c2, info.lightness * c2, info.mixfactor * c2);
	}
	
	public static CakeColorInfo operator -(CakeColorInfo left, CakeColorInfo right)
	{
		return new CakeColorInfo(left.hue - right.hue, left.saturation - right.saturation, 
		                         left.lightness - right.lightness, left.mixfactor - right.mixfactor);
	}
	
	public static CakeColorInfo operator +(CakeColorInfo left, CakeColorInfo right)
	{
		return new CakeColorInfo(left.hue + right.hue, left.saturation + right.saturation, 
		                         left.lightness + right.lightness, left.mixfactor + right.mixfactor);
	}
}
