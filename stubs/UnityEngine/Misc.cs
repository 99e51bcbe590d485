// Stand-in for Unity's small platform services and assets: Handheld's activity indicator, Caching, ScriptableObject,
// TextAsset, and the enums the game names (KeyCode, ScreenOrientation, ...).
using System.Text;

namespace UnityEngine
{
	public enum AndroidActivityIndicatorStyle
	{
		DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3
	}

	public enum ScreenOrientation
	{
		Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}
	}

	public static class Caching
	{
		public static bool CleanCache()
		{
			return true;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new()
		{
			return new T { name = "" };
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public byte[] bytes { get; }

		public string text
		{
			get
			{
				return Encoding.UTF8.GetString(bytes);
			}
		}
	}
}

namespace UnityEngine.Assertions
{
	// The game only names this namespace in a using line; an empty Assert (Unity's one type here) keeps the namespace existing.
	public static class Assert
	{
	}
}
