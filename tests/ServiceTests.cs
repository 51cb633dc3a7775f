/*
 * Drives the start scene through TestGame with text commands ("Class Method args", "wait seconds",
 * "set", "quit") and checks results in the engine's logged lines and in live scene objects.
 * Several tests call quit and then Launch to check that state written to PlayerPrefs or ES2 files
 * is read back at the next start. Ads and analytics are checked only through the lines they log,
 * such as "ad shown: " and "analytics event: ". The "engine" collection makes xunit run these
 * tests one at a time, because they share the static log and the game's singletons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Audio, leaderboards, Facebook, video ads, tutorial, analytics and the video link, through the start's scene.</summary>
[Collection("engine")]
public class ServiceTests
{
	/// <summary>
	/// Matches a whole logged line exactly, unlike Printed in the shop tests, which accepts any
	/// substring.
	/// </summary>
	static bool Said(string line) { return EngineHost.Lines.Contains(line); }
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so calling this after the
	/// object is gone throws instead of returning null; the asserts on removed objects use
	/// GameObject.Find directly for that reason.
	/// </summary>
	static AudioSource Source(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }
	/// <summary>
	/// Logged at launch with no command sent; the volume test expects the same line at 0.5 after
	/// SetVolumeLevels.
	/// </summary>
	const string Music = "Audio: AudioBGSource1 plays music (loop) at volume 1";

	[Fact]
	public void AudioPlaysMusicEffectsLoopsFadesAndStingers()
	{
		using var game = new TestGame();
		Assert.True(Said(Music));
		// Two of the three requests use known keys and each spawns its own fxSound object. Key 99
		// only logs a warning, so the count is 2.
		game.Run("AudioLoader PlayFX 4", "EventManager Audio_PlayClip 31 fx", "AudioManager PlayClip 99 fx");
		Assert.Equal(2, EngineHost.SceneObjects().Count(g => g.name == "fxSound"));
		Assert.True(Said("Warning: FX Library does not contain key: 99"));
		// By 1.5 seconds both one-shot objects can no longer be found.
		game.Run("wait 1.5");
		Assert.Null(GameObject.Find("fxSound"));

		// A loop object is named "fxloop" plus its key, which is how the next asserts find it and
		// then expect it gone.
		game.Run("AudioManager CreateLoop spc 40", "wait 2");
		Assert.True(Source("fxloopspc").isPlaying);
		// StopLoop removes only the named loop. The rune loop created right after survives until
		// StopAllLoops.
		game.Run("AudioManager StopLoop spc", "AudioManager CreateLoop rune 39", "wait 0.1");
		Assert.Null(GameObject.Find("fxloopspc"));
		game.Run("AudioManager StopAllLoops", "wait 0.1");
		Assert.Null(GameObject.Find("fxlooprune"));

		// Once the crossfade settles, the first source is stopped and the second plays at full
		// volume.
		game.Run("EventManager Audio_CrossFade 1 2", "wait 2.5");
		Assert.False(Source("AudioBGSource1").isPlaying);
		Assert.True(Source("AudioBGSource2").isPlaying);
		Assert.Equal(1, Source("AudioBGSource2").volume);
		// A stinger alone plays its clip on an fxSound object and stops the music that was
		// playing.
		game.Run("EventManager Audio_StingerOnly 18 false 1");
		Assert.True(Said("Audio: fxSound plays laugh at volume 1"));
		Assert.False(Source("AudioBGSource2").isPlaying);
		// After the transition stinger, music is back on the first source.
		game.Run("EventManager Audio_StingerTransition 18 1 2", "wait 3");
		Assert.True(Source("AudioBGSource1").isPlaying);
		game.Run("EventManager Audio_Pause true");
		Assert.False(Source("AudioBGSource1").isPlaying);
		game.Run("EventManager Audio_Pause false");
		Assert.True(Source("AudioBGSource1").isPlaying);
		Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error"));

		// music off in the settings: saved, and the next launch plays none
		GameScene.Data.GetComponent<OptionsManager>().mutemusic.isOn = false;
		// The toggle was switched off just above. The half-second wait comes before quit, and the
		// next assert shows the music source already stopped.
		game.Run("OptionsManager setmute", "wait 0.5", "quit");
		Assert.False(Source("AudioBGSource1").isPlaying);
		game.Launch();
		// After relaunch no music line is logged while the effects maximum is still 1, so only
		// music stays off.
		Assert.DoesNotContain(EngineHost.Lines, l => l.Contains("plays music"));
		Assert.Equal(1, AudioManager.Instance.FXMaxVolume);
	}

	[Fact]
	public void VolumesClampEachClipAndZeroPlaysNothing()
	{
		using var game = new TestGame();
		// Music maximum 0.5, effects maximum 0.4. A clip with no volume plays at 0.4, while an
		// explicit 0.2, below the maximum, is kept.
		game.Run("AudioManager SetVolumeLevels 0.5 0.4", "AudioManager PlayClip 4 fx", "AudioManager PlayClip 4 fx 0.2");
		Assert.True(Said("Audio: fxSound plays buy at volume 0.4"));
		Assert.True(Said("Audio: fxSound plays buy at volume 0.2"));
		Assert.True(Said("Audio: AudioBGSource1 plays music (loop) at volume 0.5"));
		// The source faded in by the crossfade settles at the 0.5 music maximum, not at 1.
		game.Run("EventManager Audio_CrossFade 1 0", "wait 0.2");
		Assert.Equal(0.5f, Source("AudioBGSource2").volume);
		// Only lines logged after this point are checked, so the earlier "plays" lines don't
		// count.
		int lines = EngineHost.Lines.Count;
		// With both maxima at 0, neither an effect nor a background clip logs a "plays" line.
		game.Run("AudioManager SetVolumeLevels 0 0", "AudioManager PlayClip 4 fx", "AudioManager PlayClip 1 bg");
		Assert.DoesNotContain(EngineHost.Lines.Skip(lines), l => l.Contains(" plays "));
	}

	[Fact]
	public void LeaderboardSignsInSubmitsTheRunAndSignsInAtTheNextLaunch()
	{
		using var game = new TestGame();
		// Opening the board before any score logs the empty-board line. A full run ending with
		// score 100 submits it, and the autologin flag is stored under the Misc.jo tag before
		// quit.
		game.Run("LeaderBoards ShowLeaderboards", "wait 0.2", "set GamePlayManager Char Prisalia", "DataManager startrun", "wait 5", "DataManager endrun 100", "wait 1", "quit");
		Assert.True(Said("leaderboard: no scores"));
		Assert.True(Said("Score Submitted"));
		// This saved flag is what the relaunch below reads to connect without another request.
		Assert.True(ES2.Load<bool>("Misc.jo?tag=autologin"));
		game.Launch();
		Assert.True(LeaderBoards.Instance.Connected);
	}

	[Fact]
	public void FacebookLoginShowsTheSignedInButtonsUntilLogout()
	{
		using var game = new TestGame();
		// With nobody signed in, both components show their login buttons on enable.
		game.Run("fbpanelCheck enable", "highscorechecker enable");
		var panel = TestGame.Get<fbpanelCheck>();
		var checker = TestGame.Get<highscorechecker>();
		Assert.True(panel.login.activeSelf && checker.loginbutton.activeSelf);
		// After login each hides its login button and shows the signed-in buttons. PlayerPrefs
		// "fblogin" holds "yes".
		game.Run("fbpanelCheck Login", "highscorechecker Login", "wait 0.1");
		Assert.True(panel.logout.activeSelf && panel.share.activeSelf && panel.LeaderGroup.activeSelf && !panel.login.activeSelf);
		Assert.True(checker.sharebutton.activeSelf && !checker.loginbutton.activeSelf);
		Assert.Equal("yes", PlayerPrefs.GetString("fblogin"));
		game.Run("quit");

		// With "fblogin" still "yes", the new launch signs in again within a short wait.
		game.Launch();
		game.Run("wait 0.1", "settingsCheck enable");
		Assert.True(FB.IsLoggedIn);
		Assert.True(TestGame.Get<settingsCheck>().logout.activeSelf);
		// Logout clears the "fblogin" entry, so the third launch stays signed out.
		game.Run("settingsCheck Logout", "quit");
		Assert.Equal("", PlayerPrefs.GetString("fblogin"));
		game.Launch();
		game.Run("wait 0.1");
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void BestScoreGoesToTheWebServerAndFBLeaderLoaderListsIt()
	{
		using var game = new TestGame();
		// While signed in, ending a run posts the score to the me/Scores path. The six-second wait
		// keeps the run long enough to score.
		game.Run("FBManager Login", "set GamePlayManager Char Prisalia", "DataManager startrun", "wait 6", "DataManager endrun 100", "wait 1");
		Assert.True(Said("facebook post: me/Scores"));
		game.Run("fbpanelCheck enable", "wait 0.5");
		FBLeader row = TestGame.Get<FBLeader>();
		Assert.Single(Object.FindObjectsOfType<FBLeader>());
		// The list has exactly one row: position 1, name "Player" and the run score, where "#,##0"
		// turns 1234 into "1,234".
		Assert.Equal(new[] { "1", "Player", ActiveRunData.Instance.Score.ToString("#,##0") }, new[] { row.position.text, row.fname.text, row.score.text });

		// With the web server stopped, reloading the list still leaves exactly one row.
		GameWebServer.Stop();
		game.Run("FBLeaderLoader disable", "FBLeaderLoader enable", "wait 0.5");
		Assert.Single(Object.FindObjectsOfType<FBLeader>());
	}

	[Fact]
	public void ShareSignsInFetchesTheImageUploadsItAndHidesTheScreen()
	{
		using var game = new TestGame();
		// Sharing while signed out logs in first, fetches a 1024-pixel-wide image, uploads it and
		// shows "Image Uploaded".
		game.Run("highscorechecker enable", "ShareButton ShareImage", "wait 0.2");
		var screen = TestGame.Get<ShareScreen>();
		Assert.True(Said("facebook login: Player (1)"));
		Assert.True(screen.ShareImage.gameObject.activeSelf);
		Assert.Equal(1024, screen.ShareImage.sprite.texture.width);
		Assert.Equal("Image Uploaded", screen.ShareScore.text);
		// About 1.6 seconds later both the share screen and the high-score panel are hidden.
		game.Run("wait 1.6");
		Assert.False(screen.gameObject.activeSelf);
		Assert.False(GameScene.Share.hspanel.activeSelf);

		// Logging out straight after the share makes the upload fail. Its error text is shown, and
		// the screen still hides on the same delay.
		game.Run("ShareButton ShareImage", "FBManager Logout", "wait 0.2");
		Assert.Equal("Error: not logged in", screen.ShareScore.text); // the upload failed
		game.Run("wait 1.6");
		Assert.False(screen.gameObject.activeSelf);

		// With the web server stopped, the failure is only checked as some text starting with
		// "Error: ".
		GameWebServer.Stop();
		game.Run("ShareButton ShareImage", "wait 0.2");
		Assert.StartsWith("Error: ", screen.ShareScore.text);
	}

	[Fact]
	public void FinishedVideoPaysTheShopAndResumesAudio()
	{
		using var game = new TestGame();
		int gold = InventorySystem.Instance.Gold;
		// Being on screen 1 with ScreenState 1 makes the finished video a shop reward. Music
		// pauses while the ad plays.
		game.Run("ScreenManager SwitchScreen 1", "wait 0.1", "set globals ScreenState 1", "AdManager Playvideo");
		Assert.True(Said("ad shown: unity ads default"));
		Assert.False(Source("AudioBGSource1").isPlaying);
		// After the ad ends, the shop pays 20 gold and the first background source plays again.
		game.Run("wait 3.5");
		Assert.Equal(gold + 20, InventorySystem.Instance.Gold);
		Assert.True(Source("AudioBGSource1").isPlaying);
	}

	[Fact]
	public void ProvidersTakeTurnsAndAFailureIsTriedOnceMore()
	{
		using var game = new TestGame();
		// Three requests from two callers alternate providers: first, second, first. The second
		// name ends in a space exactly as logged.
		game.Run("AdManager Playvideo", "VideoButton PlayVideo", "AdManager Playvideo");
		Assert.Equal(new[] { "unity ads default", "adcolony ", "unity ads default" },
			EngineHost.Lines.Where(l => l.StartsWith("ad shown: ")).Select(l => l.Substring(10)));
		int failed = 0;
		// Subscribed after the three shows, so the counter sees only the failures below.
		AdManager.OnVideoFail += () => failed++;
		// A first failure retries once (the fourth show) and raises no OnVideoFail. The second
		// failure raises it once, and music plays again.
		game.Run("AdManager Videofailed");
		Assert.Equal(4, EngineHost.Lines.Count(l => l.StartsWith("ad shown: ")));
		Assert.Equal(0, failed);
		game.Run("AdManager Videofailed");
		Assert.Equal(1, failed);
		Assert.True(Source("AudioBGSource1").isPlaying);
	}

	[Fact]
	public void AnAdFollowsEveryNinthRunButNotWithTheBonusPanelOrAfterAPurchase()
	{
		using var game = new TestGame();
		// Counts every ad line logged so far, so each assert below is a running total after a
		// 0.1-second wait.
		int Ads() { game.Run("wait 0.1"); return EngineHost.Lines.Count(l => l.StartsWith("ad shown")); }
		GameScene.Data.CanGetBonus = false;
		// Eight runs without the bonus show no ad.
		for (int i = 0; i < 8; i++) game.Run("DataManager FinishedRun");
		Assert.Equal(0, Ads());
		GameScene.Data.CanGetBonus = true;
		// The ninth run opens the bonus panel instead of an ad, and the tenth shows the first ad.
		// Nine more runs add exactly one more.
		game.Run("DataManager FinishedRun");
		Assert.True(GameScene.Data.BonusPanel.activeSelf);
		Assert.Equal(0, Ads());
		game.Run("DataManager FinishedRun");
		Assert.Equal(1, Ads());
		for (int i = 0; i < 9; i++) game.Run("DataManager FinishedRun");
		Assert.Equal(2, Ads());
		// Once a purchase is recorded, nine more runs add no ad.
		GameScene.Data.Purchased = true;
		for (int i = 0; i < 9; i++) game.Run("DataManager FinishedRun");
		Assert.Equal(2, Ads());
	}

	[Fact]
	public void TutorialPointerFadesInAndOnlyTheRequiredPressGoesOn()
	{
		using var game = new TestGame();
		// Pointer 1 is PointerRight. A quarter second in, it is still fading: alpha is between 0.3
		// and 0.7.
		game.Run("TutorialScripts EnableTutorial true", "TutorialScripts setButton 1", "TutorialScripts stopTime", "TutorialScripts UsePointer 1", "wait 0.25");
		Image pointer = TutorialScripts.Instance.PointerRight;
		Assert.True(pointer.gameObject.activeSelf);
		Assert.InRange(pointer.color.a, 0.3f, 0.7f);
		// By 0.55 seconds it is fully opaque and has moved below a local y of -10.
		game.Run("wait 0.3");
		Assert.Equal(1, pointer.color.a);
		Assert.True(pointer.transform.localPosition.y < -10);
		// Button 1 is the required press, so Jump is ignored: the pointer stays, time stays
		// stopped and no jump event is sent.
		game.Run("DataManager JumpButton", "wait 0.2");
		Assert.True(pointer.gameObject.activeSelf);
		Assert.True(Time.timeScale < 0.001f);
		// The required Attack hides the pointer, restores timeScale to 1 and sends the attack
		// event.
		game.Run("DataManager AttackButton", "wait 0.2");
		Assert.False(pointer.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		// IndexOf returns -1 when a line is absent, hence the >= 0 check before comparing order
		// with HIDETUTORIAL.
		int attack = EngineHost.Lines.IndexOf("PlayMaker event PrisaliaAttack to Prisalia (FSM)");
		Assert.True(attack >= 0 && attack < EngineHost.Lines.IndexOf("PlayMaker event HIDETUTORIAL to TutTextProp (FSM)"));
		Assert.DoesNotContain("PlayMaker event PrisaliaJump to Prisalia (FSM)", EngineHost.Lines);

		// pressedContinue hides the continue button and restarts time. SetText replaces the
		// tutorial text.
		game.Run("TutorialScripts EnableContinue", "TutorialScripts stopTime", "TutorialScripts pressedContinue", "TutTextProp SetText Jump!");
		Assert.False(TutorialScripts.Instance.ContBtn.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Jump!", TestGame.Get<TutTextProp>().txt.text);
	}

	[Fact]
	public void AnalyticsReportsTheAppTheRunsScreensUpgradesAndPurchases()
	{
		using var game = new TestGame();
		game.Run("set GamePlayManager Char Prisalia", "DataManager startrun", "wait 2", "DataManager ItemRecieved 1", "DataManager endrun 100",
			"GAnalytics SendScreen Shop", "GAnalytics SendItemUpgradeEvent Magnet 2", "GAnalytics SendArmorUpgradeEvent Dead", "GAnalytics SendPurchaseEvent 2", "quit");
		// Prefixes only, because each Time value depends on when the line is logged. The armor
		// upgrade is sent as "Dead" and reported as "EvilDead".
		foreach (string line in new[] { "appTime {Name=App Started, Time=", "appTime {Name=Run Started, Time=", "appTime {Name=Run Ended, Time=",
			"GameEvents {Event=End Run, Value=1}", "Screens {Name=Shop}", "Upgrades {Event=Magnet}", "ArmorUpgrade {Event=EvilDead}", "appTime {Name=App Ended, Time=" })
			Assert.Contains(EngineHost.Lines, l => l.StartsWith("analytics event: " + line));
		// The reported times are whole seconds, so the 2-second wait between start and end shows
		// as exactly 2.
		Assert.Equal(ReportedTime("Run Started") + 2, ReportedTime("Run Ended"));
		Assert.True(Said("analytics transaction: Purchase 2 USD"));
	}

	/// <summary>
	/// Takes the first appTime line for the name and parses the text after its last '=' without the
	/// closing brace, so "...Time=12}" gives 12. A missing line leaves Find returning null, and
	/// Substring then throws.
	/// </summary>
	static int ReportedTime(string name)
	{
		string line = EngineHost.Lines.Find(l => l.StartsWith("analytics event: appTime {Name=" + name + ", Time="));
		return int.Parse(line.Substring(line.LastIndexOf('=') + 1).TrimEnd('}'));
	}

	[Fact]
	public void VideoLinkPlaysThroughTheYoutubeBinding()
	{
		using var game = new TestGame();
		// "Playing youtube" is logged at once, while "Finish youtube" only appears after the
		// five-second wait.
		game.Run("DataManager PlayVideo https://video.example/trailer", "wait 0.1");
		Assert.True(Said("Playing youtube"));
		Assert.False(Said("Finish youtube"));
		game.Run("wait 5");
		Assert.True(Said("Finish youtube"));
	}
}
