// Stand-in for Unity's script attributes: markers for the editor; RequireComponent holds the component types AddComponent adds first.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class DisallowMultipleComponent : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type type0, Type type1 = null, Type type2 = null)
		{
			m_Type0 = type0;
			m_Type1 = type1;
			m_Type2 = type2;
		}
	}
}
