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
			T3Kit.Prefab(name);
		}
		for (int i = 1; i <= 14; i++)
		{
			T3Kit.Prefab("cake_top/princesscake_decoration_topper_00" + i);
			T3Kit.Prefab("cake_top/birthday_decoration_topper_00" + i);
			T3Kit.Prefab("cake_top/wedding_decoration_topper_00" + i);
			T3Kit.Prefab("cake_topcream/birthday_topcream_00" + i);
			T3Kit.Prefab("cupcake/cake@oven_cupcake_cake_0" + i);
			T3Kit.Prefab("drink_straw/cake_drinkstraw_00" + i);
			T3Kit.Prefab("vote_glass_coasters_00" + i);
			T3Kit.Prefab(string.Format("cupcake_top/Papercup_decoration_{0:D3}", i));
			GameObject glass = T3Kit.Prefab("drink/glass_001_0" + i);
			T3Kit.Child(glass, "juice", typeof(MeshRenderer));
			T3Kit.Child(glass, "glassCollider");
			for (int j = 1; j <= 8; j++)
			{
				T3Kit.Prefab("ribbon_001_00" + j + "_00" + i);
				T3Kit.Prefab("cupcake_frosting/papercup_cream_00" + j + "_00" + i);
				T3Kit.Prefab(GameData.Instance.GetCupCakeDecorationName(j, i));
			}
		}
		foreach (string name in new[] { "mat_yellow/juice_001_yellow", "mat_green/juice_001_green" })
		{
			T3Kit.Asset(name, new Material((Shader)null));
		}
	}

	static VoteButton Vote(GameObject parent, string name, GameButtonID id)
	{
		VoteButton button = T3Kit.Add<VoteButton>(parent, name, "m_PercentObj", T3Kit.Child(null, "Percent"), "m_TextScore", T3Kit.Ui<Text>("Score"));
		button.ButtonID = id;
		return button;
	}

	static ContestPlayTip Tip(GameObject parent)
	{
		return T3Kit.Add<ContestPlayTip>(parent, "Tip", "m_dialogParent", T3Kit.Child(null, "DialogParent"), "m_Dialog", T3Kit.Child(null, "Dialog"));
	}

	static readonly Texture2D First = new Texture2D(1, 1), Second = new Texture2D(1, 1);
	static readonly Sprite[] Ranks = { Sprite.Create(First, new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(Second, new Rect(0, 0, 1, 1), Vector2.zero), null };

	/// <summary>A score board: its score text, its board with a material for the rank texture, and its rank badge.</summary>
	static ContestScoreControl Score(GameObject parent, string name)
	{
		MeshRenderer board = T3Kit.Ui<MeshRenderer>("Board");
		board.material = new Material((Shader)null);
		return T3Kit.Add<ContestScoreControl>(parent, name, "m_ScoreText", T3Kit.Ui<Text>("Text"), "m_MenshRender", board,
			"m_Rate", T3Kit.Ui<Image>("Rate"), "m_Texture_01", First, "m_Texture_02", Second, "rankSprites", Ranks);
	}

	static int ScoreOf(ContestScoreControl board)
	{
		return int.Parse(T3Kit.Get<Text>(board, "m_ScoreText").text);
	}

	/// <summary>The Contest scene's objects as its scene file holds them, handed to the VoteSceneManager.</summary>
	static VoteSceneManager ContestScene()
	{
		var scene = Object.FindObjectOfType<VoteSceneManager>();
		GameObject root = scene.gameObject;
		var items = Enumerable.Range(0, 3).Select(i => T3Kit.Add<VoteProcessItem>(root, "Step" + i, "m_Normal", T3Kit.Child(null, "Normal"), "m_Complete", T3Kit.Child(null, "Done"))).ToList();
		var process = T3Kit.Add<VoteProcessControl>(root, "Process", "m_ItemList", items,
			"m_CompleteItem", T3Kit.Add<VoteProcessComplete>(root, "Complete", "m_FinishedEffect", T3Kit.Child(null, "Effect")));
		var vote = T3Kit.Add<ContestVoteControl>(root, "Vote", "m_Vote_Left", Vote(root, "Left", GameButtonID.Contest_Vote_Left), "m_Vote_Right", Vote(root, "Right", GameButtonID.Contest_Vote_Right),
			"m_ProcessControl", process, "m_Selecte", T3Kit.Child(root, "Selected"), "m_VS", T3Kit.Add<ContestPlayVS>(root, "VS"), "m_tip", Tip(root),
			"m_Table", T3Kit.Child(root, "Table"), "m_Tittle", T3Kit.Child(root, "Title"), "m_PlateLeft", T3Kit.Child(null, "PlateLeft"), "m_PlateRight", T3Kit.Child(null, "PlateRight"),
			"m_CameraVote", T3Kit.Child(null, "CameraVote").transform, "nextButton", T3Kit.Child(root, "VoteNext"));
		var result = T3Kit.Add<ContestResultControl>(root, "Result", "m_Score_Left", Score(root, "ScoreLeft"), "m_Score_Middle", Score(root, "ScoreMiddle"), "m_Score_Right", Score(root, "ScoreRight"));
		var countdown = T3Kit.Add<ContestResultCountdown>(root, "Countdown", "m_ImageNum", T3Kit.Ui<Image>("Num"), "m_tip", Tip(root), "m_Sprites", new List<Sprite> { null, null, null });
		T3Kit.Set(scene, "m_VoteControl", vote);
		T3Kit.Set(scene, "m_ResultControl", result);
		T3Kit.Set(scene, "m_CountDown", countdown);
		T3Kit.Set(scene, "selectCakePopup", T3Kit.Add<VoteSelectCakePopup>(root, "SelectCake"));
		T3Kit.Set(scene, "m_CameraResult", T3Kit.Child(null, "CameraResult").transform);
		scene.m_NextButton = T3Kit.Add<SceneNextButton>(root, "Next");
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
		TestHost.Get<GameRecordStateModel>().FirstTimeFlow2 = true;
		T3Kit.CharacterPrefabs();
		RivalPrefabs();
		VoteSceneManager scene = null;
		T3Kit.InScene("Contest", () =>
		{
			scene = ContestScene();
			scene.gameObject.SetActive(false);
		});
		T3Kit.RunFrames(1);
		playersCake = new GameObject("PlayersCake");
		GameData.Instance.serMakerCake(playersCake);
		scene.gameObject.SetActive(true);
		T3Kit.RunFrames(150);
		return scene;
	}

	[Fact]
	public void FirstContestShowsThePlayersCakeTakesThreeVotesAndThePlayersCakeWinsTheScores()
	{
		VoteSceneManager scene = StartContest(out GameObject cake);

		var vote = T3Kit.Get<ContestVoteControl>(scene, "m_VoteControl");
		var process = T3Kit.Get<VoteProcessControl>(vote, "m_ProcessControl");
		for (int i = 0; i < 3; i++)
		{
			T3Kit.RunFrames(150);
			T3Kit.Get<VoteButton>(vote, i == 1 ? "m_Vote_Right" : "m_Vote_Left").OnPointerClick(null);
			Assert.Equal(i, process.m_FinishedCount);
		}
		T3Kit.RunFrames(900);

		var result = T3Kit.Get<ContestResultControl>(scene, "m_ResultControl");
		Assert.Same(cake, result.middleModel);
		var middle = T3Kit.Get<ContestScoreControl>(result, "m_Score_Middle");
		var others = new[] { T3Kit.Get<ContestScoreControl>(result, "m_Score_Left"), T3Kit.Get<ContestScoreControl>(result, "m_Score_Right") }.OrderByDescending(ScoreOf).ToArray();
		Assert.InRange(ScoreOf(middle), 900, 1099);
		Assert.InRange(ScoreOf(others[0]), 700, 839);
		Assert.InRange(ScoreOf(others[0]) - ScoreOf(others[1]), 10, 49);
		Assert.Equal(new[] { -0.022f, -0.2f, -0.4f }, new[] { middle, others[0], others[1] }.Select(b => (float)System.Math.Round(b.transform.localPosition.y, 3)));
		Assert.Same(Ranks[0], T3Kit.Get<Image>(middle, "m_Rate").sprite);
		Assert.Same(First, T3Kit.Get<MeshRenderer>(middle, "m_MenshRender").material.GetTexture("_MainTex"));
		Assert.Same(Second, T3Kit.Get<MeshRenderer>(others[0], "m_MenshRender").material.GetTexture("_MainTex"));
	}

	static ContestResultControl Result(GameObject models)
	{
		var result = T3Kit.Add<ContestResultControl>(null, "Result", "m_Score_Left", Score(null, "ScoreLeft"), "m_Score_Middle", Score(null, "ScoreMiddle"), "m_Score_Right", Score(null, "ScoreRight"));
		result.leftModel = T3Kit.Child(models, "Left");
		result.middleModel = T3Kit.Child(models, "Player");
		result.rightModel = T3Kit.Child(models, "Right");
		return result;
	}

	[Theory]
	[InlineData(true, 5, "0")]
	[InlineData(false, 2, "12")]
	public void ThePlayerAlwaysWinsTheFirstContestAndNeverFromTheThirdOn(bool firstTimeFlow, int contestsHeld, string winners)
	{
		TestHost.Start();
		TestHost.Get<GameRecordStateModel>().FirstTimeFlow2 = firstTimeFlow;
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		for (int i = 0; i < 20; i++)
		{
			GameData.Instance.mVoteCakeTime = contestsHeld;
			ContestResultControl result = Result(new GameObject("Models"));
			result.Play();
			T3Kit.RunFrames(25);
			Assert.Contains(T3Kit.Get<int>(result, "m_SelectedInex").ToString(), winners);
		}
	}

	/// <summary>The replay popup's prefab: its sure button, and the replay button with its lock.</summary>
	static void ReplayPopup()
	{
		GameObject popup = T3Kit.Prefab("vote_replay");
		T3Kit.Ui<CCButton>("Sure", popup).ButtonID = GameButtonID.Popup_Sure;
		GameObject replay = T3Kit.Child(popup, "Replay", typeof(Image), typeof(CCButton), typeof(VotereplayButtonState));
		replay.GetComponent<CCButton>().ButtonID = GameButtonID.Contest_Replay;
		var state = replay.GetComponent<VotereplayButtonState>();
		T3Kit.Set(state, "m_Icon", replay.GetComponent<Image>());
		T3Kit.Set(state, "m_FreeObj", T3Kit.Child(replay, "Free"));
		T3Kit.Set(state, "m_LockObj", T3Kit.Child(replay, "Lock"));
		popup.AddComponent<VoteReplayControl>();
		T3Kit.Set(popup.GetComponent<VoteReplayControl>(), "m_ReplayState", state);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AfterTheResultReplayWaitsForItsVideoAndSureGoesBackToTheMap(bool videoSeen)
	{
		var released = T3Kit.Get<List<string>>(StoreData.Instance, "m_TempReleaseKeys");
		released.Remove("Contest_Replay");
		if (videoSeen)
		{
			StoreData.Instance.AddTempRelease("Contest_Replay");
		}
		StartContest(out GameObject cake);
		ReplayPopup();
		TestHost.Get<OnPopupClosedSingnal>().Dispatch("contest_result_popup");
		T3Kit.RunFrames(30);
		CCButton[] buttons = Object.FindObjectOfType<VoteReplayControl>().GetComponentsInChildren<CCButton>();
		CCButton replay = buttons.Single(b => b.ButtonID == GameButtonID.Contest_Replay);
		released.Remove("Contest_Replay");

		Assert.Equal(videoSeen, replay.enabled);
		replay.OnPointerClick(null);
		T3Kit.RunFrames(30);
		Assert.Equal(videoSeen ? GameSceneID.Contest : GameSceneID.None, GameData.Instance.lastSceneId);
		if (!videoSeen)
		{
			buttons.Single(b => b.ButtonID == GameButtonID.Popup_Sure).OnPointerClick(null);
			T3Kit.RunFrames(30);
			Assert.Equal(GameSceneID.Map, GameData.Instance.CurSceneID);
		}
	}
}
