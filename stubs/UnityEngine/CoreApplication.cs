// Stand-in for Unity's Application: data folders, platform, reachability, OpenURL and (deferred) level loading.
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
	}

	public enum NetworkReachability
	{
		NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		internal static string s_PersistentDataPath, s_TemporaryCachePath, s_LoadedLevelName = "";

		public static string persistentDataPath
		{
			get
			{
				return Folder(ref s_PersistentDataPath, "PersistentData");
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				return Folder(ref s_TemporaryCachePath, "Cache");
			}
		}

		static string Folder(ref string path, string name)
		{
			path ??= Path.Combine(AppContext.BaseDirectory, name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static string dataPath
		{
			get
			{
				return AppContext.BaseDirectory.TrimEnd('/', '\\');
			}
		}

		public static string streamingAssetsPath
		{
			get
			{
				return dataPath + "/StreamingAssets";
			}
		}

		public static RuntimePlatform platform
		{
			get
			{
				return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isPlaying
		{
			get
			{
				return true;
			}
		}

		public static NetworkReachability internetReachability
		{
			get
			{
				return EngineHost.Reachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
			}
		}

		/// <summary>
		/// OpenURL only logs the URL in this stub, while Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log($"Application.OpenURL: {url}");
		}

		public static void LoadLevel(string name)
		{
			EngineHost.s_PendingScene = name;
		}

		public static string loadedLevelName
		{
			get
			{
				return s_LoadedLevelName;
			}
		}

		public static bool isLoadingLevel
		{
			get
			{
				return EngineHost.s_PendingScene != null;
			}
		}

		public static void Quit()
		{
			EngineHost.Quit();
		}
	}
}
