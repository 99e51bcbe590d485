// Stand-in for Unity's Component, Behaviour and MonoBehaviour: component access, enabled state, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get
			{
				return gameObject.transform;
			}
		}

		public override string name
		{
			get
			{
				return gameObject.name;
			}
			set
			{
				gameObject.name = value;
			}
		}

		public string tag
		{
			get
			{
				return gameObject.tag;
			}
			set
			{
				gameObject.tag = value;
			}
		}

		/// <summary>
		/// Only the strings are compared, so a tag that is not defined just gives false here,
		/// whereas Unity reports an undefined tag as an error.
		/// </summary>
		public bool CompareTag(string t)
		{
			return gameObject.tag == t;
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return gameObject.GetComponentInChildren(type, includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			gameObject.GetComponentsInChildren(includeInactive, result);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren(type, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return gameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInParent<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, value, options);
		}

		/// <summary>
		/// Component has only the three-argument BroadcastMessage here, while Unity's Component
		/// also has the shorter overloads.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			gameObject.BroadcastMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				if (m_Enabled == value)
				{
					return;
				}

				m_Enabled = value;
				if (this is MonoBehaviour mb)
				{
					EngineHost.Refresh(mb);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get
			{
				return m_Enabled && gameObject.activeInHierarchy;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.FindMessage(GetType(), methodName, value == null ? 0 : 1) ?? EngineHost.FindMessage(GetType(), methodName, 1);
			if (m == null)
			{
				Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
				return null;
			}

			var args = m.GetParameters().Length == 0 ? null : new[] { value };
			return EngineHost.StartCoroutine(this, m.Invoke(this, args) as IEnumerator, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Stop(c => c.m_Root == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Stop(c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			Stop(c => c.m_MethodName == methodName);
		}

		public void StopAllCoroutines()
		{
			Stop(c => true);
		}

		void Stop(Func<Coroutine, bool> match)
		{
			foreach (var c in EngineHost.s_Coroutines.Where(c => c.m_Owner == this && match(c)).ToArray())
			{
				c.m_Done = true;
			}
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, -1f);
		}

		/// <summary>
		/// No lower bound on repeatRate is checked here, unlike Unity, which rejects a repeat rate
		/// that is zero, negative or very small; -1 is the value Invoke passes here for a single
		/// call.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.s_Invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke()
		{
			EngineHost.s_Invokes.RemoveAll(i => i.owner == this);
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.s_Invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		}
	}
}
