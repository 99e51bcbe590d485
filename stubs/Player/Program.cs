// Stand-in for the Unity host (the player): sets the engine stand-in's data folders, boots the publisher
// SDK's root with the game's context, fills the scene list with each scene's root objects, loads the
// scene named on the command line and runs the player loop for the given number of frames, printing
// the scenes loaded, the components started, the signals and commands, and every logged exception.
using System;
using System.IO;
using System.Reflection;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "CoverPage";
		int frames = args.Length > 1 ? int.Parse(args[1]) : 150;
		string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(AppContext.BaseDirectory, "data");
		Directory.CreateDirectory(Path.Combine(data, "persistent"));
		Directory.CreateDirectory(Path.Combine(data, "cache"));
		EngineHost.SetDataFolders(Path.Combine(data, "persistent"), Path.Combine(data, "cache"));

		EngineHost.Started = b => Console.WriteLine("Started: " + b.GetType().Name + " on " + b.name);
		BaseSignal.Dispatched = s => Console.WriteLine("Signal: " + s.GetType().Name);
		CommandBinder.Executing = c => Console.WriteLine("Command: " + c.GetType().Name);

		Scenes.Fill();
		Scenes.Boot();
		Application.LoadLevel(scene);
		EngineHost.RunFrames(frames);
		Console.WriteLine("Ran " + frames + " frames of " + scene + ", game time " + Time.time.ToString("0.00") + " s");
		return 0;
	}
}

/// <summary>
/// The scene list: what each scene file would hold at its root (the main camera, the UI camera and
/// canvas, an event system, then the scene's own root components), and the game's root that the first
/// scene holds and keeps across scenes: the GameMainController with its screen mask, gestures, gesture
/// signal dispatcher, GameSignal and the character manager (the made cakes and the girl in her saved outfit
/// are kept under it from scene to scene). The Photo booth scene's own code is not in the source, and the
/// parts it shows are held elsewhere (the album by the map, the photo camera by the cake scenes), so it
/// holds no root of the game's own.
/// </summary>
public static class Scenes
{
	/// <summary>Boots the SDK root with the game's context, then makes the game's root and starts it.</summary>
	public static void Boot()
	{
		GameApplication.Boot(new GameMainContext());
		var main = new GameObject("GameMainController");
		UnityEngine.Object.DontDestroyOnLoad(main);
		var mask = new GameObject("ScreenMask");
		mask.transform.SetParent(main.transform, false);
		mask.SetActive(false);
		var maskControl = main.AddComponent<ScreenMaskControl>();
		SetField(maskControl, "m_ScreenMask", mask);
		var gestures = main.AddComponent<FingerGestures>();
		main.AddComponent<GestureSignalDispatcher>();
		main.AddComponent<GameSignal>();
		main.AddComponent<CCCharacterManager>();
		var controller = main.AddComponent<GameMainController>();
		SetField(controller, "m_FingerGestures", gestures);
		SetField(controller, "m_ScreenMask", maskControl);
		// One frame, as the first scene holding the root would run, so it has started before any scene loads.
		EngineHost.Step();
	}

	public static void Fill()
	{
		Add("CoverPage", typeof(GameCoverPageManager));
		Add("Map", typeof(MapSceneManager));
		Add("Dress", typeof(DressSceneManager));
		Add("Photo");
		Add("Contest", typeof(VoteSceneManager));
		Add("Party", typeof(PartySceneManager));
		Add("BirthdayCake", typeof(CakeSceneManager));
		Add("CupCake", typeof(CakeSceneManager));
		Add("WeddingCake", typeof(CakeSceneManager));
		Add("Drinks", typeof(CakeSceneManager));
		Add("PaintGame", typeof(GameManager));
		Add("Empty");
	}

	static void Add(string name, params Type[] roots)
	{
		EngineHost.Scenes[name] = () =>
		{
			if (roots.Length == 0)
			{
				return;
			}
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
			var uiCamera = new GameObject("UICamera", typeof(Camera));
			uiCamera.tag = "UICamera";
			new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform.SetParent(uiCamera.transform, false);
			new GameObject("Canvas_UI", typeof(RectTransform), typeof(Canvas)).tag = "Canvas_UI";
			new GameObject("EventSystem", typeof(EventSystem));
			foreach (Type root in roots)
			{
				new GameObject(root.Name, root);
			}
		};
	}

	/// <summary>Sets a serialized field, as loading the scene file would.</summary>
	static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
