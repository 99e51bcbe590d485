/*
 * Drives the cake, cupcake and drink scenes and their step and decoration data. Scene tests set
 * GameData's scene before TestHost.Start, as entering a scene does, and set the recipe after it.
 * They then attach by reflection the components a scene file and prefabs would hold, dispatch step
 * signals, and read the results back from analytics and "is null" prefab messages in TestHost.Log.
 * The data tests query CakeStepData and GameData directly and build no scene. The last test builds
 * the wedding-cake scene through PrefabKit and presses Next to see the category and the step bar
 * move together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Gesture;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class CakeTests
{
	/// <summary>
	/// Sets an instance field by name, public or not, as a scene file would. GetField returns null
	/// for an unknown name, so a misspelt field fails here with a NullReferenceException.
	/// </summary>
	internal static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	static string LastProgress()
	{
		// Returns the newest preparation-progress analytics line; Last throws if none was logged.
		return TestHost.Log.Last(l => l.StartsWith("Analytics: Preparation_Progress"));
	}

	/// <summary>Enters the scene as GameMainController.EnterScene does, then builds what its scene file and prefabs
	/// would hold: the step control on the manager, the cake control, the bowl and the girl with her shadow.</summary>
	static CakeStepControl StartRecipe(string scene, RecipeItemId recipe)
	{
		GameData.Instance.CurSceneID = Enum.Parse<GameSceneID>(scene);
		TestHost.Start(scene, 2);
		var manager = Object.FindObjectOfType<CakeSceneManager>();
		GameData.Instance.CurRecipeItemId = recipe;
		var steps = manager.gameObject.AddComponent<CakeStepControl>();
		SetField(manager, "m_CakeControl", new GameObject("cake").AddComponent<CakeControl>());
		var girl = new GameObject("cakegirl").AddComponent<CCCharacterControl>();
		SetField(girl, "m_Shadow", new GameObject("shadow").AddComponent<GameShadow>());
		SetField(TestHost.Get<CCCharacterManager>(), "m_MainCharacter", girl);
		// The drink scene gets no bowl, so only the cake scenes get one, with its rotate root.
		if (scene != "Drinks")
		{
			var bowl = new GameObject("cakescene_plant").AddComponent<CakePlantControl>();
			SetField(bowl, "m_RotateRoot", new GameObject("root").transform);
			SetField(steps, "m_PlantControl", bowl);
		}
		return steps;
	}

	// Each cake scene: the recipe's first step is played (its prefab asked for) and counted as progress 1; the
	// last preparation step hands on to the decoration (cakes), the frosting (cupcake) or the map (drinks).
	[Theory]
	[InlineData("BirthdayCake", RecipeItemId.BirthdayCake_Chocolate, "melt/chocolate_melt", CakeStep.Baking, 8, "Analytics: Birthday Cake_3_Preparation_Completed")]
	[InlineData("WeddingCake", RecipeItemId.WeddingCake_Lemon, "lemon/lemon_zest", CakeStep.Baking, 9, "Analytics: Wedding Cake_3_Preparation_Completed")]
	[InlineData("CupCake", RecipeItemId.CupCake_LemonMarshmallow, "lemon/lemon_zest", CakeStep.Flour_Pour_PipingBag, 10, "cupcake/cupcakeanddrink_decoration_ui is null")]
	[InlineData("Drinks", RecipeItemId.Smoothie_MangoBanana, "cake_mango_peel", CakeStep.CupcakeFrosting, 5, null)]
	public void SceneRecipeRunsFromFirstStepToItsHandOn(string scene, RecipeItemId recipe, string firstPrefab, CakeStep lastFinished, int lastIndex, string handOn)
	{
		var steps = StartRecipe(scene, recipe);
		var finished = TestHost.Get<CakeStepFinishedSingal>();

		// Record.Exception keeps whatever init throws from failing the test; only the log and the
		// progress are checked.
		Record.Exception(() => steps.init());
		Assert.Contains(TestHost.Log, l => l.Contains(firstPrefab + " is null"));
		// Starting counts the first step as progress 1, which shows as the line ending "=1}".
		Assert.EndsWith("=1}", LastProgress());

		Record.Exception(() => finished.Dispatch(lastFinished));
		// Finishing the last preparation step reports its index: Baking is step 8 of the chocolate
		// birthday cake and step 9 of the lemon wedding cake.
		Assert.EndsWith("=" + lastIndex + "}", LastProgress());
		if (handOn != null)
		{
			Assert.Contains(TestHost.Log, l => l.Contains(handOn));
		}
		else
		{
			// Finishing a drink goes to the map and records Drinks as the scene left.
			Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
			Assert.Equal(GameSceneID.Drinks, GameData.Instance.lastSceneId);
		}
	}

	// Every recipe a scene offers walks from its first step, each step once, to the scene's last step.
	[Theory]
	[InlineData(GameSceneID.BirthdayCake, CakeStep.CakeDesign, CakeStep.Baking)]
	[InlineData(GameSceneID.CupCake, CakeStep.End, CakeStep.FillTheCups)]
	[InlineData(GameSceneID.Drinks, CakeStep.End, CakeStep.Mix_Fruit)]
	public void EveryRecipeOfASceneWalksToItsLastStep(GameSceneID scene, CakeStep last, CakeStep needed)
	{
		var data = CakeStepData.Instance;
		var recipes = GameData.Instance.SceneRecipeItemDatas.Where(r => r.SceneId == scene).Select(r => r.RecipeId).ToList();
		Assert.Equal(3, recipes.Count);
		foreach (var recipe in recipes)
		{
			var walked = new List<CakeStep>();
			// The walk starts by asking for the step after None and stops when None comes back.
			// Each step's index is its 1-based place, so the first step has index 1.
			for (var step = data.GetNextStep(recipe, CakeStep.None); step != CakeStep.None; step = data.GetNextStep(recipe, step))
			{
				Assert.DoesNotContain(step, walked);
				walked.Add(step);
				Assert.Equal(walked.Count, data.GetStepIndex(recipe, step));
			}
			Assert.Equal(last, walked.Last());
			Assert.Contains(needed, walked);
		}
	}

	// The recipe picks the model's shape and layer count, and the drink's fruit; unknown ones fall back.
	[Theory]
	[InlineData(RecipeItemId.BirthdayCake_Princess, CakeShapeType.Ball, 1, null)]
	[InlineData(RecipeItemId.WeddingCake_Cheese, CakeShapeType.Heart, 2, null)]
	[InlineData(RecipeItemId.CupCake_CherryCheese, CakeShapeType.CupCake2, 1, null)]
	[InlineData(RecipeItemId.Smoothie_AppleKiwi, CakeShapeType.Drink1, 1, "Apple,Kiwi,Ice,Milk")]
	[InlineData(RecipeItemId.Smoothie_CherryKiwi, CakeShapeType.Drink2, 1, null)]
	[InlineData(RecipeItemId.None, CakeShapeType.Round, 1, null)]
	public void RecipeDecidesShapeLayersAndFruit(RecipeItemId recipe, CakeShapeType shape, int layers, string juice)
	{
		var game = GameData.Instance;
		game.CurRecipeItemId = recipe;
		// Setting the recipe decides the shape and the layer count; RecipeItemId.None falls back
		// to a round single layer.
		Assert.Equal(shape, game.CurShapeType);
		Assert.Equal(layers, game.CurRecipeLayer);
		var fruit = CakeStepData.Instance.GetJuiceList();
		// GetJuiceList answers for the current recipe; among these cases only the apple-kiwi
		// smoothie gives a fruit list.
		Assert.Equal(juice, fruit == null ? null : string.Join(",", fruit));
	}

	[Fact]
	public void StepsOutsideTheRecipeEndTheWalk()
	{
		var data = CakeStepData.Instance;
		// A step after End, a step the recipe lacks and the None recipe all end the walk, and a
		// step outside a recipe has index 0.
		Assert.Equal(CakeStep.None, data.GetNextStep(RecipeItemId.Smoothie_MangoBanana, CakeStep.End));
		Assert.Equal(CakeStep.None, data.GetNextStep(RecipeItemId.Smoothie_MangoBanana, CakeStep.Baking));
		Assert.Equal(0, data.GetStepIndex(RecipeItemId.Smoothie_MangoBanana, CakeStep.Baking));
		Assert.Equal(CakeStep.None, data.GetNextStep(RecipeItemId.None, CakeStep.None));
		Assert.Equal(0, data.GetStepIndex(RecipeItemId.None, CakeStep.Egg));
	}

	// Decoration: Next walks frosting, patterns, (cream | ribbon), toppers, 3D decoration; Previous walks back;
	// the decorating index the scene reports is the place in that order.
	[Theory]
	[InlineData(GameSceneID.BirthdayCake, RecipeItemId.BirthdayCake_Normal, "Frosting,Patten,Cream,Topper,Decoration3d")]
	[InlineData(GameSceneID.BirthdayCake, RecipeItemId.BirthdayCake_Princess, "Frosting,Patten,Topper,Decoration3d")]
	[InlineData(GameSceneID.WeddingCake, RecipeItemId.WeddingCake_Lemon, "Frosting,Patten,Ribbon,Topper,Decoration3d")]
	public void DecorationCategoriesFollowSceneAndRecipe(GameSceneID scene, RecipeItemId recipe, string order)
	{
		var game = GameData.Instance;
		game.CurSceneID = scene;
		var forward = new List<CakeCategory> { CakeCategory.Frosting };
		// The cap of 10 stops the loop if Decoration3d is never reached, so a wrong order fails
		// the assertion instead of hanging.
		while (forward.Last() != CakeCategory.Decoration3d && forward.Count < 10)
		{
			forward.Add(game.GetNext(forward.Last(), recipe));
		}
		Assert.Equal(order, string.Join(",", forward));

		var back = new List<CakeCategory> { CakeCategory.Decoration3d };
		while (back.Last() != CakeCategory.Null && back.Count < 10)
		{
			back.Add(game.GetPre(back.Last(), recipe));
		}
		// Walking back must retrace the forward order and then reach Null.
		Assert.Equal(forward.AsEnumerable().Reverse().Append(CakeCategory.Null), back);
		// For the lemon wedding cake this runs from Frosting at 1 to Decoration3d at 5, with
		// Ribbon at 3.
		Assert.Equal(Enumerable.Range(1, forward.Count), forward.Select(c => game.getDecoratingIndex(c, recipe)));
	}

	// Baking: once its guide shows, the tray goes in only on an upward drag over 40 px and out only on a
	// downward one; each finished move is reported once.
	[Theory]
	[InlineData(true, 50, "in")]
	[InlineData(true, -50, "")]
	[InlineData(true, 30, "")]
	[InlineData(false, -50, "out")]
	[InlineData(false, 50, "")]
	public void OvenTrayMovesOnlyWithTheGuidedDrag(bool goingIn, float dragY, string expected)
	{
		// A drag of 50 upward is over the 40 px threshold and moves the tray in. A drag of -50
		// goes the wrong way for going in, and 30 is too short. Going out needs the -50 drag.
		TestHost.Start("BirthdayCake", 1);
		var oven = new GameObject("oven", typeof(Animation));
		var tray = oven.AddComponent<CakeBakingControl>();
		SetField(tray, "m_GuidePos_Out", oven.transform);
		// One frame passes before the guide is attached.
		EngineHost.RunFrames(1);
		var guide = new GameObject("cake_guide").AddComponent<CakeGuide>();
		SetField(guide, "m_DragGuide", new GameObject("drag").AddComponent<Image>());
		SetField(tray, "m_Guide", guide);
		string done = "";
		tray.onInFinished = () => done += "in";
		tray.onOutFinished = () => done += "out";

		if (goingIn)
		{
			tray.ShowInGuide();
		}
		else
		{
			tray.ShowOutGuide();
		}
		var drag = TestHost.Get<DragGestureSignal>();
		var move = new DragGesture { Phase = ContinuousGesturePhase.Updated, Position = new Vector2(0, dragY) };
		// The same drag is sent twice; a second report would make done read "inin" or "outout".
		drag.Dispatch(move);
		drag.Dispatch(move);
		EngineHost.RunFrames(3);
		Assert.Equal(expected, done);
	}

	// Wedding cake decoration: Next from the patterns opens the ribbons, which stand third on the scene's step bar.
	[Fact]
	public void WeddingCakeRibbonStepMovesTheStepBarToTheThirdStep()
	{
		GameData.Instance.CurSceneID = GameSceneID.WeddingCake;
		TestHost.Start();
		GameData.Instance.CurRecipeItemId = RecipeItemId.WeddingCake_Lemon;
		// Character prefabs are registered before the scene loads.
		PrefabKit.CharacterPrefabs();
		SceneStepControl bar = null;
		CakeUIControl ui = null;
		CCButton next = null;
		PrefabKit.InScene("WeddingCake", () =>
		{
			GameObject manager = Object.FindObjectOfType<CakeSceneManager>().gameObject;
			var cake = PrefabKit.Add<CakeControl>(manager, "Cake", "m_CakeRotate", PrefabKit.Ui<CCRotate>("Rotate"));
			ui = PrefabKit.Add<CakeUIControl>(manager, "UI", "m_CakeControl", cake, "m_PreButton", PrefabKit.Child(null, "Previous"));
			// Five bar lengths and five icons make a five-step bar.
			bar = PrefabKit.Add<SceneStepControl>(manager, "Steps", "m_BarLength", new float[] { 10, 20, 30, 40, 50 }, "m_Bar", PrefabKit.Ui<Image>("Bar"),
				"m_Icons", Enumerable.Range(0, 5).Select(i => PrefabKit.Ui<Image>("Icon" + i)).ToArray(), "m_TopLeft", PrefabKit.Child(null, "Left").transform,
				"m_TopRight", PrefabKit.Child(null, "Right").transform, "m_Top", PrefabKit.Child(null, "Top").transform);
			next = PrefabKit.Add<SceneNextButton>(manager, "Next");
			next.gameObject.AddComponent<Image>();
			next.ButtonID = GameButtonID.Scene_Next;
			SetField(manager.GetComponent<CakeSceneManager>(), "m_NextButton", next);
		});
		Application.LoadLevel("WeddingCake");
		PrefabKit.RunFrames(2);
		// For this test, decoration starts from the patterns.
		ui.CurCategory = CakeCategory.Patten;

		next.OnPointerClick(null);
		Assert.Equal(CakeCategory.Ribbon, ui.CurCategory);
		// CurStep counts from 0, so 2 is the third step, where the ribbons stand.
		Assert.Equal(2, bar.CurStep);
	}
}
