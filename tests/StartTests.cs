/*
 * Drives the game through TestGame, which boots on a temporary data folder and runs text commands
 * in order, then checks the scene, the saved files and EngineHost.Lines, the collected output. One
 * test launches twice on the same folder, so gold earned before the first quit must show after the
 * second boot. The other checks that rewards needing a purchase, and a command with a bad
 * argument, are each refused while later commands still run.
 */
using System.IO;
using System.Linq;
using Unibill;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the engine collection run one at a time; TestGame sets process-wide environment
/// variables and the engine is reached through static members.
/// </summary>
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
		// On the shop screen the G key adds 100 gold; SaveData writes it out before quit, and the
		// second launch looks for that sum.
		game.Run("ScreenManager SwitchScreen 1", "key G", "wait 0.1", "ShopScripts SaveData", "quit");
		Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error"));

		// Launch boots again on the same Dir, so the save is found, firstrun turns false and the
		// menu shows the start gold plus 100.
		game.Launch();
		Assert.False(DataManager.Instance.firstrun);
		Assert.Equal((gold + 100).ToString("#,##0"), ShownGold(game));
		game.Run("DataManager startrun", "wait 5", "DataManager endrun 100", "quit");
		Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error"));
	}

	[Fact]
	public void CommandsRefuseAPurchasesRewardsAndABadArgumentAndGoOn()
	{
		using var game = new TestGame();
		var inv = InventorySystem.Instance;
		int gold = inv.Gold;
		game.Run("PurchaseManager AwardGold " + Unibiller.AllPurchasableItems[1].Id, "DataManager GotMultiplier", "SingleItemDisplay InitItem 3");
		// Both reward commands give the same refusal, hence two matches; the InitItem line fails
		// as a bad command instead.
		Assert.Equal(2, EngineHost.Lines.Count(l => l.EndsWith(": the item must be bought (PurchaseManager BuyGold)")));
		Assert.Contains(EngineHost.Lines, l => l.StartsWith("Bad command: SingleItemDisplay InitItem 3"));
		Assert.True(inv.Gold == gold && !DataManager.Instance.hasmultiplier && !DataManager.Instance.Purchased);
		// The refusals also left nothing saved under the multiplier and purchased tags.
		Assert.False(ES2.Load<bool>("Misc.jo?tag=multiplier") || ES2.Load<bool>("Misc.jo?tag=purchased"));
		game.Run("ScreenManager SwitchScreen 1", "key G", "wait 0.1");
		Assert.Equal(gold + 100, inv.Gold);
	}

	/// <summary>The main menu's gold bar, once the menu opens.</summary>
	static string ShownGold(TestGame game)
	{
		game.Run("ScreenManager SwitchScreen 0");
		return GameScene.Data.GoldText2.text;
	}
}
