// The game scene's service parts: the tutorial with its pointers and text, the Facebook panel with the
// friends' leaderboard, the high-score panel, the share button and screen, the settings' logout and
// the shop's video button.
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	/// <summary>The end-of-run share button (endgamescripts.share, highscorepanel.sb).</summary>
	public static ShareButton Share;

	static partial void BuildServiceParts()
	{
		BuildTutorial();
		BuildFacebook();
		Managers.GetComponent<LeaderBoards>().AndroidLeaderBoard = "HighScores";
		Add<VideoButton>("VideoButton", Screens.AllScreens[1].UIElement).gameObject.AddComponent<Button>();
	}

	// TutorialScripts, awake from the start (DataManager's buttons ask it), its pointers, the continue button and the text's FSM.
	static void BuildTutorial()
	{
		var text = Add<TutTextProp>("TutTextProp", Hud);
		text.txt = Add<Text>("txt", text.gameObject);
		text.distlbl = Add<Text>("distlbl", text.gameObject);
		text.goldlbl = Add<Text>("goldlbl", text.gameObject);
		text.timelbl = Add<Text>("timelbl", text.gameObject);
		var tutorial = Add<TutorialScripts>("TutorialScripts", Hud);
		tutorial.tutorialtext = text.gameObject.AddComponent<PlayMakerFSM>();
		tutorial.PointerRight = Add<Image>("PointerRight", tutorial.gameObject);
		tutorial.PointerLeft = Add<Image>("PointerLeft", tutorial.gameObject);
		tutorial.PointerSpc = Add<Image>("PointerSpc", tutorial.gameObject);
		tutorial.ContBtn = Add<Button>("ContBtn", tutorial.gameObject).gameObject;
		foreach (Transform hidden in tutorial.transform) hidden.gameObject.SetActive(false);
	}

	// The Facebook panel (the friends' leaderboard in LeaderGroup), the high-score panel, the share button and screen, settings' logout.
	static void BuildFacebook()
	{
		var panel = Panel("fbpanelCheck", null).AddComponent<fbpanelCheck>();
		panel.login = Add<Button>("login", panel.gameObject).gameObject;
		panel.logout = Add<Button>("logout", panel.gameObject).gameObject;
		panel.share = Add<Button>("share", panel.gameObject).gameObject;
		panel.LeaderCompete = Obj("LeaderCompete", panel.gameObject);
		panel.LeaderGroup = Obj("LeaderGroup", panel.gameObject);
		Add<FBLeaderLoader>("FBLeaderLoader", panel.LeaderGroup).LeaderPrefab = LeaderRow();

		// The end screen's share panel: the high-score card and its share or login button.
		var checker = Panel("highscorechecker", null).AddComponent<highscorechecker>();
		checker.sharebutton = Add<Button>("share", checker.gameObject).gameObject;
		checker.loginbutton = Add<Button>("login", checker.gameObject).gameObject;
		var card = checker.gameObject.AddComponent<highscorepanel>();
		card.ShareImage = Add<Image>("ShareImage", checker.gameObject);
		card.Score = Add<Text>("Score", checker.gameObject);
		card.sp1 = new Sprite { name = "sp1" };
		card.sp2 = new Sprite { name = "sp2" };
		card.sp3 = new Sprite { name = "sp3" };
		card.sp4 = new Sprite { name = "sp4" };
		card.sp5 = new Sprite { name = "sp5" };
		card.es = EndGame;
		EndGame.SharePanel = checker.gameObject;

		var screen = Panel("ShareScreen", null).AddComponent<ShareScreen>();
		screen.ShareImage = Add<Image>("ShareImage", screen.gameObject);
		screen.ShareScore = Add<Text>("ShareScore", screen.gameObject);
		Share = Add<ShareButton>("ShareButton", null);
		Share.gameObject.AddComponent<Button>();
		Share.sharescreen = screen.gameObject;
		Share.hspanel = checker.gameObject;
		card.sb = Share;
		EndGame.share = Share.gameObject;

		var options = Data.GetComponent<OptionsManager>();
		var settings = options.mutemusic.transform.parent.gameObject.AddComponent<settingsCheck>();
		settings.music = options.mutemusic;
		settings.sfx = options.mutefx;
		settings.notify = options.notifications;
		settings.logout = Add<Button>("logout", settings.gameObject).gameObject;
	}

	// The FBLeader prefab: a leaderboard row with its position, name and score texts.
	static GameObject LeaderRow()
	{
		EngineHost.AssetMode = true;
		GameObject row = Assets.Prefab("Prefabs/FBLeader", typeof(FBLeader));
		var leader = row.GetComponent<FBLeader>();
		leader.position = Add<Text>("position", row);
		leader.fname = Add<Text>("fname", row);
		leader.score = Add<Text>("score", row);
		EngineHost.AssetMode = false;
		return row;
	}
}
