// Records: GameRecordStateModel and its persistence, recipe unlocks, photo paths, "dress_save", CCBehavior's counts and CCPopupView's close path.
using System.Collections.Generic;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using Xunit;
using static SceneKit;

public class RecordTests : System.IDisposable
{
	/// <summary>
	/// xUnit disposes each test's instance, so SceneKit.Fresh runs after every test.
	/// </summary>
	public void Dispose() => SceneKit.Fresh();

	static RecipeItemView Recipe(RecipeItemId id, GameObject priceTag)
	{
		// The view's mPriceObj is set to priceTag so the test can watch it; List.Find returns null
		// if no recipe has the id.
		var recipe = Make<RecipeItemView>(null, "recipe", "mPriceObj", priceTag);
		recipe.mRecipeItemData = GameData.Instance.SceneRecipeItemDatas.Find(r => r.RecipeId == id);
		return recipe;
	}

	[Fact]
	public void ARecipeUnlockedWithStarsAndTheSavedPhotosSurviveARestart()
	{
		Start("CoverPage");
		var record = GameMainController.Record;
		record.StarCount = 12;
		// With no photos saved yet the list reads as null rather than empty.
		Assert.Null(record.getCakePhotoPaths());
		RecipeItemView asked = null;
		TestHost.Get<UnlockRecipitemSignal>().AddListener(v => asked = v);
		var priceTag = Obj(null, "price");
		var recipe = Recipe(RecipeItemId.CupCake_LemonMarshmallow, priceTag);
		// Clicking a locked recipe raises UnlockRecipitemSignal with that view instead of
		// unlocking it.
		Click(recipe);
		Assert.Same(recipe, asked);
		recipe.unlockItem();
		Seconds(1.1f);
		// 12 stars less the recipe's price leaves 3; the star store test shows the same price of
		// 9.
		Assert.Equal(3, record.StarCount);
		Assert.False(priceTag.activeSelf);
		Assert.Equal(RecipeItemId.CupCake_LemonMarshmallow, GameData.Instance.CurRecipeItemId);
		record.addCakePhotoPath("photos/cake_1");
		record.addCakePhotoPath("photos/cake_2");

		// The restart reloads the saved state, so everything checked below comes from storage.
		Start("CoverPage", restart: true);
		record = GameMainController.Record;
		Assert.Equal(3, record.StarCount);
		Assert.True(record.IsUnlockRecipeitem(RecipeItemId.CupCake_LemonMarshmallow));
		Assert.False(record.IsUnlockRecipeitem(RecipeItemId.CupCake_StrawberryVanila));
		Assert.Equal(new[] { "photos/cake_1", "photos/cake_2" }, record.getCakePhotoPaths());
		asked = null;
		TestHost.Get<UnlockRecipitemSignal>().AddListener(v => asked = v);
		// Once unlocked, a click raises no signal and costs no stars.
		Click(Recipe(RecipeItemId.CupCake_LemonMarshmallow, priceTag));
		Assert.Null(asked);
		Assert.Equal(3, record.StarCount);
	}

	[Theory]
	[InlineData(3, -5, 0)]
	[InlineData(3, 2, 5)]
	public void StarCountNeverGoesBelowZero(int start, int change, int expected)
	{
		Start("CoverPage");
		var record = GameMainController.Record;
		record.StarCount = start;
		record.StarCount += change;
		Assert.Equal(expected, record.StarCount);
	}

	[Fact]
	public void KeyedValuesReadAsDefaultsUntilSetAndKeepTheirTypeAcrossARestart()
	{
		Start("CoverPage");
		var record = GameMainController.Record;
		Assert.False(record.GetBool("t1_b"));
		Assert.Equal(0, record.GetInt("t1_i"));
		Assert.Equal(0f, record.GetFloat("t1_f"));
		// Each getter returns its type's default for unknown keys, but guide flags and first scene
		// entries default to true.
		Assert.Equal("", record.GetString("t1_s"));
		Assert.True(record.GetGuideEnable("t1_g"));
		Assert.True(record.firstEnterScene(GameSceneID.Dress));
		record.SetData("t1_b", true);
		record.SetData("t1_i", 7);
		record.SetData("t1_f", 1.5f);
		record.SetData("t1_s", "a \"quoted\" text");
		record.SetGuideEnable("t1_g", false);
		record.SetFirstEnteredScene(GameSceneID.Dress);
		record.SetFirstEnteredScene(GameSceneID.Photo);

		Start("CoverPage", restart: true);
		record = GameMainController.Record;
		Assert.True(record.GetBool("t1_b"));
		Assert.Equal(7, record.GetInt("t1_i"));
		Assert.Equal(1.5f, record.GetFloat("t1_f"));
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		// Reading under a comma-decimal culture still gives 1.5; the finally block restores the
		// culture so later tests are not affected.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { Assert.Equal(1.5f, record.GetFloat("t1_f")); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		Assert.Equal("a \"quoted\" text", record.GetString("t1_s"));
		Assert.False(record.GetGuideEnable("t1_g"));
		Assert.False(record.firstEnterScene(GameSceneID.Dress));
		// Passing true marks Dress as first-entered again, while Photo keeps the state it was
		// saved with.
		record.SetFirstEnteredScene(GameSceneID.Dress, true);
		Assert.True(record.firstEnterScene(GameSceneID.Dress));
		Assert.False(record.firstEnterScene(GameSceneID.Photo));
	}

	[Fact]
	public void DressSavedUnderDressSaveIsLoadedBackByTheCharacterManagerAfterARestart()
	{
		Start("CoverPage");
		var dress = new List<CCDressItemData> { new CCDressItemData(DressType.Bridge, DressCategory.Dress, 3, 2), new CCDressItemData(DressType.Bridge, DressCategory.Top, 1) };
		var manager = TestHost.Get<CCCharacterManager>();
		manager.SetDressData(GameCharacterID.Cakegirl, dress);
		manager.SetDressData(GameCharacterID.Bridge, new List<CCDressItemData>());
		manager.Save();
		// The dress data is stored under the "dress_save" key, which names the character.
		Assert.Contains("Cakegirl", GameMainController.Record.GetString("dress_save"));

		Start("CoverPage", restart: true);
		manager = TestHost.Get<CCCharacterManager>();
		Assert.Equal(dress, manager.GetDressData(GameCharacterID.Cakegirl));
		// An empty dress list survives the round trip as empty.
		Assert.Empty(manager.GetDressData(GameCharacterID.Bridge));
	}

	[Fact]
	public void SessionsCountOncePerStartPlayTimeInWholeMinutesAndDoneClicksAcrossRestarts()
	{
		Start("CoverPage");
		Assert.Equal(1, CCBehavior.SessionNumber);
		// A second read returns the same number, so reading does not start a session.
		Assert.Equal(1, CCBehavior.SessionNumber);
		// Only the From_Done_Click entry adds to DoneNumber; sceneEnterEvent keeps the last type's
		// name.
		CCBehavior.SetSceneState(SceneEnterEventType.From_Done_Click, GameSceneID.CupCake);
		CCBehavior.SetSceneState(SceneEnterEventType.From_Other, GameSceneID.Map);
		Assert.Equal(1, CCBehavior.DoneNumber);
		Assert.Equal("From_Other", CCBehavior.sceneEnterEvent);
		// With a fixed step of 1, 59 frames still read 0 whole minutes and two more read 1; the
		// normal step is restored after.
		EngineHost.FixedTimeStep = 1;
		EngineHost.RunFrames(59);
		Assert.Equal(0, CCBehavior.GameDuration);
		EngineHost.RunFrames(2);
		EngineHost.FixedTimeStep = 1f / 30f;
		Assert.Equal(1, CCBehavior.GameDuration);

		Start("CoverPage", restart: true);
		// A restart counts a new session but keeps the play time and Done clicks.
		Assert.Equal(2, CCBehavior.SessionNumber);
		Assert.Equal(1, CCBehavior.GameDuration);
		Assert.Equal(1, CCBehavior.DoneNumber);
	}

	[Fact]
	public void PopupClosesOnceByButtonOrBackAndIsRemovedSilentlyWhenTheSceneEnds()
	{
		Start("CoverPage");
		var closed = new List<string>();
		TestHost.Get<OnPopupClosedSingnal>().AddListener(closed.Add);
		CCPopupView Open(out CCButton close)
		{
			var go = Popup("Cake_Shot");
			close = Button(go.transform, GameButtonID.Popup_Close);
			var p = Make<CCPopupView>(go);
			// After 0.6 seconds the popup has finished opening at full scale.
			Seconds(0.6f);
			Assert.Equal(Vector3.one, p.transform.localScale);
			return p;
		}
		var byButton = Open(out CCButton button);
		Click(button);
		// The second click comes too late: only one closed event is recorded and the popup is
		// destroyed.
		Click(button);
		Seconds(0.6f);
		Assert.True(byButton == null);
		Assert.Equal(new[] { "Cake_Shot" }, closed);

		var byBack = Open(out _);
		// Escape is held for one step and then released, which closes the popup the same way.
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.Escape, false);
		Seconds(0.6f);
		Assert.True(byBack == null);
		Assert.Equal(2, closed.Count);

		var open = Open(out _);
		// Closing by signal removes the popup within one step without raising
		// OnPopupClosedSingnal, and the app does not quit.
		TestHost.Get<CCPopupViewCloseSignal>().Dispatch();
		EngineHost.Step();
		Assert.True(open == null);
		Assert.Equal(2, closed.Count);
		Assert.False(EngineHost.HasQuit);
	}
}
