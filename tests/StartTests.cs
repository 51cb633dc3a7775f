using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartTests
{
	[Fact]
	public void FirstLaunchCreatesTheSaveAndTheNextLaunchLoadsIt()
	{
		using var game = new TestGame();
		Assert.Equal("Complete", FirstLoadCheck.Instance.lbl.text);
		Assert.True(FirstLoadCheck.Instance.loader.value > 0.9f);
		Assert.True(DataManager.Instance.firstrun);
		foreach (string file in new[] { "History.jo", "Inventory.jo", "Options.jo", "Loot.jo", "Achievements.jo", "Misc.jo" })
			Assert.True(File.Exists(Path.Combine(game.Dir, file)), file);
		int gold = ((StartingData)Resources.Load("StartingData")).Inventory.Gold;
		Assert.Equal(gold.ToString("#,##0"), ShownGold(game));
		game.Run("ScreenManager SwitchScreen 1", "key G", "wait 0.1", "ShopScripts SaveData", "quit");
		Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error"));

		game.Launch();
		Assert.False(DataManager.Instance.firstrun);
		Assert.Equal((gold + 100).ToString("#,##0"), ShownGold(game));
		game.Run("DataManager startrun", "wait 5", "DataManager endrun 100", "quit");
		Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error"));
	}

	/// <summary>The main menu's gold bar, once the menu opens.</summary>
	static string ShownGold(TestGame game)
	{
		game.Run("ScreenManager SwitchScreen 0");
		return GameScene.Data.GoldText2.text;
	}
}
