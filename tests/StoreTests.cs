// Stores: main, mini and star store, restore and scene unlocks. Billing answers unpaid; PaidDouble is the tests' paid store.
using System.Linq;
using TabTale;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

/// <summary>
/// Reports every product as bought and every restore as successful; it stands in for billing only
/// where a test binds it.
/// </summary>
public class PaidDouble : IBillingService
{
	public bool IsPurchased(string iapId) => true;
	public bool RestorePurchases() => true;
}

public class StoreTests : System.IDisposable
{
	public void Dispose() => SceneKit.Fresh();

	/// <summary>
	/// Party is not listed because its lock comes from DailySceneLockData.
	/// </summary>
	static readonly GameSceneID[] PaidScenes = { GameSceneID.Drinks, GameSceneID.Photo, GameSceneID.WeddingCake };

	static (MainStoreManager store, CCButton restore, CCButton close, CCButton god) MainStore()
	{
		var go = Popup("Panel_MainStore");
		var restore = Button(go.transform, GameButtonID.Store_Restore);
		var close = Button(go.transform, GameButtonID.Popup_Close);
		var god = Button(go.transform, GameButtonID.Store_God);
		// The two fields get empty placeholder objects so the store has the transforms it
		// positions.
		var store = Make<MainStoreManager>(go, "m_PosLeftBottom", Obj(go.transform), "m_ScaleRoot", Obj(go.transform));
		return (store, restore, close, god);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RestoreInTheMainStoreUnlocksScenesOnlyWhenTheStoreSaysPaidAndClosingOnALockedSceneShowsTheLock(bool paid)
	{
		Start("CoverPage");
		// The binding replaces the billing service after start but before the store is built.
		if (paid) Context.injectionBinder.Bind<IBillingService>().ToValue(new PaidDouble());
		// Restore needs a reachable network to contact billing at all.
		EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		GameData.Instance.CurSceneID = GameSceneID.Drinks;
		int priceUpdates = 0;
		TestHost.Get<StoreUpdatePriceSignal>().AddListener(() => priceUpdates++);
		string closed = null;
		TestHost.Get<OnPopupClosedSingnal>().AddListener(key => closed = key);
		var (store, restore, close, god) = MainStore();
		Seconds(0.6f);
		Assert.False(god.gameObject.activeSelf);

		Click(restore);
		// Unpaid, restore logs that nothing was restored; paid, it updates prices once, unlocks
		// the paid scenes and NoAds and sets 99 stars.
		Assert.Equal(!paid, TestHost.Log.Contains("Billing: no store, nothing restored"));
		Assert.Equal(paid ? 1 : 0, priceUpdates);
		Assert.All(PaidScenes, s => Assert.Equal(!paid, StoreData.Instance.IsSceneLocked(s)));
		Assert.Equal(paid, StoreData.Instance.IsPurchased(GameProductID.NoAds));
		Assert.Equal(paid ? 99 : 0, GameMainController.Record.StarCount);

		Click(close);
		Seconds(0.6f);
		Assert.True(store == null);
		Assert.Equal("store", closed);
		// The current scene is Drinks, so closing the store while it is still locked requests the
		// scene lock panel.
		Assert.Equal(!paid, Requested("Panel_SceneLock"));
	}

	[Fact]
	public void RestoreWithoutInternetShowsTheNoInternetPopupAndAsksNoStore()
	{
		Start("CoverPage");
		EngineHost.Reachability = NetworkReachability.NotReachable;
		var (_, restore, _, _) = MainStore();
		Seconds(0.6f);
		Click(restore);
		Assert.True(Requested("Store_NoInternet"));
		// With no network, the store shows the no-internet popup and logs nothing starting with
		// "Billing".
		Assert.DoesNotContain(TestHost.Log, l => l.StartsWith("Billing"));
	}

	[Theory]
	[InlineData(GameSceneID.Drinks, GameProductID.Drinks)]
	[InlineData(GameSceneID.Drinks, GameProductID.FullVersion)]
	public void ASceneStaysLockedUntilItsOwnProductOrTheFullVersionIsHeld(GameSceneID scene, GameProductID product)
	{
		Start("CoverPage");
		// Saving the daily time locks Party along with the paid scenes, while the free scenes stay
		// open.
		DailySceneLockData.Instance.SaveTime();
		var all = PaidScenes.Append(GameSceneID.Party).ToArray();
		Assert.All(all, s => Assert.True(StoreData.Instance.IsSceneLocked(s)));
		Assert.All(new[] { GameSceneID.Map, GameSceneID.BirthdayCake, GameSceneID.CupCake, GameSceneID.Dress }, s => Assert.False(StoreData.Instance.IsSceneLocked(s)));

		// Setting one of the product's key in the inventory counts as owning it; the Drinks
		// product unlocks only Drinks, while FullVersion unlocks every listed scene.
		TestHost.Get<InventoryStateModel>().SetQuantity(StoreData.Instance.GetProductKey(product), 1);
		Assert.False(StoreData.Instance.IsSceneLocked(scene));
		bool full = product == GameProductID.FullVersion;
		Assert.All(all.Where(s => s != scene), s => Assert.Equal(!full, StoreData.Instance.IsSceneLocked(s)));
	}

	[Fact]
	public void AnItemLockedUnpaidOpensForTheSessionOnlyByItsOwnRewardedKey()
	{
		Start("CoverPage");
		var data = StoreData.Instance;
		Assert.True(data.IsItemLocked(GameProductID.AllItems, "t1_rv_a"));
		// A temporary release opens only its own key for the session.
		data.AddTempRelease("t1_rv_a");
		Assert.False(data.IsItemLocked(GameProductID.AllItems, "t1_rv_a"));
		Assert.True(data.IsItemLocked(GameProductID.AllItems, "t1_rv_b"));
	}

	[Theory]
	[InlineData(GameSceneID.Drinks, false, "drink")]
	[InlineData(GameSceneID.Photo, false, "photo")]
	[InlineData(GameSceneID.WeddingCake, false, "wedding")]
	[InlineData(GameSceneID.Party, true, "party")]
	[InlineData(GameSceneID.Party, false, "all")]
	[InlineData(GameSceneID.BirthdayCake, false, "all")]
	public void MiniStoreKeepsOnlyTheOfferThatFitsTheScene(GameSceneID scene, bool partyLocked, string kept)
	{
		Start("CoverPage");
		// Party's offer is kept only while Party is locked; otherwise the all-items offer is
		// shown.
		if (partyLocked) DailySceneLockData.Instance.SaveTime();
		GameData.Instance.CurSceneID = scene;
		var go = Popup("Panel_MiniStore");
		var offers = new[] { "all", "photo", "drink", "wedding", "party" }.Select(n => Obj(go.transform, n)).ToArray();
		Make<MiniStoreManager>(go, "m_ItemAllitems", offers[0], "m_Photo", offers[1], "m_Drink", offers[2], "m_WeddingCake", offers[3],
			"m_Party", offers[4], "m_ScaleRoot", Obj(go.transform));
		EngineHost.Step();
		// The store destroys the other offers, so only the kept one is still non-null.
		Assert.Equal(new[] { kept }, offers.Where(o => o != null).Select(o => o.name));
	}

	[Fact]
	public void MiniStoreClosesOnAPurchaseAndItsGoStoreButtonSwapsToTheMainStore()
	{
		Start("CoverPage");
		GameData.Instance.CurSceneID = GameSceneID.BirthdayCake;
		MiniStoreManager Mini(out CCButton goStore)
		{
			var go = Popup("Panel_MiniStore");
			goStore = Button(go.transform, GameButtonID.Store_Gostore);
			return Make<MiniStoreManager>(go, "m_ItemAllitems", Obj(go.transform), "m_ScaleRoot", Obj(go.transform));
		}
		var mini = Mini(out _);
		Seconds(0.6f);
		// A store update closes the mini store and logs a purchase with the scene name "Birthday
		// Cake_".
		TestHost.Get<StoreUpdateStateSignal>().Dispatch();
		Seconds(0.6f);
		Assert.True(mini == null);
		Assert.Contains(TestHost.Log, l => l.Contains("On_Purchase") && l.Contains("Scene_Name=Birthday Cake_"));

		mini = Mini(out CCButton goStore);
		Seconds(0.6f);
		// Go Store closes the mini store within one step, requests the main store and logs where
		// the player came from.
		Click(goStore);
		EngineHost.Step();
		Assert.True(mini == null);
		Assert.True(Requested("Panel_MainStore"));
		Assert.Contains(TestHost.Log, l => l.Contains("ItemsMinistore") && l.Contains("Main_Store"));
	}

	[Fact]
	public void ALockedRecipeTooDearForTheStarsOpensTheStarStoreWithItsPrice()
	{
		Start("CoverPage");
		GameMainController.Record.StarCount = 5;
		var recipe = Make<RecipeItemView>(null, "recipe");
		recipe.mRecipeItemData = GameData.Instance.SceneRecipeItemDatas.First(r => r.RecipeId == RecipeItemId.CupCake_LemonMarshmallow);
		// 5 stars is less than the recipe's price, so the click requests the star store.
		Click(recipe);
		Assert.True(Requested("Panel_StarStore"));

		var go = Popup("Panel_StarStore");
		var close = Button(go.transform, GameButtonID.Popup_Close);
		var price = Make<Text>(go.transform, "price");
		var store = Make<StarStoreView>(go, "mStarCount", price);
		// The price text is set as soon as the view is made, before any step.
		Assert.Equal("9", price.text);
		EngineHost.Step();
		Click(close);
		EngineHost.Step();
		Assert.True(store == null);
		// Closing the star store spends nothing.
		Assert.Equal(5, GameMainController.Record.StarCount);
	}
}
