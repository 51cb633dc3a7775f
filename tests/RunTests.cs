/*
 * Plays whole runs through a TestGame, disposed when each test ends, by text commands: "Component
 * Method args" calls a method and "wait s" advances time. The tests then read on-screen texts, the
 * ActiveRunData, InventorySystem, RunHistory and AchievementManager singletons, the logged
 * EngineHost lines and the .jo files saved in game.Dir. Some figures recur across the tests: six
 * runes open the portal, and a new game holds 500 gold (502 after banking 2, 450 after a 50 gold
 * continue).
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A run, pause, continue, the end-of-run screen and quests, through the start's scene.</summary>
[Collection("engine")]
public class RunTests
{
	/// <summary>
	/// Returns the text of the first descendant Text whose object has this name; First throws when
	/// there is none, which fails the test.
	/// </summary>
	static string Text(Component parent, string name)
	{
		return parent.GetComponentsInChildren<Text>().First(t => t.gameObject.name == name).text;
	}

	/// <summary>
	/// Counts the logged lines equal to line exactly, so a test can tell an event sent once from
	/// one sent twice.
	/// </summary>
	static int Count(string line)
	{
		return EngineHost.Lines.Count(l => l == line);
	}

	static ActiveRunData Run { get { return ActiveRunData.Instance; } }

	[Fact]
	public void ARunScoresKillsSoulsGoldRunesAndSavesTheTotals()
	{
		using var game = new TestGame();
		DataManager data = GameScene.Data;
		game.Run("DataManager startrun", "wait 5.1");
		Assert.Equal("Score   3", data.ScoreText.text);
		Assert.Equal("x 0", data.GoldText.text);
		// Kills of enemies 2, 2, 3, 1 and 1: the five terms of the sum below make 85, which on the
		// 3 already scored gives 88.
		game.Run("DataManager EnemyKill 2", "DataManager EnemyKill 2", "DataManager EnemyKill 3", "DataManager EnemyKill 1", "DataManager EnemyKill 1");
		Assert.Equal("Score   88", data.ScoreText.text); // 10 + 10×1 + 15×2 + 5×3 + 5×4
		Assert.Equal("x5", data.BonusText.text);
		Assert.True(data.TopBar.GetBool("bonus"));
		// A hit received ends the chain: Chain drops to 0 and the animator's bonus flag clears.
		game.Run("DataManager HitsRecieved");
		Assert.Equal(0, Run.Chain);
		Assert.False(data.TopBar.GetBool("bonus"));

		for (int i = 0; i < 15; i++) game.Run("DataManager ItemRecieved 0");
		game.Run("wait 0.5");
		Assert.True(data.SpcButton.interactable);
		Assert.True(data.SoulMeter.value > 0.9f); // the fill stops just short of its target
		Assert.Contains("Audio: fxloopspc plays specialloop (loop) at volume 1", EngineHost.Lines);
		// Spending the souls disables the special button again; two items of type 1 add gold,
		// shown as "x 2".
		game.Run("DataManager UseSouls 0", "DataManager ItemRecieved 1", "DataManager ItemRecieved 1");
		Assert.False(data.SpcButton.interactable);
		Assert.Equal("x 2", data.GoldText.text);

		// Five runes are not enough, so the press logs a refusal; the sixth enables the rune
		// button and sends goportal to the GamePlayManager FSM.
		for (int i = 0; i < 5; i++) game.Run("DataManager GotRune");
		game.Run("PopButtonLeftCheck CheckPress");
		Assert.Contains("pressed runes, not good", EngineHost.Lines);
		game.Run("DataManager GotRune", "PopButtonLeftCheck CheckPress");
		Assert.True(data.RuneButton.interactable);
		Assert.Contains("PlayMaker event goportal to GamePlayManager (FSM)", EngineHost.Lines);

		// Ending with 100 gives a distance of 50, banks the run's 2 gold onto the 500 held (502),
		// and makes the run's score the high score.
		game.Run("DataManager endrun 100", "wait 1");
		Assert.Equal(50, Run.Distance);
		Assert.Equal(502, InventorySystem.Instance.Gold);
		Assert.Equal(Run.Score, RunHistory.Instance.HighScore);
		// A second run adds one kill of enemy 4, so the totals become 5 + 1 = 6 kills and 50 + 50
		// = 100 distance, and both saved files hold the new figures.
		game.Run("DataManager startrun", "wait 4", "DataManager EnemyKill 4", "DataManager endrun 100", "wait 1");
		RunHistory history = RunHistory.Instance;
		Assert.Equal(6, history.Enemies.TotalKills);
		Assert.Equal(100, history.TotalDistance);
		Assert.Equal(1, history.Enemies.EnemyCollection.First(e => e.ID == 4).Kills);
		Assert.Contains("\"TotalKills\": 6", File.ReadAllText(Path.Combine(game.Dir, "History.jo")));
		Assert.Contains("\"Gold\": 502", File.ReadAllText(Path.Combine(game.Dir, "Inventory.jo")));
	}

	[Fact]
	public void ScoreAddsTheDurationTierEnemiesVillagersAndTheArmorsPoints()
	{
		using var game = new TestGame();
		// Each case is (seconds, tier, armor): 120 s is tier 1, 121 s is tier 2 and 560 s is tier
		// 3.
		foreach (var (seconds, tier, armor) in new[] { (120, 1, 1), (121, 2, 1), (560, 3, 6) })
		{
			InventorySystem.Instance.EquippedArmor = armor;
			game.Run("DataManager startrun", "wait " + seconds, "DataManager EnemyKill 3", "DataManager SaveVillager");
			// Score is read after the kill and the villager are added; endrun then adds tier ×
			// seconds plus 15 for the enemy-3 kill and 10 for the villager, so 121 s at tier 2
			// adds 242 + 25.
			int before = Run.Score;
			game.Run("DataManager endrun 100");
			Assert.Equal(seconds, Run.Duration);
			int score = before + tier * seconds + 15 + 10;
			Assert.Equal(score, Run.PreBonusScore);
			// Armor 6 adds a tenth of the pre-bonus score, rounded; armor 1 leaves Score equal to
			// PreBonusScore.
			Assert.Equal(score + (armor == 6 ? Mathf.RoundToInt(score * 0.1f) : 0), Run.Score);
		}
	}

	[Fact]
	public void PauseStopsTheRunAndTheCountdownResumesItAfterThreeSeconds()
	{
		using var game = new TestGame();
		DataManager data = GameScene.Data;
		game.Run("DataManager startrun", "wait 4.1", "DataManager ButtonPause");
		Assert.True(data.PauseMenu.activeInHierarchy);
		Assert.Equal("Defeat 10 Skeleton Warriors", Text(data.Questwindow.transform, "desc"));
		Assert.Equal("100", Text(data.Questwindow.transform, "reward"));
		Assert.True(Time.timeScale < 1e-6f);
		// Five paused seconds leave the score at 2, below the 3 that an unpaused run shows 5.1 s
		// in.
		game.Run("wait 5");
		Assert.Equal("Score   2", data.ScoreText.text);
		// Unpausing starts a countdown with time still stopped: 3, then 2 after 1 s, 1 at 2.9 s;
		// by 3.1 s time runs again and the text is hidden.
		game.Run("DataManager Pause");
		Assert.False(data.PauseMenu.activeInHierarchy);
		Assert.Equal("3", data.CountDownText.text);
		game.Run("wait 1");
		Assert.Equal("2", data.CountDownText.text);
		game.Run("wait 1.9");
		Assert.Equal("1", data.CountDownText.text);
		Assert.True(Time.timeScale < 1e-6f);
		game.Run("wait 0.2");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(data.CountDownText.enabled);
		// The waits 4.1 + 5 + 1 + 1.9 + 0.2 + 1 make the 13.2 s; the 5 s of pause and the 3 s
		// countdown make up the 8 s left out.
		game.Run("wait 1", "DataManager endrun 100");
		Assert.Equal(5, Run.Duration); // 13.2 s of run less 8 s paused

		// Abandoning from the pause menu closes it, restores time and sends abandon to the FSM.
		game.Run("DataManager startrun", "DataManager ButtonPause", "DataManager AbandonRun");
		Assert.False(data.PauseMenu.activeInHierarchy);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("PlayMaker event abandon to GamePlayManager (FSM)", EngineHost.Lines);
	}

	[Fact]
	public void ContinueScreenOffersGoldOrVideoAndCountsDown()
	{
		using var game = new TestGame();
		var choice = TestGame.Get<EndChoiceScripts>();
		DataManager data = GameScene.Data;
		game.Run("DataManager startrun", "DataManager ItemRecieved 1");
		for (int i = 0; i < 4; i++) game.Run("DataManager GotRune");
		// With ScreenState 6 the continue screen shows the crypt title; 4 of the 6 runes leaves 2,
		// the first continue costs 50, and 501 is the 500 held plus the 1 gold picked up.
		game.Run("set globals ScreenState 6", "EndChoiceScripts enable");
		Assert.Equal("The crypt awaits...", choice.Title.text);
		Assert.Equal("Only 2 more runes remain, don't quit now!", choice.Desc.text);
		Assert.Equal("50 Gold", choice.GoldText.text);
		Assert.Equal("501", choice.GoldRemaining.text);

		game.Run("DataManager StartEndTimer", "wait 1.1");
		Assert.Equal(Color.black, data.FadeToBlack.color);
		// The timer pauses 3.6 s after it starts, with the head about half filled; next is not yet
		// sent 2 s after resuming, but it is 0.6 s later, when the head is full.
		game.Run("wait 2.5", "DataManager StartEndPause", "wait 5");
		Assert.InRange(data.EndPrisaliaHead.fillAmount, 0.45f, 0.55f);
		Assert.True(data.EndPrisaliaHead.color.r > 0.4f && data.EndPrisaliaHead.color.g > 0.4f);
		game.Run("DataManager ResumeEndPause", "wait 2");
		Assert.Equal(0, Count("PlayMaker event next to GamePlayManager (FSM)"));
		game.Run("wait 0.6");
		Assert.Equal(1, Count("PlayMaker event next to GamePlayManager (FSM)"));
		Assert.Equal(1f, data.EndPrisaliaHead.fillAmount);

		game.Run("EndChoiceScripts BuyContinue");
		Assert.Equal(1, Count("PlayMaker event continue to GamePlayManager (FSM)"));
		// WatchVideo right after opening shows no ad; 1.1 s later it does, and Advertisement.Show
		// reports Finished after 3 s, which sends the second continue.
		game.Run("EndChoiceScripts disable", "EndChoiceScripts enable", "EndChoiceScripts WatchVideo", "wait 1.1", "EndChoiceScripts WatchVideo", "wait 3.5");
		Assert.Equal(1, Count("ad shown: unity ads default"));
		Assert.Equal(2, Count("PlayMaker event continue to GamePlayManager (FSM)"));
		// After a watched video, the next opening hides the video button and WatchVideo shows no
		// further ad.
		game.Run("EndChoiceScripts disable", "EndChoiceScripts enable", "wait 1.1", "EndChoiceScripts WatchVideo", "wait 3.5");
		Assert.False(choice.VideoBtn.gameObject.activeSelf);
		Assert.Equal(1, Count("ad shown: unity ads default"));
	}

	[Fact]
	public void ContinuePriceRisesEachBuyAndIsPaidFromThePouchFirst()
	{
		using var game = new TestGame();
		var choice = TestGame.Get<EndChoiceScripts>();
		game.Run("DataManager startrun", "DataManager ItemRecieved 1", "DataManager ItemRecieved 1", "EndChoiceScripts enable");
		// The first continue takes 50 of the 500, leaving 450, and the price rises to 105.
		game.Run("EndChoiceScripts BuyContinue");
		Assert.Equal(450, InventorySystem.Instance.Gold);
		Assert.Equal(105, Run.CurrentEndGold);
		// Against 104 gold, the 105 price takes all 104 and 1 of the run's 2 gold, and the next
		// price is 220.
		InventorySystem.Instance.Gold = 104;
		game.Run("EndChoiceScripts BuyContinue");
		Assert.Equal(0, InventorySystem.Instance.Gold);
		Assert.Equal(1, Run.GoldCollected);
		Assert.Equal(220, Run.CurrentEndGold);
		Assert.Equal(2, Count("PlayMaker event continue to GamePlayManager (FSM)"));

		// 220 against the 1 gold left fails: the gold modal shows the 219 short, the end pause
		// holds and no continue is sent; closing the modal ends the pause, and a new run resets
		// the price to 50.
		game.Run("EndChoiceScripts BuyContinue");
		Assert.Equal("Only 219 to continue!", choice.remainingText.text);
		Assert.True(GoldModal.Instance.Modal.activeSelf);
		Assert.True(GameScene.Data.endpause);
		Assert.Equal(2, Count("PlayMaker event continue to GamePlayManager (FSM)"));
		game.Run("GoldModal ShowModal false");
		Assert.False(GameScene.Data.endpause);
		game.Run("DataManager startrun");
		Assert.Equal(50, Run.CurrentEndGold);
	}

	[Fact]
	public void EndScreenShowsTheRunItsAwardsAndANewBest()
	{
		using var game = new TestGame();
		var end = TestGame.Get<endgamescripts>();
		InventorySystem.Instance.EquippedArmor = 6;
		game.Run("DataManager startrun");
		for (int i = 0; i < 5; i++) game.Run("DataManager EnemyKill 4");
		// Armor 6, five kills, two loot items and a villager over 90 s fill the end screen.
		game.Run("ActiveRunData AddLoot 3", "ActiveRunData AddLoot 5", "DataManager SaveVillager", "wait 90", "DataManager endrun 100", "endgamescripts enable", "wait 0.04");
		// At first the screen shows gold less the bonus gold and the pre-bonus score with
		// thousands separators, the earlier best of 0, and 90 s as "1.5 min"; after 1 s the
		// figures include the bonuses.
		Assert.Equal((Run.GoldCollected - Run.GoldBonus).ToString(), end.GoldCount.text);
		Assert.Equal(Run.PreBonusScore.ToString("#,##0"), end.Score.text);
		Assert.True(Run.Score >= Run.PreBonusScore + 100 && Run.GoldBonus > 0);
		Assert.Equal("0", end.HighScore.text);
		Assert.Equal("1.5 min", end.RunTime.text);
		Assert.Equal("5", end.Chain.text);
		Assert.Equal(3, end.AwardContainer.childCount);
		Assert.Equal("You saved 1 Villager", Text(end.AwardContainer.GetChild(2), "Desc"));
		var modal = end.lootModal.GetComponent<lootmodal>();
		Assert.True(modal.loot.activeSelf);
		game.Run("wait 1");
		Assert.Equal(Run.GoldCollected.ToString(), end.GoldCount.text);
		Assert.Equal(Run.Score.ToString("#,##0"), end.Score.text);
		// At 4.5 s the loot modal shows the villager and the new-best flag is still unset; at 6.5
		// s the villager is gone, the flag is set and the share panel shows the sprite named for
		// PHOTOID.
		game.Run("wait 3.5");
		Assert.True(modal.villager.activeSelf);
		Assert.False(end.GetComponent<Animator>().GetBool("newhigh"));
		game.Run("wait 2");
		Assert.False(modal.villager.activeSelf);
		Assert.True(end.GetComponent<Animator>().GetBool("newhigh"));
		Assert.True(end.SharePanel.activeSelf);
		Assert.Equal("sp" + end.PHOTOID, end.SharePanel.GetComponent<highscorepanel>().ShareImage.sprite.name);

		// A 45 s run with no kills, loot or villager shows "45 sec" and no awards.
		game.Run("endgamescripts disable", "DataManager startrun", "wait 45", "DataManager endrun 100", "endgamescripts enable", "wait 0.04");
		Assert.Equal("45 sec", end.RunTime.text);
		Assert.Equal(0, end.AwardContainer.childCount);
	}

	[Fact]
	public void QuestCountsTheRunPaysItsRewardAndOpensTheNext()
	{
		using var game = new TestGame();
		game.Run("DataManager startrun", "DataManager endrun 100", "wait 1.1"); // a new install holds quests back until the first run
		// Three kills of enemy 2 count toward Defeat 10 Skeleton Warriors, shown as 3/10 = 0.3 in
		// the pause menu's quest window.
		game.Run("DataManager startrun", "DataManager EnemyKill 2", "DataManager EnemyKill 2", "DataManager EnemyKill 2", "DataManager endrun 100",
			"endgamescripts enable", "wait 0.1", "endgamescripts disable", "DataManager startrun", "DataManager ButtonPause");
		var window = GameScene.Data.Questwindow.GetComponent<QuestWindow>();
		Assert.Equal("Defeat 10 Skeleton Warriors", window.desc.text);
		Assert.Equal(0.3f, window.progress.fillAmount, 3);
		game.Run("DataManager AbandonRun");
		// Seven more kills bring the quest to 10, so the run's end pays loot 3's reward plus the
		// quest's 100 and saves the quest as passed.
		for (int i = 0; i < 7; i++) game.Run("DataManager EnemyKill 2");
		int gold = InventorySystem.Instance.Gold + LootItems.Instance.ReturnItem(3).Reward;
		game.Run("ActiveRunData AddLoot 3", "DataManager endrun 100", "wait 1");
		Assert.Equal(gold + 100, InventorySystem.Instance.Gold);
		Assert.Contains("\"Passed\": true", File.ReadAllText(Path.Combine(game.Dir, "Achievements.jo")));
		game.Run("endgamescripts enable", "wait 2.1"); // the loot's entry first, then the quest's
		var quest = TestGame.Get<endgamescripts>().lootModal.GetComponent<lootmodal>().quest.GetComponent<LootAward>();
		Assert.True(quest.gameObject.activeSelf);
		Assert.Equal("Defeat 10 Skeleton Warriors", quest.Desc.text);
		Assert.Equal("+100", quest.Award.text);
		// The quest that opens next is Run 500 meters.
		Assert.Equal("Run 500 meters", AchievementManager.Instance.ReturnCurrentAchievement().Description);
	}

	[Fact]
	public void QuestCountsEachRunOnceWithTheRunsFinalFigures()
	{
		using var game = new TestGame();
		game.Run("DataManager startrun", "DataManager endrun 100", "wait 1.1");
		foreach (int quest in new[] { 0, 1 }) // 3 kills of enemy 2; a distance of 50
		{
			// Setting CurrentAch picks the quest directly; opening the end screen after endrun
			// must not count the run again, so each count equals one run's figure: 3 kills or 50
			// distance.
			AchievementManager.Instance.CurrentAch = quest;
			game.Run("DataManager startrun", "DataManager EnemyKill 2", "DataManager EnemyKill 2", "DataManager EnemyKill 2", "DataManager endrun 100",
				"endgamescripts enable", "wait 0.1", "endgamescripts disable");
			Assert.Equal(quest == 0 ? 3 : 50, AchievementManager.Instance.MyAchievements[quest].CurrentCount);
		}
	}
}
