using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartTests
{
	[Fact]
	public void FirstLaunchCreatesTheSaveAndTheNextLaunchLoadsIt()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		try
		{
			Commands first = Launch();
			Assert.Equal("Complete", FirstLoadCheck.Instance.lbl.text);
			Assert.True(FirstLoadCheck.Instance.loader.value > 0.9f);
			Assert.True(DataManager.Instance.firstrun);
			foreach (string file in new[] { "History.jo", "Inventory.jo", "Options.jo", "Loot.jo", "Achievements.jo", "Misc.jo" })
				Assert.True(File.Exists(Path.Combine(dir, file)), file);
			int gold = ((StartingData)Resources.Load("StartingData")).Inventory.Gold;
			Assert.Equal(gold.ToString("#,##0"), ShownGold(first));
			Run(first, "ScreenManager SwitchScreen 1", "key G", "wait 0.1", "ShopScripts SaveData", "quit");
			Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error"));

			Commands second = Launch();
			Assert.False(DataManager.Instance.firstrun);
			Assert.Equal((gold + 100).ToString("#,##0"), ShownGold(second));
			Run(second, "DataManager startrun", "wait 5", "DataManager endrun 100", "quit");
			Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error"));
		}
		finally
		{
			GameWebServer.Stop();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		}
	}

	static Commands Launch()
	{
		EngineHost.Reset();
		EngineHost.Echo = false;
		GameScene.Built = false;
		Start.Boot();
		return new Commands();
	}

	static void Run(Commands commands, params string[] lines)
	{
		foreach (string line in lines) commands.Run(line);
	}

	/// <summary>The main menu's gold bar, once the menu opens.</summary>
	static string ShownGold(Commands commands)
	{
		Run(commands, "ScreenManager SwitchScreen 0");
		return GameScene.Data.GoldText2.text;
	}
}
