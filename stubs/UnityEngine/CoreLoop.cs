// Stand-in for the Unity host and player loop: frame stepping, messages found by reflection, coroutines, Invoke, deferred Destroy, scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FixedTimeStep { get; set; } = 1f / 30f;
		public static Dictionary<string, Action> Scenes { get; } = new Dictionary<string, Action>();
		public static Action<string> Output { get; set; } = Console.WriteLine;
		/// <summary>Told of each behaviour just before its Start runs (the Player prints it).</summary>
		public static Action<MonoBehaviour> Started { get; set; }
		public static NetworkReachability? Reachability { get; set; }

		public static void SetMouse(Vector3 position, bool leftButtonHeld)
		{
			Input.mousePosition = position;
			Input.s_NextButtons[0] = leftButtonHeld;
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
			{
				Input.s_NextKeys.Add(key);
			}
			else
			{
				Input.s_NextKeys.Remove(key);
			}
		}

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, float due)> s_PendingDestroy = new List<(Object, float)>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
		internal static string s_PendingScene;
		static int s_PhaseSeq;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due, repeat;
		}

		const int FixedPhase = 1, UpdatePhase = 2, EndOfFramePhase = 3;

		public static void SetDataFolders(string persistentDataPath, string temporaryCachePath)
		{
			Application.s_PersistentDataPath = persistentDataPath;
			Application.s_TemporaryCachePath = temporaryCachePath;
			PlayerPrefs.Load();
		}

		public static bool HasQuit { get; private set; }

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !HasQuit; i++)
			{
				Step();
			}
		}

		public static void Step()
		{
			if (s_PendingScene != null)
			{
				LoadSceneNow();
			}

			Input.NextFrame();
			Time.Advance(FixedTimeStep);
			RunStarts();
			// FixedUpdate runs exactly once in each stepped frame while timeScale is above zero,
			// unlike Unity, where it runs zero or several times in a frame depending on how much
			// time has passed.
			if (Time.timeScale > 0)
			{
				ForEach("FixedUpdate");
				RunCoroutines(FixedPhase);
			}

			RunStarts();
			ForEach("Update");
			RunInvokes();
			RunCoroutines(UpdatePhase);
			ForEach("LateUpdate");
			RunDestroys(); // Unity destroys after the Update loop, before rendering and end-of-frame coroutines
			RunCoroutines(EndOfFramePhase);
			RunDestroys();
			s_Coroutines.RemoveAll(c => c.m_Done);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Objects.RemoveAll(g => g.m_Destroyed);
		}

		static void RunDestroys()
		{
			for (int i = 0; i < s_PendingDestroy.Count; i++)
			{
				if (s_PendingDestroy[i].due <= Time.time)
				{
					var o = s_PendingDestroy[i].obj;
					s_PendingDestroy.RemoveAt(i--);
					DestroyNow(o);
				}
			}
		}

		public static void Reset()
		{
			foreach (var g in LiveObjects().Where(g => g.transform.m_Parent == null).ToArray())
			{
				DestroyNow(g);
			}

			s_Objects.Clear();
			s_Behaviours.Clear();
			s_PendingDestroy.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingScene = null;
			HasQuit = false;
			Application.s_LoadedLevelName = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load();
		}

		public static void Pause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
		}

		public static void Quit()
		{
			if (HasQuit)
			{
				return;
			}

			HasQuit = true;
			Broadcast("OnApplicationQuit", null);
		}

		static void Broadcast(string message, object arg)
		{
			foreach (var b in s_Behaviours.ToArray())
			{
				if (!b.m_Destroyed && b.gameObject.activeInHierarchy)
				{
					SendTo(b, message, arg);
				}
			}
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return s_Objects.Where(g => !g.m_Destroyed);
		}

		static void LoadSceneNow()
		{
			var name = s_PendingScene;
			s_PendingScene = null;
			if (!Scenes.TryGetValue(name, out var build))
			{
				Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
				return;
			}

			foreach (var g in LiveObjects().Where(g => g.transform.m_Parent == null && !g.m_DontDestroyOnLoad).ToArray())
			{
				DestroyNow(g);
			}

			Application.s_LoadedLevelName = name;
			Debug.Log($"Scene loaded: {name}");
			try
			{
				build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		static void RunStarts()
		{
			for (int i = 0; i < s_Behaviours.Count; i++)
			{
				var b = s_Behaviours[i];
				if (!b.m_Destroyed && b.m_OnEnableCalled && !b.m_Started)
				{
					b.m_Started = true;
					Started?.Invoke(b);
					Call(b, "Start");
				}
			}
		}

		static void ForEach(string message)
		{
			for (int i = 0; i < s_Behaviours.Count; i++)
			{
				var b = s_Behaviours[i];
				if (!b.m_Destroyed && b.m_OnEnableCalled && b.m_Started)
				{
					Call(b, message);
				}
			}
		}

		internal static MethodInfo FindMessage(Type type, string name, int argc)
		{
			if (s_Methods.TryGetValue((type, name, argc), out var found))
			{
				return found;
			}

			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc);
			}

			return s_Methods[(type, name, argc)] = found;
		}

		static void Call(MonoBehaviour b, string message)
		{
			var m = FindMessage(b.GetType(), message, 0);
			if (m != null)
			{
				Invoke(b, m, null);
			}
		}

		internal static bool SendTo(MonoBehaviour b, string message, object value)
		{
			var t = b.GetType();
			var m = value != null ? FindMessage(t, message, 1) ?? FindMessage(t, message, 0) : FindMessage(t, message, 0) ?? FindMessage(t, message, 1);
			if (m == null)
			{
				return false;
			}

			Invoke(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
			return true;
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				// Any message that returns an IEnumerator is started as a coroutine here, Update
				// included; Unity does this only for Start and some event messages, and reports an
				// error for per-frame messages such as Update.
				if (m.Invoke(b, args) is IEnumerator e)
				{
					StartCoroutine(b, e, m.Name);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
		}

		internal static void Refresh(MonoBehaviour b)
		{
			if (b.m_Destroyed)
			{
				return;
			}

			bool active = b.gameObject.activeInHierarchy;
			if (active && !b.m_Awoken)
			{
				b.m_Awoken = true;
				Call(b, "Awake");
				if (b.m_Destroyed)
				{
					return;
				}

				active = b.gameObject.activeInHierarchy;
			}

			bool run = active && b.enabled;
			if (run && !b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = true;
				Call(b, "OnEnable");
			}
			else if (!run && b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = false;
				Call(b, "OnDisable");
			}

			if (!active)
			{
				StopCoroutines(b);
			}
		}

		internal static void RefreshTree(GameObject g)
		{
			if (g.m_Destroyed)
			{
				return;
			}

			foreach (var c in g.m_Components.OfType<MonoBehaviour>().ToArray())
			{
				Refresh(c);
			}

			foreach (var t in g.transform.m_Children.ToArray())
			{
				RefreshTree(t.gameObject);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o))
			{
				return;
			}

			if (o is GameObject g)
			{
				var all = g.Tree(true).ToList();
				foreach (var mb in all.SelectMany(x => x.m_Components.OfType<MonoBehaviour>()).ToArray())
				{
					if (mb.m_OnEnableCalled)
					{
						mb.m_OnEnableCalled = false;
						Call(mb, "OnDisable");
					}
				}

				foreach (var x in all)
				{
					foreach (var c in x.m_Components.ToArray())
					{
						Kill(c);
					}
				}

				foreach (var x in all)
				{
					x.m_Destroyed = true;
				}

				g.transform.m_Parent?.m_Children.Remove(g.transform);
			}
			else if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && mb.m_OnEnableCalled)
				{
					mb.m_OnEnableCalled = false;
					Call(mb, "OnDisable");
				}

				Kill(c);
				c.gameObject.m_Components.Remove(c);
			}
			else
			{
				o.m_Destroyed = true;
			}
		}

		static void Kill(Component c)
		{
			if (c.m_Destroyed)
			{
				return;
			}

			if (c is MonoBehaviour mb)
			{
				if (mb.m_Awoken)
				{
					Call(mb, "OnDestroy");
				}

				StopCoroutines(mb);
				s_Invokes.RemoveAll(i => i.owner == mb);
			}

			c.m_Destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}

			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}

			var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void StopCoroutines(MonoBehaviour b)
		{
			foreach (var c in s_Coroutines)
			{
				if (c.m_Owner == b)
				{
					c.m_Done = true;
				}
			}
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0)
				{
					co.m_Done = true;
					return;
				}

				var top = co.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_Done = true;
					return;
				}

				if (co.m_Done)
				{
					return;
				}

				if (!more)
				{
					co.m_Stack.Pop();
					continue;
				}

				var y = top.Current;
				if (y is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}

				co.m_Wait = y;
				co.m_WaitFrame = Time.frameCount;
				co.m_WaitPhase = s_PhaseSeq;
				if (y is WaitForSeconds w)
				{
					co.m_WaitUntil = Time.time + w.m_Seconds;
				}

				return;
			}
		}

		static void RunCoroutines(int phase)
		{
			int seq = ++s_PhaseSeq;
			for (int i = 0; i < s_Coroutines.Count; i++)
			{
				var c = s_Coroutines[i];
				if (!c.m_Done && Ready(c, phase, seq))
				{
					Advance(c);
				}
			}
		}

		static bool Ready(Coroutine c, int phase, int seq)
		{
			bool later = c.m_WaitFrame < Time.frameCount;
			switch (c.m_Wait)
			{
				case WaitForEndOfFrame _:
					return phase == EndOfFramePhase && c.m_WaitPhase < seq;
				case WaitForFixedUpdate _:
					return phase == FixedPhase && later;
				case Coroutine other:
					return phase == UpdatePhase && other.m_Done;
				case WWW www:
					return phase == UpdatePhase && www.isDone;
				case WaitForSeconds _:
					return phase == UpdatePhase && later && Time.time >= c.m_WaitUntil;
				// Any other yielded value, null included, resumes in the next frame's Update
				// phase, so an object Unity would wait on until it is done is not waited on here
				// unless one of the cases above matches it.
				default:
					return phase == UpdatePhase && later;
			}
		}

		static void RunInvokes()
		{
			foreach (var inv in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(inv) || Time.time < inv.due)
				{
					continue;
				}

				if (inv.repeat > 0)
				{
					inv.due += inv.repeat;
				}
				else
				{
					s_Invokes.Remove(inv);
				}

				var m = FindMessage(inv.owner.GetType(), inv.method, 0);
				if (m == null)
				{
					Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called.");
				}
				else
				{
					Invoke(inv.owner, m, null);
				}
			}
		}
	}
}
