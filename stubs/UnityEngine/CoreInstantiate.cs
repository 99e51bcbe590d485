// Stand-in for Unity's Instantiate: deep copy of a GameObject tree, its components and their serialized field values
// (public or [SerializeField], lists and arrays included; all fields of engine components), with references inside
// the tree re-pointed to the copies; other objects (materials, textures...) are copied field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object Skip = new object();
		static readonly Assembly Engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}

			var map = new Dictionary<Object, Object>();
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = original.CloneRaw();
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var go = CopyTree(src, map);
			go.name = src.name + "(Clone)";
			bool active = go.m_ActiveSelf;
			go.m_ActiveSelf = false;
			var t = go.transform;
			if (parent != null)
			{
				t.SetParent(parent, false);
			}

			if (parent == null || worldSpace)
			{
				t.position = src.transform.position;
				t.rotation = src.transform.rotation;
			}

			if (position != null)
			{
				t.position = position.Value;
				t.rotation = rotation.Value;
			}

			foreach (var kv in map.ToArray())
			{
				if (kv.Key is Component c && !(c is Transform))
				{
					if (c is Behaviour b)
					{
						((Behaviour)kv.Value).m_Enabled = b.m_Enabled;
					}

					CopyFields(c, kv.Value, map, 0);
				}
			}

			go.m_ActiveSelf = active;
			EngineHost.RefreshTree(go);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer, m_ActiveSelf = src.m_ActiveSelf };
			Transform s = src.transform, t = g.transform;
			map[src] = g;
			map[s] = t;
			t.m_LocalPosition = s.m_LocalPosition;
			t.m_LocalRotation = s.m_LocalRotation;
			t.m_LocalScale = s.m_LocalScale;
			if (t is RectTransform)
			{
				CopyFields(s, t, map, 0);
			}

			foreach (var c in s.gameObject.m_Components.ToArray())
			{
				if (!(c is Transform) && !c.m_Destroyed)
				{
					map[c] = g.AddComponentRaw(c.GetType());
				}
			}

			foreach (var child in s.m_Children.ToArray())
			{
				var ct = CopyTree(child.gameObject, map).transform;
				ct.m_Parent = t;
				t.m_Children.Add(ct);
			}

			return g;
		}

		static bool IsCore(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (var t = src.GetType(); t != null && !IsCore(t); t = t.BaseType)
			{
				bool engine = t.Assembly == Engine;
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!engine && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.CustomAttributes.Any(a => a.AttributeType.Name == "SerializeField")))
					{
						continue;
					}

					var v = CopyValue(f.GetValue(src), engine, map, depth);
					if (v != Skip)
					{
						f.SetValue(dst, v);
					}
				}
			}
		}

		static object CopyValue(object v, bool engine, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in this stub, unlike Unity, whose serializer gives the clone
			// an empty array or list, or a new instance of a [Serializable] class, in place of
			// null.
			if (v == null || v is string)
			{
				return v;
			}

			if (v is Object o)
			{
				return map.TryGetValue(o, out var m) ? m : o;
			}

			var t = v.GetType();
			if (t.IsValueType)
			{
				return v;
			}

			if (v is Delegate || depth > 10)
			{
				return Skip;
			}

			if (v is Array a)
			{
				if (a.Rank != 1)
				{
					return Skip;
				}

				if (t.GetElementType().IsValueType)
				{
					return a.Clone();
				}

				var c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					var x = CopyValue(a.GetValue(i), engine, map, depth + 1);
					if (x != Skip)
					{
						c.SetValue(x, i);
					}
				}

				return c;
			}

			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || engine && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				var c = Activator.CreateInstance(t);
				if (v is IDictionary d)
				{
					foreach (DictionaryEntry e in d)
					{
						((IDictionary)c)[CopyValue(e.Key, engine, map, depth + 1)] = Unskip(CopyValue(e.Value, engine, map, depth + 1));
					}
				}
				else
				{
					foreach (var x in (IList)v)
					{
						var y = CopyValue(x, engine, map, depth + 1);
						if (y != Skip)
						{
							((IList)c).Add(y);
						}
					}
				}

				return c;
			}

			if (t.Assembly == typeof(object).Assembly || !engine && !t.IsDefined(typeof(SerializableAttribute), false))
			{
				return Skip;
			}

			var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		static object Unskip(object v)
		{
			return v == Skip ? null : v;
		}
	}
}
