/*
 * Builds the game's prefab and scene content in code and drives the Dress scene with it. PrefabKit
 * registers generated objects as Resources.Load assets under a persistent inactive holder, writes
 * private serialized fields by reflection before an object wakes, and appends building steps to a
 * scene's builder. DressTests opens the Dress scene in a fixed order: host start without frames,
 * then character and dress prefabs, then the UI added to the scene build, then 30 frames. It then
 * clicks item buttons and dispatches drag and pinch signals, checking the worn outfit, its save,
 * the buttons' lock states and the camera's limits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Gesture;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds what the game's unshipped prefabs and scene files would hold. A prefab is kept under an inactive holder (so it
/// never wakes) and handed to Resources.Load under its path, as the asset database would.
/// </summary>
static class PrefabKit
{
	/// <summary>
	/// Holder of every registered prefab; inactive so nothing under it wakes, and recreated when
	/// missing or destroyed.
	/// </summary>
	static GameObject s_Store;
	/// <summary>
	/// Own record of what was registered, keyed by path and type, so those entries can be removed
	/// from Resources when the holder is rebuilt.
	/// </summary>
	static readonly Dictionary<(string, Type), UnityEngine.Object> s_Assets = new Dictionary<(string, Type), UnityEngine.Object>();
	/// <summary>
	/// Resources' private loaded-asset table, read by reflection; entries added here are what
	/// Resources.Load returns.
	/// </summary>
	static readonly IDictionary s_Loaded = (IDictionary)typeof(Resources).GetField("s_Loaded", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	public static void RunFrames(int frames)
	{
		EngineHost.RunFrames(frames);
	}

	public static GameObject Prefab(string path, params Type[] components)
	{
		// A missing or destroyed holder means earlier registrations point at dead objects, so they
		// are dropped from Resources before a new holder is made.
		if (s_Store == null)
		{
			foreach (var key in s_Assets.Keys)
			{
				s_Loaded.Remove(key);
			}
			s_Assets.Clear();
			s_Store = new GameObject("Assets");
			s_Store.SetActive(false);
			// Keeps the holder across scene loads.
			UnityEngine.Object.DontDestroyOnLoad(s_Store);
		}
		// Named after the last path segment: a/b/Cake gives Cake.
		var go = Child(s_Store, path.Substring(path.LastIndexOf('/') + 1), components);
		Asset(path, go);
		return go;
	}

	public static void Asset(string path, UnityEngine.Object asset)
	{
		// The same path and type replaces the earlier asset in both tables; the same path with
		// another type is a separate entry.
		s_Loaded[(path, asset.GetType())] = s_Assets[(path, asset.GetType())] = asset;
	}

	/// <summary>Adds a component whose serialized fields (name, value pairs) are set before it wakes, as a scene file loads.</summary>
	public static T Add<T>(GameObject parent, string name, params object[] fields) where T : Component
	{
		// Built with no parent and inactive, so the component's Awake waits until its fields are
		// set and it is parented.
		GameObject go = Child(null, name);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		// fields alternates name and value; an odd count throws on the missing value.
		for (int i = 0; i < fields.Length; i += 2)
		{
			Set(component, (string)fields[i], fields[i + 1]);
		}
		if (parent != null)
		{
			// worldPositionStays false keeps the local placement the object was built with.
			go.transform.SetParent(parent.transform, false);
		}
		go.SetActive(true);
		return component;
	}

	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		// RectTransform so UI layout components work on it.
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
		}
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	public static T Ui<T>(string name, GameObject parent = null) where T : Component => Child(parent, name, typeof(T)).GetComponent<T>();

	/// <summary>Adds to what the pending scene's file holds; the scene's own objects are built first.</summary>
	public static void InScene(string scene, Action build)
	{
		// Captures the current builder so the added steps run after it; repeated calls stack in
		// call order.
		Action own = EngineHost.Scenes[scene];
		EngineHost.Scenes[scene] = () =>
		{
			own();
			build();
		};
	}

	public static void Near(Vector3 expected, Vector3 actual)
	{
		// Tolerance is 0.001 units in distance.
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
	}

	static FieldInfo Field(object target, string name)
	{
		// Walks base types because a DeclaredOnly lookup doesn't see private fields of a base
		// class; throws ArgumentException with the name when no class has it.
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				return f;
			}
		}
		throw new ArgumentException(name);
	}

	public static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

	public static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

	/// <summary>The character prefabs CCCharacterControl.CreateCharacter loads: root with its bones, body and shadow.</summary>
	public static GameObject CharacterPrefabs(GameCharacterID id = GameCharacterID.Cakegirl)
	{
		// Root prefab at the character's prefab path, with the components the character control
		// needs.
		GameObject root = Prefab(id.GetPrefabsName(), typeof(CCCharacterControl), typeof(CapsuleCollider), typeof(Animator));
		GameObject bip = Child(root, "Bip001", typeof(CCCharacterBoneControl));
		// The bone control's main bone and mouth both point at its own object.
		Set(bip.GetComponent<CCCharacterBoneControl>(), "m_MainBone", bip);
		Set(bip.GetComponent<CCCharacterBoneControl>(), "m_mouth", bip);
		Prefab("CharacterShadow", typeof(GameShadow));
		// A character with no body name gets no body prefab.
		if (id.GetBodyName() != string.Empty)
		{
			Prefab(id.GetBodyName(), typeof(CCCharacterBody));
		}
		return root;
	}

	/// <summary>One prefab per dress item the character may wear: the Cakegirl's basics and the given ones.</summary>
	public static void DressPrefabs(params CCDressItemData[] items)
	{
		// Basics are registered along with the requested items so the default outfit can load; a
		// repeated item just registers a new copy.
		foreach (CCDressItemData item in DressData.GetBasicDressData().Concat(items))
		{
			Prefab(item.GetPrefabsPath());
		}
	}
}

public class DressTests
{
	/// <summary>
	/// Every item is the Cakegirl's; colour defaults to 1.
	/// </summary>
	static CCDressItemData Item(DressCategory category, int index, int color = 1)
	{
		return new CCDressItemData(DressType.Cakegirl, category, index, color);
	}

	/// <summary>The scene's UI as the scene file holds it: category and item lists, and the prefabs its buttons load.</summary>
	static DressUIControl DressUI(DressSceneManager scene)
	{
		GameObject ui = PrefabKit.Child(scene.gameObject, "DressUI");
		DressUIControl control = ui.AddComponent<DressUIControl>();
		// Each scroll gets a Grid child and is assigned to the control's field of the same name.
		foreach (string list in new[] { "m_CategoryScroll", "m_ItemScroll" })
		{
			GameObject scroll = PrefabKit.Child(ui, list, typeof(CCScrollControl), typeof(ScrollRect));
			PrefabKit.Child(scroll, "Grid", typeof(GridLayoutGroup));
			PrefabKit.Set(control, list, scroll.GetComponent<CCScrollControl>());
		}
		PrefabKit.Set(control, "itemPanel", PrefabKit.Child(ui, "ItemPanel").transform);

		GameObject category = PrefabKit.Prefab("dress_category", typeof(Image), typeof(DressCategoryButton));
		PrefabKit.Set(category.GetComponent<DressCategoryButton>(), "m_icon", PrefabKit.Ui<Image>("Icon", category));
		GameObject item = PrefabKit.Prefab("dress_item", typeof(Image), typeof(DressItemButton));
		PrefabKit.Set(item.GetComponent<DressItemButton>(), "m_Selected", PrefabKit.Child(item, "Selected"));
		var state = PrefabKit.Prefab("DressButtonState", typeof(DressButtonState)).GetComponent<DressButtonState>();
		PrefabKit.Set(state, "m_FreeObj", PrefabKit.Child(state.gameObject, "Free"));
		PrefabKit.Set(state, "m_LockObj", PrefabKit.Child(state.gameObject, "Lock"));
		// An icon for each of the 20 dress variants the list shows.
		foreach (CCDressItemData dress in AllDresses())
		{
			PrefabKit.Prefab(dress.GetDressIconPath());
		}
		return control;
	}

	static IEnumerable<CCDressItemData> AllDresses()
	{
		// 5 indices by 4 colours: index 1 in colours 1 to 4, then index 2, and so on.
		return Enumerable.Range(1, 5).SelectMany(i => Enumerable.Range(1, 4).Select(c => Item(DressCategory.Dress, i, c)));
	}

	/// <summary>Opens the Dress scene with its character and UI, and waits for the first category's list.</summary>
	static List<DressItemButton> StartDress(string dataFolder = null, params CCDressItemData[] worn)
	{
		// No frames run here, so the Dress scene is still pending when InScene adds its UI below.
		TestHost.Start("Dress", 0, dataFolder);
		PrefabKit.CharacterPrefabs();
		PrefabKit.DressPrefabs(worn);
		DressUIControl ui = null;
		PrefabKit.InScene("Dress", () => ui = DressUI(UnityEngine.Object.FindObjectOfType<DressSceneManager>()));
		// 30 frames build the scene and fill the first category's list, which is then read from
		// the control's private field.
		PrefabKit.RunFrames(30);
		return PrefabKit.Get<List<DressItemButton>>(ui, "m_ButtonList");
	}

	static CCCharacterControl Girl
	{
		get { return TestHost.Get<CCCharacterManager>().MainCharacter; }
	}

	[Fact]
	public void DressSceneListsEveryDressInEveryColourAndPuttingOneOnReplacesTopAndBottomTillTakenOff()
	{
		List<DressItemButton> buttons = StartDress();

		Assert.True(Girl.Dress.HadDressItem(DressCategory.Top) && Girl.Dress.HadDressItem(DressCategory.Bottom));
		// Both sides are sorted by ToString, so order doesn't matter but every variant must appear
		// once.
		Assert.Equal(AllDresses().OrderBy(d => d.ToString()), buttons.Select(b => b.ItemData).OrderBy(d => d.ToString()));

		DressItemButton first = buttons[0];
		// The item's prefab must be loadable before the click puts it on.
		PrefabKit.DressPrefabs(first.ItemData);
		first.OnPointerClick(null);

		Assert.Equal(first.ItemData, Girl.Dress.GetDressItem(DressCategory.Dress));
		Assert.False(Girl.Dress.HadDressItem(DressCategory.Top) || Girl.Dress.HadDressItem(DressCategory.Bottom));
		Assert.True(first.InSelected);
		Assert.Same(GameData.Instance.CA_Dress_LookClothe, Girl.Animation.CurrAnimData);
		// The outfit is saved under dress_save as soon as it is put on.
		Assert.Contains(first.ItemData.ToString(), TestHost.Get<GameRecordStateModel>().GetString("dress_save"));

		// A second click on the worn dress takes it off and brings back the basic top and bottom,
		// index 1 colour 1.
		first.OnPointerClick(null);
		Assert.False(Girl.Dress.HadDressItem(DressCategory.Dress) || first.InSelected);
		Assert.Equal(Item(DressCategory.Top, 1), Girl.Dress.GetDressItem(DressCategory.Top));
		Assert.Equal(Item(DressCategory.Bottom, 1), Girl.Dress.GetDressItem(DressCategory.Bottom));
	}

	// The outfit saved as it is put on is worn again after a scene change and after a restart.
	[Fact]
	public void TheSavedOutfitIsWornAgainAfterASceneChangeAndARestart()
	{
		DressItemButton first = StartDress()[0];
		PrefabKit.DressPrefabs(first.ItemData);
		first.OnPointerClick(null);
		// A scene round trip within the same run.
		Application.LoadLevel("Map");
		PrefabKit.RunFrames(2);
		Application.LoadLevel("Dress");
		PrefabKit.RunFrames(30);
		Assert.Equal(first.ItemData, Girl.Dress.GetDressItem(DressCategory.Dress));

		// Restarts on the same data folder, registering the worn item's prefab again so it can
		// load.
		StartDress(TestHost.DataFolder, first.ItemData);
		Assert.Equal(first.ItemData, Girl.Dress.GetDressItem(DressCategory.Dress));
	}

	[Fact]
	public void EveryThirdItemAfterTheSecondWaitsForAVideoAndTheOneAfterItStaysLockedWhileUnpaid()
	{
		List<DressItemButton> buttons = StartDress();
		var states = buttons.Select(b => PrefabKit.Get<DressButtonState>(b, "m_StateControl")).ToList();
		// One character per button, 20 in all: '-' no state control, 'R' a lock that isn't
		// forever, 'L' a forever lock; from index 2 every third button is R and the next one L.
		Assert.Equal("--RL-RL-RL-RL-RL-RL-", string.Concat(states.Select(s => s == null ? '-' : s.foreverLock ? 'L' : 'R')));
		Assert.All(states.Where(s => s != null), s => Assert.True(s.IsLocked));

		PrefabKit.DressPrefabs(buttons[3].ItemData);
		// Index 3 is forever-locked: clicking it must not dress the girl and instead requests the
		// mini store.
		buttons[3].OnPointerClick(null);
		Assert.False(Girl.Dress.HadDressItem(DressCategory.Dress));
		Assert.Contains(TestHost.Log, l => l.Contains("Modal 'Panel_MiniStore'"));
	}

	static void Drag(ContinuousGesturePhase phase, float dx, float dy)
	{
		// Sends the drag through the signal the scene listens on.
		TestHost.Get<DragGestureSignal>().Dispatch(new DragGesture { Phase = phase, DeltaMove = new Vector2(dx, dy) });
	}

	[Fact]
	public void SidewaysDragTurnsTheGirlAndUpDownDragMovesTheCameraOnlyAsFarAsTheZoomAllows()
	{
		StartDress();
		Transform camera = Camera.main.transform;
		// Starting camera position of the Dress scene.
		Assert.Equal(new Vector3(-0.061f, 0.592f, 1.404f), camera.position);

		float facing = Girl.transform.eulerAngles.y;
		Drag(ContinuousGesturePhase.Started, 10, 0);
		Drag(ContinuousGesturePhase.Updated, 50, 5);
		Drag(ContinuousGesturePhase.Ended, 0, 0);
		// Expected to face 15 degrees less after this drag, compared to 3 decimals.
		Assert.Equal(facing - 15f, Girl.transform.eulerAngles.y, 3);

		Drag(ContinuousGesturePhase.Started, 0, 10);
		Drag(ContinuousGesturePhase.Updated, 0, -500);
		// At the starting zoom, the vertical drag leaves the camera's height unchanged.
		Assert.Equal(0.592f, camera.position.y, 3);

		var pinch = TestHost.Get<PinchGestureSignal>();
		pinch.Dispatch(new PinchGesture { Phase = ContinuousGesturePhase.Started });
		// A huge pinch drives the zoom to its limit, camera z 0.92.
		pinch.Dispatch(new PinchGesture { Phase = ContinuousGesturePhase.Updated, Delta = 1e5f });
		Assert.Equal(0.92f, camera.position.z, 3);

		Drag(ContinuousGesturePhase.Started, 0, 10);
		Drag(ContinuousGesturePhase.Updated, 0, -1e5f);
		// Zoomed in, vertical travel is clamped between 0.35 and 0.65, whatever the drag's size.
		Assert.Equal(0.65f, camera.position.y, 3);
		Drag(ContinuousGesturePhase.Updated, 0, 1e5f);
		Assert.Equal(0.35f, camera.position.y, 3);
	}
}
