// Stand-in for Unity's GameObject: the scene tree node holding components, active state, tags, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver, DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_DontDestroyOnLoad;

		/// <summary>
		/// Any string is accepted here, unlike Unity, where setting a tag that is not defined in
		/// the project throws.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any value is stored here, unlike Unity, which refuses a layer outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; internal set; }

		public GameObject gameObject
		{
			get
			{
				return this;
			}
		}

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
		{
			foreach (var t in components)
			{
				if (!typeof(Transform).IsAssignableFrom(t))
				{
					AddComponent(t);
				}
			}
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.gameObject = this;
			m_Components.Add(transform);
			EngineHost.s_Objects.Add(this);
		}

		public bool activeSelf
		{
			get
			{
				return m_ActiveSelf;
			}
		}

		public bool activeInHierarchy
		{
			get
			{
				return m_ActiveSelf && (transform.m_Parent is null || transform.m_Parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_ActiveSelf)
			{
				return;
			}

			m_ActiveSelf = value;
			EngineHost.RefreshTree(this);
		}

		public bool CompareTag(string t)
		{
			return tag == t;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// DisallowMultipleComponent is not checked, so a second copy of such a type is added here,
		/// where Unity refuses it and returns null.
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				return transform as RectTransform ?? transform.ToRectTransform();
			}

			foreach (var req in type.GetCustomAttributes(true).Where(a => a.GetType().Name == "RequireComponent"))
			{
				foreach (var f in req.GetType().GetFields().Where(f => f.FieldType == typeof(Type)).Concat<System.Reflection.MemberInfo>(req.GetType().GetProperties().Where(p => p.PropertyType == typeof(Type))))
				{
					var rt = (f as System.Reflection.FieldInfo)?.GetValue(req) as Type ?? (f as System.Reflection.PropertyInfo)?.GetValue(req) as Type;
					if (rt != null && GetComponent(rt) == null)
					{
						AddComponent(rt);
					}
				}
			}

			var c = AddComponentRaw(type);
			if (c is MonoBehaviour mb)
			{
				EngineHost.Refresh(mb);
			}

			return c;
		}

		internal Component AddComponentRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb)
			{
				EngineHost.s_Behaviours.Add(mb);
			}

			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
		}

		public T[] GetComponents<T>()
		{
			return GetComponents(typeof(T)).Cast<T>().ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return Tree(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			result.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)Parents().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(typeof(T))).FirstOrDefault(c => c != null);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return Parents().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				yield break;
			}

			yield return this;
			foreach (var t in transform.m_Children.ToArray())
			{
				foreach (var g in t.gameObject.Tree(includeInactive))
				{
					yield return g;
				}
			}
		}

		IEnumerable<GameObject> Parents()
		{
			for (var t = transform; t != null; t = t.m_Parent)
			{
				yield return t.gameObject;
			}
		}

		public static GameObject Find(string name)
		{
			// The first path segment must always name a root object here, with or without a
			// leading slash; in Unity only a leading slash demands a root, and without one the
			// path may start below a parent.
			if (name.Contains('/'))
			{
				var path = name.TrimStart('/');
				int i = path.IndexOf('/');
				var rootName = i < 0 ? path : path.Substring(0, i);
				return EngineHost.LiveObjects().Where(g => g.transform.m_Parent == null && g.name == rootName)
					.Select(g => i < 0 ? g.transform : g.transform.Find(path.Substring(i + 1))).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
			}

			return EngineHost.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// An undefined tag just finds no objects here, while Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Deliver(new[] { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object value)
		{
			BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			Deliver(Tree(false), methodName, value, options);
		}

		void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in targets.SelectMany(g => g.m_Components.OfType<MonoBehaviour>().ToArray()))
			{
				if (!c.m_Destroyed)
				{
					received |= EngineHost.SendTo(c, methodName, value);
				}
			}

			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError($"SendMessage {methodName} has no receiver!");
			}
		}
	}
}
