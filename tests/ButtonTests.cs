// Rate-us popup and command, sound on/off, the parents' and terms buttons, and the more-apps button.
using System;
using System.Linq;
using TabTale;
using TabTale.Publishing;
using TabTale.Zenmenia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

/// <summary>
/// Reports every location ready and ignores Show, so binding an instance lets the more-apps button
/// slide in.
/// </summary>
public class ReadyLocationDouble : ILocationManager
{
	public bool IsReady(ApplicationLocation location) => true;
	public void Show(ApplicationLocation location) { }
}

public class ButtonTests : System.IDisposable
{
	/// <summary>
	/// Each test builds its own scene, and SceneKit.Fresh resets it afterwards.
	/// </summary>
	public void Dispose() => SceneKit.Fresh();

	/// <summary>
	/// Builds the popup's objects as its prefab holds them: the on and off markers of the ask
	/// toggle, plus the ask, close and sure buttons, wired to the view by field name.
	/// </summary>
	static (RateUsPopupView popup, GameObject askOn, GameObject askOff, CCButton ask, CCButton close, CCButton sure) RateUs()
	{
		var go = Popup("RateUsPopup");
		var askOn = Obj(go.transform, "on");
		var askOff = Obj(go.transform, "off");
		var ask = Button(go.transform, GameButtonID.RateUs_Ask);
		var close = Button(go.transform, GameButtonID.Popup_Close);
		var sure = Button(go.transform, GameButtonID.Popup_Sure);
		var popup = Make<RateUsPopupView>(go, "m_AskTrue", askOn, "m_AskFalse", askOff);
		Seconds(0.6f);
		return (popup, askOn, askOff, ask, close, sure);
	}

	[Fact]
	public void RateUsCommandOpensThePopupUntilThePlayerAsksNeverAgainAndThatSurvivesARestart()
	{
		Start("CoverPage");
		TestHost.Get<GameShowRateUsSignal>().Dispatch();
		Assert.True(Requested("RateUsPopup"));

		var (_, _, _, ask, close, _) = RateUs();
		Click(ask);
		Click(close);
		// Restarting keeps the saved data, so the never-again choice made by tapping ask and then
		// close still stops the command from requesting the popup.
		Start("CoverPage", restart: true);
		TestHost.Get<GameShowRateUsSignal>().Dispatch();
		Assert.False(Requested("RateUsPopup"));
	}

	[Theory]
	[InlineData(GameButtonID.Popup_Close, 0, false)]
	[InlineData(GameButtonID.Popup_Close, 1, true)]
	[InlineData(GameButtonID.Popup_Sure, 0, true)]
	public void RateUsPopupAskToggleDecidesWhetherCloseMeansNeverAgain(GameButtonID button, int askTaps, bool neverShow)
	{
		Start("CoverPage");
		var (popup, askOn, askOff, ask, close, sure) = RateUs();
		Assert.False(askOn.activeSelf);
		Assert.True(askOff.activeSelf);
		for (int i = 0; i < askTaps; i++) Click(ask);
		// Each tap flips the toggle, so an odd number of taps leaves the on marker active and the
		// off marker hidden.
		Assert.Equal(askTaps % 2 == 1, askOn.activeSelf);
		Assert.Equal(askTaps % 2 == 0, askOff.activeSelf);
		Click(button == GameButtonID.Popup_Sure ? sure : close);
		Seconds(0.6f);
		// A destroyed Unity object compares equal to null, so this checks that the popup closed.
		Assert.True(popup == null);
		Assert.Equal(neverShow, TestHost.Get<RateUsService>().NeverShow);
	}

	[Theory]
	[InlineData(true, GameSceneID.Dress, GameSceneID.Photo, GameSceneID.Contest)]
	[InlineData(false, GameSceneID.Dress, GameSceneID.Dress, GameSceneID.Photo, GameSceneID.Photo)]
	[InlineData(false, GameSceneID.Map, GameSceneID.CoverPage, GameSceneID.Dress, GameSceneID.Party)]
	public void RateUsShowsOnceThreeDifferentPlayScenesWereEnteredAndNeverAgainAfterItOpened(bool shows, params GameSceneID[] scenes)
	{
		Start("CoverPage");
		foreach (var scene in scenes) GameData.Instance.AddRateusSceneList(scene);
		GameMainController.Instance.ShowRateUs();
		Assert.Equal(shows, Requested("RateUsPopup"));

		RateUs();
		TestHost.Log.Clear();
		// Once the popup has opened, even the three qualifying scenes request nothing more.
		foreach (var scene in new[] { GameSceneID.Dress, GameSceneID.Photo, GameSceneID.Contest }) GameData.Instance.AddRateusSceneList(scene);
		GameMainController.Instance.ShowRateUs();
		Assert.False(Requested("RateUsPopup"));
	}

	[Fact]
	public void SoundButtonSwitchesAllSoundOffAndOnAndALaterButtonShowsTheSetting()
	{
		Start("CoverPage");
		Sprite on = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero), off = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
		// A new button reads the current setting on its first frame, hence the Step.
		SoundButtonView SoundButton()
		{
			var go = new GameObject("sound", typeof(Image));
			var b = Make<SoundButtonView>(go, "m_OnSprite", on, "m_OffSprite", off);
			EngineHost.Step();
			return b;
		}
		// Checks whether Play adds an AudioSource to a fresh object, which does not happen while
		// sound is off.
		bool Plays()
		{
			var speaker = new GameObject("speaker");
			CCSound.Play(speaker, "t1_any");
			return speaker.GetComponent<AudioSource>() != null;
		}
		var first = SoundButton();
		Assert.Same(on, first.GetComponent<Image>().sprite);
		Assert.True(Plays());

		Click(first);
		Assert.False(CCSound.GetSoundEnable());
		Assert.Same(off, first.GetComponent<Image>().sprite);
		Assert.False(Plays());
		CCSound.Play("t1_any");
		// Sounds played through the manager are still created, but they are muted while sound is
		// off.
		Assert.True(TestHost.Get<SoundManager>().GetComponents<AudioSource>().Last().mute);

		var later = SoundButton();
		// The later button starts from the stored off setting, and clicking it switches sound back
		// on.
		Assert.False(later.isOn);
		Assert.Same(off, later.GetComponent<Image>().sprite);
		Click(later);
		Assert.True(CCSound.GetSoundEnable());
		Assert.True(Plays());
		CCSound.Play("t1_any");
		Assert.False(TestHost.Get<SoundManager>().GetComponents<AudioSource>().Last().mute);
	}

	[Theory]
	[InlineData(typeof(GameForParentButtonView), "privacy_policy")]
	[InlineData(typeof(GameTermsOfUseButtonView), "terms_of_use")]
	public void ParentsAndTermsButtonsOpenTheirPageOffAndroid(Type button, string page)
	{
		Start("CoverPage");
		Click((CCButton)new GameObject("b", button).GetComponent(button));
		// The page opens through Application.OpenURL, which shows up here as a log line with an
		// https address naming the page.
		Assert.Contains(TestHost.Log, l => l.StartsWith("Application.OpenURL: https://") && l.Contains(page));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void MoreAppsButtonSlidesInOnlyOnceTheLocationIsReadyAndAwayWhenAskedAndATapAsksForTheShelf(bool ready)
	{
		Start("CoverPage");
		// Without this binding the location is not ready, and the view stays at its hidden
		// position.
		if (ready) Context.injectionBinder.Bind<ILocationManager>().ToValue(new ReadyLocationDouble());
		int shelves = 0;
		TestHost.Get<RequestAppShelfSignal>().AddListener(() => shelves++);
		var view = new GameObject("more", typeof(GameMoreAppsControllerView)).GetComponent<GameMoreAppsControllerView>();
		Seconds(2);
		Assert.Equal(ready ? view.showPosVec : view.hidePosVec, view.transform.localPosition);

		// false asks the view to hide, and it is back at hidePosVec within 0.6 seconds.
		TestHost.Get<ShowOrHideMoreAppsSignal>().Dispatch(false);
		Seconds(0.6f);
		Assert.Equal(view.hidePosVec, view.transform.localPosition);
		// A tap asks for the shelf exactly once, whether or not the view had slid in.
		view.OnClick();
		Assert.Equal(1, shelves);
	}
}
