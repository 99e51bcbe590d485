// Stand-in for Unity's Input: mouse and keys that the host/tests set through EngineHost (no touches); Down/Up are edges between frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly bool[] s_NextButtons = new bool[3];
		static bool[] s_Buttons = new bool[3], s_PrevButtons = new bool[3];
		internal static readonly HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_PrevKeys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// touches is always empty in this stub, so touchCount is 0 and GetTouch throws for any
		/// index, while Unity reports the device's touches.
		/// </summary>
		public static Touch[] touches { get; } = new Touch[0];

		public static int touchCount
		{
			get
			{
				return touches.Length;
			}
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButton(int button)
		{
			return s_Buttons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return s_Buttons[button] && !s_PrevButtons[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !s_Buttons[button] && s_PrevButtons[button];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Keys.Contains(key) && !s_PrevKeys.Contains(key);
		}

		internal static void NextFrame()
		{
			s_PrevButtons = s_Buttons;
			s_Buttons = (bool[])s_NextButtons.Clone();
			s_PrevKeys = s_Keys;
			s_Keys = new HashSet<KeyCode>(s_NextKeys);
		}

		internal static void Reset()
		{
			System.Array.Clear(s_NextButtons);
			s_NextKeys.Clear();
			mousePosition = Vector3.zero;
			NextFrame();
			NextFrame();
		}
	}
}
