/*
 * Holds one named material property as a float, a color or a texture name, fixed by whichever
 * constructor ran; SetMat writes the stored float or color onto the given material under that key.
 */
using UnityEngine;

public class CCShaderValue
{
	public enum ValueType
	{
		FLOAT,
		COLOR,
		TEXTURE,
	}
	private ValueType m_Type;
	string m_key;
	float m_FloatValue;
	Color m_ColorValue;
	string m_TextureName;
	
	public CCShaderValue(string key, float value)
	{
		m_Type = ValueType.FLOAT;
		m_key = key;
		m_FloatValue = value;
	}
	public CCShaderValue(string key, Color value)
	{
		m_Type = ValueType.COLOR;
		m_key = key;
		m_ColorValue = value;
	}
	public CCShaderValue(string key, string value)
	{
		m_Type = ValueType.TEXTURE;
		m_key = key;
		m_TextureName = value;
	}
	public void SetMat(Material mat)
	{
		switch(m_Type)
		{
		case ValueType.FLOAT:
			mat.SetFloat(m_key, m_FloatValue);
			break;
		case ValueType.COLOR:
			mat.SetColor(m_key, m_ColorValue);
			break;
		case ValueType.TEXTURE:
			break;
		}
	}
}
