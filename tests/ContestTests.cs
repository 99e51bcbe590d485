/*
 * Builds the contest scene by hand and checks voting, scoring, the choice of winner and the replay
 * popup. StartContest registers the prefabs the player's and the rivals' cakes are built from and
 * creates the scene's objects inside the Contest scene with PrefabKit. It keeps those objects
 * inactive until GameData holds the player's cake, then runs 150 frames. Helpers wire each
 * control's private fields by name, and PrefabKit.Get reads them back for the assertions. The
 * winner test drives ContestResultControl alone over 20 random rounds, and the replay test opens
 * the popup that follows the result.
 */
using System.Collections.Generic;
using System.Linq;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ContestTests
{
	/// <summary>The prefabs the rivals' random birthday cakes, wedding cakes, cupcakes and drinks are made of.</summary>
	static void RivalPrefabs()
	{
		foreach (string name in new[] { "vote_cake/princess_cake_001", "vote_cake/birthday_cake_001", "vote_cake/cakedesign_cake_001", "vote_papercup_coasters_001", "Contest_Bar_effect" })
		{
			PrefabKit.Prefab(name);
		}
		for (int i = 1; i <= 14; i++)
		{
			PrefabKit.Prefab("cake_top/princesscake_decoration_topper_00" + i);
			PrefabKit.Prefab("cake_top/birthday_decoration_topper_00" + i);
			PrefabKit.Prefab("cake_top/wedding_decoration_topper_00" + i);
			PrefabKit.Prefab("cake_topcream/birthday_topcream_00" + i);
			PrefabKit.Prefab("cupcake/cake@oven_cupcake_cake_0" + i);
			PrefabKit.Prefab("drink_straw/cake_drinkstraw_00" + i);
			PrefabKit.Prefab("vote_glass_coasters_00" + i);
			PrefabKit.Prefab(string.Format("cupcake_top/Papercup_decoration_{0:D3}", i));
			GameObject glass = PrefabKit.Prefab("drink/glass_001_0" + i);
			// Every glass gets a juice child with a MeshRenderer and a collider child.
			PrefabKit.Child(glass, "juice", typeof(MeshRenderer));
			PrefabKit.Child(glass, "glassCollider");
			for (int j = 1; j <= 8; j++)
			{
				PrefabKit.Prefab("ribbon_001_00" + j + "_00" + i);
				PrefabKit.Prefab("cupcake_frosting/papercup_cream_00" + j + "_00" + i);
				// Cupcake decoration names are taken from GameData, so they match what the game
				// asks for.
				PrefabKit.Prefab(GameData.Instance.GetCupCakeDecorationName(j, i));
			}
		}
		foreach (string name in new[] { "mat_yellow/juice_001_yellow", "mat_green/juice_001_green" })
		{
			// The juice materials are registered as assets with a null shader.
			PrefabKit.Asset(name, new Material((Shader)null));
		}
	}

	static VoteButton Vote(GameObject parent, string name, GameButtonID id)
	{
		VoteButton button = PrefabKit.Add<VoteButton>(parent, name, "m_PercentObj", PrefabKit.Child(null, "Percent"), "m_TextScore", PrefabKit.Ui<Text>("Score"));
		button.ButtonID = id;
		return button;
	}

	static ContestPlayTip Tip(GameObject parent)
	{
		return PrefabKit.Add<ContestPlayTip>(parent, "Tip", "m_dialogParent", PrefabKit.Child(null, "DialogParent"), "m_Dialog", PrefabKit.Child(null, "Dialog"));
	}

	static readonly Texture2D First = new Texture2D(1, 1), Second = new Texture2D(1, 1);
	/// <summary>
	/// Third place has no rank sprite. The scores test compares these textures and sprites by
	/// reference.
	/// </summary>
	static readonly Sprite[] Ranks = { Sprite.Create(First, new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(Second, new Rect(0, 0, 1, 1), Vector2.zero), null };

	/// <summary>A score board: its score text, its board with a material for the rank texture, and its rank badge.</summary>
	static ContestScoreControl Score(GameObject parent, string name)
	{
		MeshRenderer board = PrefabKit.Ui<MeshRenderer>("Board");
		// A material of its own on the board lets the rank texture be read back.
		board.material = new Material((Shader)null);
		return PrefabKit.Add<ContestScoreControl>(parent, name, "m_ScoreText", PrefabKit.Ui<Text>("Text"), "m_MenshRender", board,
			"m_Rate", PrefabKit.Ui<Image>("Rate"), "m_Texture_01", First, "m_Texture_02", Second, "rankSprites", Ranks);
	}

	static int ScoreOf(ContestScoreControl board)
	{
		// Throws FormatException if the score text is not an integer.
		return int.Parse(PrefabKit.Get<Text>(board, "m_ScoreText").text);
	}

	/// <summary>The Contest scene's objects as its scene file holds them, handed to the VoteSceneManager.</summary>
	static VoteSceneManager ContestScene()
	{
		var scene = Object.FindObjectOfType<VoteSceneManager>();
		GameObject root = scene.gameObject;
		// Three process items, one per vote.
		var items = Enumerable.Range(0, 3).Select(i => PrefabKit.Add<VoteProcessItem>(root, "Step" + i, "m_Normal", PrefabKit.Child(null, "Normal"), "m_Complete", PrefabKit.Child(null, "Done"))).ToList();
		var process = PrefabKit.Add<VoteProcessControl>(root, "Process", "m_ItemList", items,
			"m_CompleteItem", PrefabKit.Add<VoteProcessComplete>(root, "Complete", "m_FinishedEffect", PrefabKit.Child(null, "Effect")));
		var vote = PrefabKit.Add<ContestVoteControl>(root, "Vote", "m_Vote_Left", Vote(root, "Left", GameButtonID.Contest_Vote_Left), "m_Vote_Right", Vote(root, "Right", GameButtonID.Contest_Vote_Right),
			"m_ProcessControl", process, "m_Selecte", PrefabKit.Child(root, "Selected"), "m_VS", PrefabKit.Add<ContestPlayVS>(root, "VS"), "m_tip", Tip(root),
			"m_Table", PrefabKit.Child(root, "Table"), "m_Tittle", PrefabKit.Child(root, "Title"), "m_PlateLeft", PrefabKit.Child(null, "PlateLeft"), "m_PlateRight", PrefabKit.Child(null, "PlateRight"),
			"m_CameraVote", PrefabKit.Child(null, "CameraVote").transform, "nextButton", PrefabKit.Child(root, "VoteNext"));
		var result = PrefabKit.Add<ContestResultControl>(root, "Result", "m_Score_Left", Score(root, "ScoreLeft"), "m_Score_Middle", Score(root, "ScoreMiddle"), "m_Score_Right", Score(root, "ScoreRight"));
		var countdown = PrefabKit.Add<ContestResultCountdown>(root, "Countdown", "m_ImageNum", PrefabKit.Ui<Image>("Num"), "m_tip", Tip(root), "m_Sprites", new List<Sprite> { null, null, null });
		PrefabKit.Set(scene, "m_VoteControl", vote);
		PrefabKit.Set(scene, "m_ResultControl", result);
		PrefabKit.Set(scene, "m_CountDown", countdown);
		PrefabKit.Set(scene, "selectCakePopup", PrefabKit.Add<VoteSelectCakePopup>(root, "SelectCake"));
		PrefabKit.Set(scene, "m_CameraResult", PrefabKit.Child(null, "CameraResult").transform);
		// m_NextButton is public, so it is set directly. It gets an Image and the Scene_Next id,
		// as the wedding-cake Next button does.
		scene.m_NextButton = PrefabKit.Add<SceneNextButton>(root, "Next");
		scene.m_NextButton.gameObject.AddComponent<Image>();
		scene.m_NextButton.ButtonID = GameButtonID.Scene_Next;
		return scene;
	}

	/// <summary>Opens the Contest with its scene objects; the player's cake is the last one GameData was handed.</summary>
	static VoteSceneManager StartContest(out GameObject playersCake)
	{
		TestHost.Start("Contest", 0);
		GameData.Instance.lastSceneId = GameSceneID.None;
		GameData.Instance.CurSceneID = GameSceneID.Contest;
		// Setting FirstTimeFlow2 to true selects the first-contest path.
		TestHost.Get<GameRecordStateModel>().FirstTimeFlow2 = true;
		PrefabKit.CharacterPrefabs();
		RivalPrefabs();
		VoteSceneManager scene = null;
		PrefabKit.InScene("Contest", () =>
		{
			scene = ContestScene();
			// Kept inactive so nothing in the scene starts before serMakerCake has handed over the
			// player's cake.
			scene.gameObject.SetActive(false);
		});
		PrefabKit.RunFrames(1);
		playersCake = new GameObject("PlayersCake");
		GameData.Instance.serMakerCake(playersCake);
		scene.gameObject.SetActive(true);
		PrefabKit.RunFrames(150);
		return scene;
	}

	[Fact]
	public void FirstContestShowsThePlayersCakeTakesThreeVotesAndThePlayersCakeWinsTheScores()
	{
		VoteSceneManager scene = StartContest(out GameObject cake);

		var vote = PrefabKit.Get<ContestVoteControl>(scene, "m_VoteControl");
		var process = PrefabKit.Get<VoteProcessControl>(vote, "m_ProcessControl");
		for (int i = 0; i < 3; i++)
		{
			PrefabKit.RunFrames(150);
			// The second vote goes right and the others go left. Right after each click the
			// finished count still reads i, one less than the votes cast so far.
			PrefabKit.Get<VoteButton>(vote, i == 1 ? "m_Vote_Right" : "m_Vote_Left").OnPointerClick(null);
			Assert.Equal(i, process.m_FinishedCount);
		}
		// Enough frames for the result to show.
		PrefabKit.RunFrames(900);

		var result = PrefabKit.Get<ContestResultControl>(scene, "m_ResultControl");
		Assert.Same(cake, result.middleModel);
		var middle = PrefabKit.Get<ContestScoreControl>(result, "m_Score_Middle");
		var others = new[] { PrefabKit.Get<ContestScoreControl>(result, "m_Score_Left"), PrefabKit.Get<ContestScoreControl>(result, "m_Score_Right") }.OrderByDescending(ScoreOf).ToArray();
		// The player's score lies between 900 and 1099 and the better rival's between 700 and 839,
		// 10 to 49 above the other rival.
		Assert.InRange(ScoreOf(middle), 900, 1099);
		Assert.InRange(ScoreOf(others[0]), 700, 839);
		Assert.InRange(ScoreOf(others[0]) - ScoreOf(others[1]), 10, 49);
		// Board heights, rounded to 3 decimals, are -0.022 for the player, -0.2 for the better
		// rival and -0.4 for the other.
		Assert.Equal(new[] { -0.022f, -0.2f, -0.4f }, new[] { middle, others[0], others[1] }.Select(b => (float)System.Math.Round(b.transform.localPosition.y, 3)));
		Assert.Same(Ranks[0], PrefabKit.Get<Image>(middle, "m_Rate").sprite);
		// The player's board gets the first texture and the runner-up's board gets the second.
		Assert.Same(First, PrefabKit.Get<MeshRenderer>(middle, "m_MenshRender").material.GetTexture("_MainTex"));
		Assert.Same(Second, PrefabKit.Get<MeshRenderer>(others[0], "m_MenshRender").material.GetTexture("_MainTex"));
	}

	static ContestResultControl Result(GameObject models)
	{
		var result = PrefabKit.Add<ContestResultControl>(null, "Result", "m_Score_Left", Score(null, "ScoreLeft"), "m_Score_Middle", Score(null, "ScoreMiddle"), "m_Score_Right", Score(null, "ScoreRight"));
		result.leftModel = PrefabKit.Child(models, "Left");
		result.middleModel = PrefabKit.Child(models, "Player");
		result.rightModel = PrefabKit.Child(models, "Right");
		return result;
	}

	[Theory]
	[InlineData(true, 5, "0")]
	[InlineData(false, 2, "12")]
	public void ThePlayerAlwaysWinsTheFirstContestAndNeverFromTheThirdOn(bool firstTimeFlow, int contestsHeld, string winners)
	{
		TestHost.Start();
		TestHost.Get<GameRecordStateModel>().FirstTimeFlow2 = firstTimeFlow;
		// Gives the scene a camera tagged MainCamera, which is the one Camera.main returns.
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		for (int i = 0; i < 20; i++)
		{
			// Each of the 20 rounds sets the contest count and builds a new result with its
			// models, because the winner is picked at random.
			GameData.Instance.mVoteCakeTime = contestsHeld;
			ContestResultControl result = Result(new GameObject("Models"));
			result.Play();
			PrefabKit.RunFrames(25);
			// m_SelectedInex is the winner's index, written as a digit. It must be 0 on the first
			// flow and 1 or 2 otherwise, in every round.
			Assert.Contains(PrefabKit.Get<int>(result, "m_SelectedInex").ToString(), winners);
		}
	}

	/// <summary>The replay popup's prefab: its sure button, and the replay button with its lock.</summary>
	static void ReplayPopup()
	{
		GameObject popup = PrefabKit.Prefab("vote_replay");
		PrefabKit.Ui<CCButton>("Sure", popup).ButtonID = GameButtonID.Popup_Sure;
		GameObject replay = PrefabKit.Child(popup, "Replay", typeof(Image), typeof(CCButton), typeof(VotereplayButtonState));
		replay.GetComponent<CCButton>().ButtonID = GameButtonID.Contest_Replay;
		var state = replay.GetComponent<VotereplayButtonState>();
		PrefabKit.Set(state, "m_Icon", replay.GetComponent<Image>());
		PrefabKit.Set(state, "m_FreeObj", PrefabKit.Child(replay, "Free"));
		PrefabKit.Set(state, "m_LockObj", PrefabKit.Child(replay, "Lock"));
		popup.AddComponent<VoteReplayControl>();
		PrefabKit.Set(popup.GetComponent<VoteReplayControl>(), "m_ReplayState", state);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AfterTheResultReplayWaitsForItsVideoAndSureGoesBackToTheMap(bool videoSeen)
	{
		// StoreData.Instance lives across tests, so the replay key is removed before the case sets
		// it and again once the popup has read the state.
		var released = PrefabKit.Get<List<string>>(StoreData.Instance, "m_TempReleaseKeys");
		released.Remove("Contest_Replay");
		if (videoSeen)
		{
			StoreData.Instance.AddTempRelease("Contest_Replay");
		}
		StartContest(out GameObject cake);
		ReplayPopup();
		// Closing the result popup brings up the replay popup from its prefab.
		TestHost.Get<OnPopupClosedSingnal>().Dispatch("contest_result_popup");
		PrefabKit.RunFrames(30);
		CCButton[] buttons = Object.FindObjectOfType<VoteReplayControl>().GetComponentsInChildren<CCButton>();
		CCButton replay = buttons.Single(b => b.ButtonID == GameButtonID.Contest_Replay);
		released.Remove("Contest_Replay");

		// The replay button is enabled only when its video was seen.
		Assert.Equal(videoSeen, replay.enabled);
		replay.OnPointerClick(null);
		PrefabKit.RunFrames(30);
		// Replay re-enters the contest and records Contest as the last scene. A locked button
		// leaves the None set at the start.
		Assert.Equal(videoSeen ? GameSceneID.Contest : GameSceneID.None, GameData.Instance.lastSceneId);
		if (!videoSeen)
		{
			// Sure closes the popup and goes back to the map.
			buttons.Single(b => b.ButtonID == GameButtonID.Popup_Sure).OnPointerClick(null);
			PrefabKit.RunFrames(30);
			Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
		}
	}
}
