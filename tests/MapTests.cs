// Map: scene choice, scene locks, the daily locked scene and its countdowns, the daily gift popup, the gift box and the greeting talk.
using System;
using System.Linq;
using System.Reflection;
using strange.extensions.context.impl;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

/// <summary>Builds what the scene files and prefabs would hold, and gives each start the statics of a new process.</summary>
static class SceneKit
{
	/// <summary>
	/// Fresh runs first so the start sees no statics left from before; restart goes through
	/// TestHost.Restart instead of Start.
	/// </summary>
	public static void Start(string scene = null, int frames = 1, bool restart = false)
	{
		Fresh();
		if (restart) TestHost.Restart(scene, frames); else TestHost.Start(scene, frames);
	}

	/// <summary>Also run after each test, so that no other test meets what these left in statics.</summary>
	public static void Fresh()
	{
		// Nulls the lazily built instances so the next Instance makes a new one, zeroes the
		// session counters and turns sound back on.
		foreach (var (type, field, value) in new (Type, string, object)[] { (typeof(DailySceneLockData), "_this", null), (typeof(CCSound), "_this", null),
			(typeof(GameData), "_this", null), (typeof(CCBehavior), "s_SessionNumber", 0), (typeof(CCBehavior), "s_Seconds", 0f), (typeof(CCSound), "m_SoundEnable", true) })
			type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
		// Other shared state: lock popup show time, mini store type, reachability and the 1/30 s
		// step that Seconds relies on.
		SceneLockManager.ClearShowTime();
		MiniStoreManager.MiniStoreType = CCStoreType.ItemMini;
		EngineHost.Reachability = null;
		EngineHost.FixedTimeStep = 1f / 30f;
	}

	/// <summary>
	/// The game's root context, as booted by the host.
	/// </summary>
	public static MVCSContext Context => (MVCSContext)GameApplication.Instance.ModuleContainer.Get<StrangeRoot>().GameRoot.context;

	public static void Set(object target, string field, object value)
	{
		// Walks base types so fields declared privately on a base class are found.
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException(field);
	}

	/// <summary>A new object holding T, its serialized fields (name, value pairs) set before it wakes, as a scene file does.</summary>
	public static T Make<T>(Transform parent, string name, params object[] fields) where T : Component
	{
		var go = new GameObject(name);
		// Inactive before the component is added, so Awake waits for the fields.
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		return Make<T>(go, fields);
	}

	/// <summary>The same on an inactive object whose children are already built (a popup prefab); it wakes with them.</summary>
	public static T Make<T>(GameObject go, params object[] fields) where T : Component
	{
		// Deactivated even if already inactive, so AddComponent never wakes it early; its children
		// wake with it on SetActive(true).
		go.SetActive(false);
		var c = go.AddComponent<T>();
		SetAll(c, fields);
		go.SetActive(true);
		return c;
	}

	public static void SetAll(object target, object[] fields)
	{
		// Names at even positions, each value right after its name.
		for (int i = 0; i < fields.Length; i += 2) Set(target, (string)fields[i], fields[i + 1]);
	}

	public static GameObject Obj(Transform parent, string name = "obj")
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// Named after the button id, with that id in its serialized field.
	/// </summary>
	public static CCButton Button(Transform parent, GameButtonID id) => Make<CCButton>(parent, id.ToString(), "m_ButtonID", id);

	/// <summary>An inactive popup root, as the modality manager's clone of a prefab, with its modal view.</summary>
	public static GameObject Popup(string name)
	{
		// Carries the (Clone) suffix and the AppModalView a popup instance has; left inactive for
		// Make to wake.
		var go = new GameObject(name + "(Clone)");
		go.SetActive(false);
		go.AddComponent<AppModalView>();
		return go;
	}

	/// <summary>A tap as the event system delivers it: an exception the handler throws is logged and passed over.</summary>
	public static void Click(IPointerClickHandler button)
	{
		// A new PointerEventData on the current event system; exceptions go to the log so the test
		// goes on.
		try { button.OnPointerClick(new PointerEventData(EventSystem.current)); }
		catch (Exception e) { Debug.LogException(e); }
	}

	/// <summary>
	/// Rounds up and adds one step so the whole span surely elapses: 0.6 s at 1/30 s is about 18
	/// steps, plus one.
	/// </summary>
	public static void Seconds(float s) => EngineHost.RunFrames((int)Math.Ceiling(s / EngineHost.FixedTimeStep) + 1);

	/// <summary>
	/// True if any log line reports a modal request for that popup; tests clear the log before
	/// checking a later one.
	/// </summary>
	public static bool Requested(string popup) => TestHost.Log.Any(l => l.Contains("Modal '" + popup + "'"));

	/// <summary>The main character the character prefab would give, with its bones and shadow.</summary>
	public static void MainCharacter()
	{
		// Built inactive under the character manager, so every part, including the shadow
		// following the Root bone, is set before Awake.
		var manager = TestHost.Get<CCCharacterManager>();
		var go = new GameObject("Cakegirl");
		go.SetActive(false);
		go.transform.SetParent(manager.transform, false);
		var bone = Obj(go.transform, "Root");
		Make<CCCharacterBoneControl>(go.transform, "Bones", "m_MainBone", bone);
		go.AddComponent<Animator>();
		var character = go.AddComponent<CCCharacterControl>();
		// Uses the id the manager holds for its main character.
		character.CharacterID = manager.MainCharacterID;
		character.m_Shadow = Make<GameShadow>(manager.transform, "Shadow", "mFollowRootTrans", bone.transform);
		go.SetActive(true);
		// Registered as the manager's main character only after it has woken.
		Set(manager, "m_MainCharacter", character);
	}

	/// <summary>Writes the daily lock's unlock time as the game stores it and reads it back as a new process would.</summary>
	public static void UnlockTimeIn(TimeSpan fromNow)
	{
		// Stored as local time in the G format, which keeps whole seconds.
		GameMainController.Record.SetData("Personal_LockTime", DateTime.Now.Add(fromNow).ToString("G"));
		// Clearing the instance makes the next Instance read the stored time, as after a restart.
		typeof(DailySceneLockData).GetField("_this", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}
}

public class MapTests : IDisposable
{
	/// <summary>
	/// xUnit disposes the class after each test, so every test resets statics on the way out.
	/// </summary>
	public void Dispose() => SceneKit.Fresh();

	static Image House(Transform map, GameSceneID scene, float x, float y)
	{
		// Two unparented images; the first, returned, is the one whose colour shows the lock
		// state.
		var images = new[] { Make<Image>(null, "a"), Make<Image>(null, "b") };
		// The house is named after its scene id so it can be found by name under the map.
		Make<MapHouseButton>(map, scene.ToString(), "m_SceneID", scene, "mHouseImages", images).transform.localPosition = new Vector3(x, y, 0);
		return images[0];
	}

	[Fact]
	public void MapZoomsOutFromThePartyHouseGreysLockedHousesAndAHouseClickEntersItsScene()
	{
		Start("CoverPage");
		// Skips the first-time flow so the map opens in its normal state.
		TestHost.Get<GameRecordStateModel>().FirstTimeFlow = false;
		Transform map = null;
		Image party = null, drinks = null, birthday = null;
		// The Map scene's builder is wrapped to add the map, three houses, the manager's fields
		// and the main character after its own objects.
		var build = EngineHost.Scenes["Map"];
		EngineHost.Scenes["Map"] = () =>
		{
			build();
			var m = UnityEngine.Object.FindObjectOfType<MapSceneManager>();
			var t = m.transform;
			map = Obj(t, "Map").transform;
			party = House(map, GameSceneID.Party, 100, 50);
			drinks = House(map, GameSceneID.Drinks, 300, 0);
			birthday = House(map, GameSceneID.BirthdayCake, -200, 100);
			var pic = Make<RawImage>(Obj(Obj(t).transform).transform, "pic");
			SetAll(m, new object[] { "mMapParent", map.gameObject, "mCakeAlbum", Obj(t), "mAlbumBtn", t, "mUICakeAlbum", Make<Image>(t, "album"),
				"mBirthdayCanvas", Make<Canvas>(t, "c1"), "mContentCanvas", Make<Canvas>(t, "c2"), "mFirstFlowMask", Obj(t),
				"mFirstFlowAlbum", Obj(t), "m_Girl", Obj(t), "m_Talk", Obj(t), "m_TalkTxt", Make<Text>(t, "talk"),
				"newPicRawImage", pic, "picFlyTarget", Obj(t), "starsUIParent", Obj(t), "starUI", Obj(t),
				"starFillBar", Make<Image>(t, "fill"), "starNumText", Make<Text>(t, "stars"), "tempStarUI", Obj(t), "mMask", Obj(t, "mask") });
			// Gives the mask a child.
			Obj(t.Find("mask"));
			MainCharacter();
		};
		GameData.Instance.isClick = true;
		Application.LoadLevel("Map");
		EngineHost.Step();

		// The zoom-out from the Party house (at 1.8 times, centred on it) has just begun.
		float done = (1.8f - map.localScale.x) / 0.8f;
		Assert.InRange(done, 0.01f, 0.2f);
		// The Party house at (100, 50) times 1.8 is (180, 90), so centring it puts the map at
		// (-180, -90), shrinking to 0 as the zoom completes.
		Assert.Equal(-180 * (1 - done), map.localPosition.x, 2);
		Assert.Equal(-90 * (1 - done), map.localPosition.y, 2);
		// No stars yet, out of four.
		Assert.Equal("0/4", UnityEngine.Object.FindObjectsOfType<Text>().First(x => x.name == "stars").text);
		// Drinks is drawn locked in grey 180; Party and Birthday are open and white.
		Assert.Equal((Color)new Color32(180, 180, 180, 255), drinks.color);
		Assert.Equal(Color.white, party.color);
		Assert.Equal(Color.white, birthday.color);
		Seconds(1);
		Assert.Equal(Vector3.one, map.localScale);
		// Going to the background counts no new visit, and the Q key gives no stars.
		var record = GameMainController.Record;
		int visits = record.SceneEntryTimes;
		// Paused, as in the background, with the Q key held for one step.
		EngineHost.Pause(true);
		EngineHost.SetKey(KeyCode.Q, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.Q, false);
		Assert.Equal(visits, record.SceneEntryTimes);
		Assert.Equal(0, record.CurStarNum);

		// Goes through Click, so any handler exception is logged, not thrown.
		Click(map.Find("BirthdayCake").GetComponent<MapHouseButton>());
		Seconds(1);
		Assert.Equal(GameSceneID.BirthdayCake, GameData.Instance.CurSceneID);
		Assert.Equal(GameSceneID.Map, GameData.Instance.lastSceneId);
		// Centred on the Birthday house at (-200, 100) scaled 1.8: (360, -180).
		Assert.Equal(new Vector3(360, -180, 0), map.localPosition);
		// The entry is recorded as coming from a map click.
		Assert.Contains("Map_Click", CCBehavior.sceneEnterEvent);
	}

	[Fact]
	public void DailyLockStartsOpenThenSaveTimeLocksThePartySixHoursAcrossARestart()
	{
		Start("CoverPage");
		var lockData = DailySceneLockData.Instance;
		// A new install has no lock: ready, popup allowed, Party open.
		Assert.True(lockData.IsReady());
		Assert.True(lockData.GetPopEnable());
		Assert.False(StoreData.Instance.IsSceneLocked(GameSceneID.Party));

		lockData.SaveTime();
		Assert.False(lockData.IsReady());
		Assert.False(lockData.GetPopEnable());
		Assert.True(StoreData.Instance.IsSceneLocked(GameSceneID.Party));
		// SaveTime sets the unlock six hours ahead.
		Assert.InRange(lockData.GetTimeSpan().TotalHours, 5.999, 6.0);
		DateTime unlock = lockData.GetTime();

		Start("CoverPage", restart: true);
		// Compared at the G format's seconds precision, which is all the stored string keeps.
		Assert.Equal(unlock.ToString("G"), DailySceneLockData.Instance.GetTime().ToString("G"));
		Assert.True(StoreData.Instance.IsSceneLocked(GameSceneID.Party));

		// A time just past opens Party and allows the popup again.
		UnlockTimeIn(TimeSpan.FromSeconds(-1));
		Assert.True(DailySceneLockData.Instance.GetPopEnable());
		Assert.False(StoreData.Instance.IsSceneLocked(GameSceneID.Party));
		DailySceneLockData.Instance.SetPopShowed();
		// Once shown, the popup stays off across a restart while the lock is ready.
		Start("CoverPage", restart: true);
		Assert.True(DailySceneLockData.Instance.IsReady());
		Assert.False(DailySceneLockData.Instance.GetPopEnable());
	}

	static (SceneLockManager popup, CCButton back, GameObject timer) LockPopup()
	{
		// Lock popup with a back button, a timer holding a Text, a scale root and a mask.
		var go = Popup("Panel_SceneLock");
		var back = Button(go.transform, GameButtonID.Scene_Back);
		var timer = Obj(go.transform, "time");
		Make<Text>(timer.transform, "text");
		var popup = Make<SceneLockManager>(go, "m_BackButton", back, "m_TimeCountDown", timer, "m_ScaleRoot", Obj(go.transform),
			"m_Mask", Make<Image>(go.transform, "mask"));
		return (popup, back, timer);
	}

	[Fact]
	public void PartyLockPopupCountsDownAndClosesWithAPriceUpdateWhenTheTimeRunsOut()
	{
		Start("CoverPage");
		GameData.Instance.CurSceneID = GameSceneID.Party;
		DailySceneLockData.Instance.SaveTime();
		int priceUpdates = 0;
		// Counts the price updates sent.
		TestHost.Get<StoreUpdatePriceSignal>().AddListener(() => priceUpdates++);
		var (popup, _, timer) = LockPopup();
		EngineHost.Step();
		// Six hours less the elapsed part of a second, shown as hh:mm:ss.
		Assert.Equal("05:59:59", timer.GetComponentInChildren<Text>().text);

		UnlockTimeIn(TimeSpan.FromSeconds(-1));
		// Once the time has passed, within 1.2 s the popup sends one price update and destroys
		// itself.
		Seconds(1.2f);
		Assert.Equal(1, priceUpdates);
		Assert.True(popup == null);
		Assert.False(StoreData.Instance.IsSceneLocked(GameSceneID.Party));
		Seconds(1);
		// Unlocked by time, the popup must not open the mini store.
		Assert.False(Requested("Panel_MiniStore"));
	}

	[Fact]
	public void FirstLockPopupHidesTheCountdownOutsideThePartyAndOpensTheMiniStoreOnceAndItsBackButtonGoesToTheMap()
	{
		Start("CoverPage");
		MainCharacter();
		GameData.Instance.CurSceneID = GameSceneID.Drinks;
		var (first, back, timer) = LockPopup();
		EngineHost.Step();
		// Outside the Party the countdown is hidden, and the back button appears only after a
		// delay.
		Assert.False(timer.activeSelf);
		Assert.False(back.gameObject.activeSelf);
		Seconds(0.6f);
		Assert.True(back.gameObject.activeSelf);
		Seconds(1);
		// About 1.6 s after opening, the first popup has closed itself and requested the mini
		// store of activity type.
		Assert.True(first == null);
		Assert.True(Requested("Panel_MiniStore"));
		Assert.Equal(CCStoreType.ActivityMini, MiniStoreManager.MiniStoreType);

		// Log cleared so Requested sees only the second popup.
		TestHost.Log.Clear();
		var (second, back2, _) = LockPopup();
		Seconds(2);
		Assert.False(second == null);
		// The second popup stays open and doesn't request the store: that happens once.
		Assert.False(Requested("Panel_MiniStore"));
		Click(back2);
		// One step for the back click to close the popup and go to the map.
		EngineHost.Step();
		Assert.True(second == null);
		Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
	}

	[Fact]
	public void GiftCountdownShowsTheTimeLeftWhileThePartyIsLockedAndGoesOnceItIsBought()
	{
		Start("CoverPage");
		Text text = Make<Text>(null, "time");
		// With no lock the view removes itself on its first frame; == null is true for a destroyed
		// object.
		var open = Make<MapGiftCountTimeView>(null, "open", "m_CountTimeText", text);
		EngineHost.Step();
		Assert.True(open == null);

		DailySceneLockData.Instance.SaveTime();
		var view = Make<MapGiftCountTimeView>(null, "locked", "m_CountTimeText", text);
		EngineHost.Step();
		// Locked: shows the remaining time.
		Assert.Equal("05:59:59", text.text);
		TestHost.Get<StoreUpdatePriceSignal>().Dispatch();
		EngineHost.Step();
		// A price update alone keeps it while the Party isn't bought.
		Assert.False(view == null);

		// Owning one Party product makes the next price update remove it.
		TestHost.Get<InventoryStateModel>().SetQuantity(StoreData.Instance.GetProductKey(GameProductID.Party), 1);
		TestHost.Get<StoreUpdatePriceSignal>().Dispatch();
		EngineHost.Step();
		Assert.True(view == null);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DailyGiftPopupMarksItselfShownCentresGoUntilGuideStepThreeAndSureLetsThePlayerGo(bool guideDone)
	{
		Start("CoverPage");
		// Guide step three's flag decides the layout.
		GameMainController.Record.SetData("first_guide_step_003_finished", guideDone);
		var go = Popup("DailyGiftCard");
		var later = Obj(go.transform, "later");
		var goButton = Obj(go.transform, "go");
		goButton.transform.localPosition = new Vector3(120, -40, 0);
		var sure = Button(goButton.transform, GameButtonID.Popup_Sure);
		var popup = Make<DailyGiftPopupView>(go, "m_LaterBtn", later, "m_GoBtn", goButton);
		// Reset so the start is seen to set it.
		DailyGiftPopupView.canGoMain = false;
		EngineHost.Step();
		Assert.False(DailySceneLockData.Instance.GetPopEnable());
		Assert.Equal(guideDone, later.activeSelf);
		// Before guide step three, Later is hidden and Go moves to the centre; after it, both keep
		// their places.
		Assert.Equal(guideDone ? new Vector3(120, -40, 0) : Vector3.zero, goButton.transform.localPosition);
		Assert.True(DailyGiftPopupView.canGoMain);

		DailyGiftPopupView.canGoMain = false;
		// Sure closes the popup within 0.6 s and lets the player go again.
		Click(sure);
		Seconds(0.6f);
		Assert.True(DailyGiftPopupView.canGoMain);
		Assert.True(popup == null);
	}

	[Fact]
	public void GiftBoxPopsInThenAClickPlaysItsEffectsAndHidesIt()
	{
		Start("CoverPage");
		var holder = Obj(null, "holder");
		var go = Obj(holder.transform, "gift");
		// Inactive so the gift box and its effect wake together through Make.
		go.SetActive(false);
		var effect = new GameObject("fx", typeof(ParticleSystem));
		effect.transform.SetParent(go.transform, false);
		var gift = Make<MapGiftButton>(go);
		// Pops in from 0.3: above 1.1 after 0.4 s, settling between 1 and 1.1 by 0.7 s.
		Assert.Equal(Vector3.one * 0.3f, gift.transform.localScale);
		Seconds(0.4f);
		Assert.InRange(gift.transform.localScale.x, 1.1f, 1.3f);
		Seconds(0.3f);
		Assert.InRange(gift.transform.localScale.x, 1f, 1.1f);

		Click(gift);
		// The click makes the dialog mask fully transparent.
		Assert.Equal(0f, GameObject.Find("DialogCanvas").GetComponentInChildren<ModalsCanvas>().mask.GetComponent<Image>().color.a);
		Seconds(1.1f);
		// After 1.1 s the effect plays and the box counts as clicked while its holder still shows;
		// a second later the holder is hidden.
		Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(gift.isClicked);
		Assert.True(holder.activeSelf);
		Seconds(1);
		Assert.False(holder.activeSelf);
	}

	[Fact]
	public void GreetingTalkSlidesTheGirlInThenGrowsTheBubbleAndBackReturnsToTheMap()
	{
		Start("CoverPage");
		MainCharacter();
		var go = Popup("MapTalk");
		var girl = Obj(go.transform, "girl");
		var talk = Obj(go.transform, "talk");
		var back = Button(go.transform, GameButtonID.Scene_Back);
		var text = Make<Text>(talk.transform, "text");
		var view = Make<MapTalkView>(go, "m_Girl", girl, "m_Talk", talk, "m_TalkTxt", text);
		// The girl starts at (-155, 174) with the bubble at zero scale and the greeting text set.
		Assert.Equal(new Vector3(-155, 174, 0), girl.transform.localPosition);
		Assert.Equal(Vector3.zero, talk.transform.localScale);
		Assert.StartsWith("Today is my best friend's birthday.", text.text);
		Seconds(0.15f);
		// Midway through her slide at 0.15 s, with the bubble not yet grown.
		Assert.InRange(girl.transform.localPosition.x, -100f, 100f);
		Assert.Equal(Vector3.zero, talk.transform.localScale);
		Seconds(0.6f);
		// By 0.75 s she has reached x 155, and the bubble is at full size in its place.
		Assert.Equal(155f, girl.transform.localPosition.x, 2);
		Assert.Equal(new Vector3(407, 42, 0), talk.transform.localPosition);
		Assert.Equal(Vector3.one, talk.transform.localScale);

		Click(back);
		EngineHost.Step();
		Assert.True(view == null);
		Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
	}

	[Theory]
	[InlineData(0, 3)]
	[InlineData(1, 1)]
	[InlineData(2, 0)]
	public void ContestGiftBoxOpensOnATapGivingThreeStarsToTheWinnerOneToTheSecondAndNoBoxToTheRest(int place, int stars)
	{
		Start("CoverPage");
		MainCharacter();
		var t = Popup("VoteGetGiftPopup").transform;
		// O makes a named child of the popup; C makes a child named after a type, holding that
		// component.
		GameObject O(string name) => Obj(t, name);
		Component C(Type type) => O(type.Name).AddComponent(type);
		var gift = O("gift");
		var count = O("count");
		count.AddComponent<Animation>();
		C(typeof(ParticleSystem)).transform.SetParent(count.transform);
		var camera = (Camera)C(typeof(Camera));
		// One camera serves both the gift and star-count views, placed 10 units back on z.
		camera.transform.position = new Vector3(0, 0, -10);
		var popup = Make<ShowGiftPopupManager>(t.gameObject, "winUiParent", O("win"), "grayBg", O("bg"), "giftParent", gift,
			"giftBoxAni", C(typeof(Animation)), "giftStar1", C(typeof(Animation)), "giftStar2", C(typeof(Animation)), "mGiftBoxCollider", C(typeof(BoxCollider)),
			"mStar", O("s"), "mStar1", O("s1"), "mStar2", O("s2"), "mStarCountObj", Obj(count.transform), "mGiftCamera", camera, "mStarCountCamera", camera,
			"mCountObj", O("n"), "m_Particle_Fireworks", C(typeof(ParticleSystem)), "m_Particle_OpenBox", C(typeof(ParticleSystem)),
			"mResultImg", C(typeof(Image)), "m_Guide", CCGuideManager.Create(t));
		string closed = null;
		TestHost.Get<OnPopupClosedSingnal>().AddListener(key => closed = key);
		// Place 0 is the winner, 1 second, 2 the rest.
		popup.Init(place);
		Seconds(6.5f);
		// After 6.5 s the gift shows for first and second place only.
		Assert.Equal(place < 2, gift.activeSelf);

		// Mouse down at screen centre for one step, then up: a tap on the box.
		EngineHost.SetMouse(new Vector3(Screen.width / 2, Screen.height / 2, 0), true);
		EngineHost.Step();
		EngineHost.SetMouse(Vector3.zero, false);
		Seconds(3);
		// 3 stars for first, 1 for second, none for the rest.
		Assert.Equal(stars, GameMainController.Record.StarCount);
		// The popup then closes, reporting its key.
		Assert.Equal("contest_result_popup", closed);
		Assert.True(popup == null);
	}
}
