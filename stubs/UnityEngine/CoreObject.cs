// Stand-in for Unity's Object: name, destroyed objects comparing equal to null, Instantiate, Destroy, Find.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal int m_Id = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name;

		public virtual string name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}

		public override string ToString()
		{
			return m_Destroyed ? "null" : $"{name} ({GetType().FullName})";
		}

		public override bool Equals(object o)
		{
			return o is Object x ? this == x : o == null && m_Destroyed;
		}

		public override int GetHashCode()
		{
			return m_Id;
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, null) ? IsNull(b) : ReferenceEquals(b, null) ? a.m_Destroyed : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		internal Object CloneRaw()
		{
			var c = (Object)MemberwiseClone();
			c.m_Id = ++s_NextId;
			return c;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, false, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, false, position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone(original, parent, false, null, null);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, null, false, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent, false, null, null);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
			{
				EngineHost.s_PendingDestroy.Add((obj, Time.time + t));
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.DestroyNow(obj);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			// The flag is ignored and the object is always destroyed; Unity refuses to destroy an
			// asset here unless the flag is true.
			EngineHost.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (!IsNull(go))
			{
				// Marks the root of the tree even when called for a child; Unity accepts only root
				// GameObjects, or components on them, and warns otherwise.
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			// Searches only GameObjects and their components, whereas Unity also finds other
			// loaded objects such as materials.
			return EngineHost.LiveObjects().Where(g => g.activeInHierarchy)
					.SelectMany<GameObject, Object>(g => type == typeof(GameObject) ? new Object[] { g } : g.m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)))
					.ToArray();
		}
	}
}
