/*
 * Runs the shops, purchases, bonus, stats, story book, settings, item screens, modals and saves
 * through the same TestGame command harness. Most tests set state directly on singletons such as
 * InventorySystem, RunHistory, LootItems and DataManager, send UI commands and then check labels,
 * active flags and the ES2 files written. Real-money purchases are refused in this environment, so
 * gold or multipliers come only from Unibiller.CompletePurchaseForTest. Tests that relaunch check
 * that the saved files restore the same values.
 */
using System;
using System.Linq;
using Unibill;
using UnityEngine;
using Xunit;

// The shops, gold purchases, daily bonus, stats, story book, settings, item screens and modals
// through the start's scene, and the rules they rest on.
[Collection("engine")]
public class ShopTests
{
	/// <summary>
	/// Properties rather than fields, so each use reads Instance again and, after game.Launch,
	/// returns the new launch's object.
	/// </summary>
	static InventorySystem Inv { get { return InventorySystem.Instance; } }
	static DataManager Data { get { return GameScene.Data; } }

	/// <summary>
	/// Substring match, used for PlayMaker event lines and others whose full text isn't asserted.
	/// </summary>
	static bool Printed(string s) { return EngineHost.Lines.Any(l => l.Contains(s)); }

	[Fact]
	public void ArmorShopShowsBuysAndCloses()
	{
		using var game = new TestGame();
		EngineHost.CallMethod(Inv, "Start", null, false); // the inventory's Start after the save's load keeps the armor table
		// A new game starts with 500 gold and armor 1 equipped. LoadData marks armor 1 with a
		// check and shows armor 3 in chains.
		game.Run("ScreenManager SwitchScreen 1", "wait 0.1", "ShopScripts LoadData");
		var shop = ShopScripts.Instance;
		Assert.Equal("500", shop.GoldCount.text);
		Assert.Equal("Light Armor", shop.CharacterTitle.text);
		Assert.Equal(new[] { "Lvl 0", "100" }, new[] { shop.RunesLvl.text, shop.RunesPrice.text });
		var first = shop.Char01.GetComponent<ShopArmorButton>();
		var third = shop.Char03.GetComponent<ShopArmorButton>();
		Assert.True(first.Check.activeSelf && !first.chains.activeSelf);
		Assert.True(!third.Check.activeSelf && third.chains.activeSelf);
		// The description and the LOADNEWCHAR event only appear after a short delay.
		game.Run("wait 0.3");
		Assert.Equal("Blinding Light of Devastation!", shop.DescText.text);
		Assert.True(Printed("LOADNEWCHAR") && shop.OwnedButton.activeSelf);

		// Armor 3 costs 2,000, so buying it with 500 opens the gold modal and charges nothing.
		game.Run("ShopArmorButton#3 SelectCharacter", "wait 0.3", "ShopScripts BuyArmor");
		Assert.True(shop.Character3.activeSelf && shop.BuyButton.activeSelf);
		Assert.Equal("2,000", third.Cost.text);
		Assert.True(GoldModal.Instance.IsOpen);
		Assert.Equal(500, Inv.Gold);

		// 2600 - 2000 = 600. AllArmors is zero-based, so index 2 is armor 3, which also becomes
		// the equipped armor.
		Inv.Gold = 2600;
		game.Run("ShopScripts BuyArmor", "wait 0.1");
		Assert.Equal(600, Inv.Gold);
		Assert.True(Inv.AllArmors[2].Owned && Inv.EquippedArmor == 3 && third.Check.activeSelf);
		Assert.Equal("600", shop.GoldCount.text);
		// The purchase is already written to Inventory.jo without any wait.
		Assert.Equal(600, ES2.Load<Inventory>("Inventory.jo").Gold);
		// Closing plays out over time: the shop is still active at 0.2 seconds and gone by 0.5,
		// when the main gold text shows the new total.
		game.Run("ShopScripts CloseWindow", "wait 0.2");
		Assert.True(shop.gameObject.activeSelf);
		game.Run("wait 0.3");
		Assert.False(shop.gameObject.activeSelf);
		Assert.Equal("600", Data.GoldText2.text);
	}

	[Fact]
	public void UpgradesAreBoughtUpToTheMaximum()
	{
		using var game = new TestGame();
		Inv.Gold = 10000;
		game.Run("PowerUpShop enable", "wait 0.1");
		var rows = PowerUpShop.Instance.objs.Select(o => o.GetComponent<PowerUpBtn>()).ToArray();
		Assert.Equal(7, rows.Length);
		Assert.Equal(new[] { "Gold", "More frequent gold appears", "100" }, new[] { rows[0].ItemTitle.text, rows[0].ItemDesc.text, rows[0].ItemCost.text });
		// Row 1 is gold: level 0 to 1, gold 10000 - 100 = 9900, and the next price doubles to 200.
		game.Run("PowerUpShop BuyUpgrade 1");
		Assert.Equal(new[] { 1, 200, 9900 }, new[] { Inv.CurrentGoldLevel, Inv.CurrentGoldCost, Inv.Gold });
		Assert.Equal("200", rows[0].ItemCost.text);
		Assert.True(rows[0].Crit1.color == Color.white && PowerUpShop.Instance.GetComponent<MainGoldUpdate>().GoldText.text == "9,900");
		Assert.True(Printed("BACKTOIDLE to Prisalia"));
		// The save to Inventory.jo lands after a 0.1-second wait.
		game.Run("wait 0.1");
		Assert.Equal(9900, ES2.Load<Inventory>("Inventory.jo").Gold);
		// Four more buys reach the cap, where the price shows "---" and the buy button gives way
		// to MaxedOut.
		for (int i = 0; i < 4; i++) game.Run("PowerUpShop BuyUpgrade 1");
		Assert.Equal("---", rows[0].ItemCost.text);
		Assert.True(rows[0].MaxedOut.activeSelf && !rows[0].BuyButton.activeSelf);
		// Health costs more than 50 gold, so the buy opens the gold modal and the level stays 0.
		Inv.Gold = 50;
		game.Run("PowerUpShop BuyUpgrade 2");
		Assert.True(GoldModal.Instance.IsOpen);
		Assert.Equal(0, Inv.CurrentHealthLevel);
		Inv.Gold = 10000;
		// With MaxHealthLevel 1, the second of two buys is refused.
		Inv.MaxHealthLevel = 1;
		game.Run("PowerUpShop BuyUpgrade 2", "PowerUpShop BuyUpgrade 2");
		Assert.Equal(1, Inv.CurrentHealthLevel); // health has a cap of its own
		Inv.Gold = 50;

		// Group 1 is the upgrade tab, and entry 4 is the magnet.
		game.Run("ScreenManager SwitchScreen 1", "wait 0.1", "ShopScripts LoadData", "ItemTabGroups SetGroup 1", "ItemTabGroups ShowDesc 4");
		var tabs = ItemTabGroups.Instance;
		Assert.True(tabs.UpgradeGroup[0].activeSelf && !tabs.CharGroup[0].activeSelf && !tabs.GoldGroup[0].activeSelf);
		Assert.Equal("Extends magnet time", tabs.DescText.text);
		// Gold is already capped from above, so the tab answers with text instead of opening the
		// modal.
		game.Run("ItemTabGroups BuyUpgrade 1");
		Assert.Equal("No upgrades available", tabs.DescText.text);
		game.Run("ItemTabGroups BuyUpgrade 4");
		Assert.Equal("Not Enough Gold", tabs.DescText.text);
		// 150 - 100 = 50 and magnet level 1 at a next price of 200, shown on the shop labels as
		// well.
		Inv.Gold = 150;
		game.Run("ItemTabGroups BuyUpgrade 4");
		Assert.Equal(new[] { 1, 200, 50 }, new[] { Inv.CurrentMagnetLevel, Inv.CurrentMagnetCost, Inv.Gold });
		Assert.Equal(new[] { "Lvl 1", "200", "50" }, new[] { ShopScripts.Instance.MagnetLvl.text, ShopScripts.Instance.MagnetPrice.text, ShopScripts.Instance.GoldCount.text });
	}

	[Fact]
	public void UpgradePriceIsTheOldTimesTheIncreaseRoundedHalfToEven()
	{
		using var game = new TestGame();
		Inv.Gold = 1000;
		// Each price is multiplied by 1.5 and rounded half to even: 103 × 1.5 = 154.5 becomes 154,
		// and 101 × 1.5 = 151.5 becomes 152. ItemTabGroups entry 7 is the rune upgrade.
		Inv.CurrentGoldCost = 103;
		Inv.CostGoldInc = 1.5f;
		Inv.CurrentRuneCost = 101;
		Inv.CostRuneInc = 1.5f;
		game.Run("PowerUpShop enable", "wait 0.1", "PowerUpShop BuyUpgrade 1", "ScreenManager SwitchScreen 1", "wait 0.1", "ShopScripts LoadData", "ItemTabGroups BuyUpgrade 7");
		Assert.Equal(154, Inv.CurrentGoldCost);
		Assert.Equal(152, Inv.CurrentRuneCost);
		// Each buy is charged the old price: 1000 - 103 - 101 = 796.
		Assert.Equal(1000 - 103 - 101, Inv.Gold);
	}

	[Fact]
	public void RealMoneyGoldIsRefusedUnlessATestCompletesIt()
	{
		using var game = new TestGame();
		// SKUs in Unibiller's listing order, which the indexes below rely on.
		string[] skus = Unibiller.AllPurchasableItems.Select(i => i.Id).ToArray();
		var modal = GeneralModal.Instance;
		// The loading overlay shows at once. After a frame the refusal is logged, the overlays are
		// hidden and gold is untouched.
		game.Run("ShopScripts BuyGold " + skus[1]);
		Assert.True(modal.Loading.activeSelf);
		game.Run("wait 0.1");
		Assert.True(Printed("purchase refused: " + skus[1]));
		Assert.False(modal.Loading.activeSelf || modal.FadeOBJ.activeSelf);
		Assert.Equal(500, Inv.Gold);

		// SKU 0 adds 2,000 gold, shows the congratulation text and saves exactly one receipt with
		// its ID.
		Unibiller.CompletePurchaseForTest(skus[0]);
		Assert.Equal(2500, Inv.Gold);
		Assert.StartsWith("Congratulations! You are 2,000", modal.ModalText.text);
		Assert.Equal(skus[0], ES2.Load<AllReciepts>("Transactions.jo").Reciepts.Single().ID);
		// SKU 3 grants the multiplier and marks the player as a buyer, so the gold modal no longer
		// offers the multiplier.
		Unibiller.CompletePurchaseForTest(skus[3]);
		Assert.True(Data.hasmultiplier && Data.Purchased && modal.Daimyo.activeSelf);
		Assert.False(GoldModal.Instance.Multiplier.activeSelf);

		// Restore shows loading and leaves the saved receipt list empty right away. Loading ends a
		// frame later.
		game.Run("PurchaseManager RestoreAll");
		Assert.True(modal.Loading.activeSelf);
		Assert.Empty(ES2.Load<AllReciepts>("Transactions.jo").Reciepts);
		game.Run("wait 0.1");
		Assert.False(modal.Loading.activeSelf);
	}

	[Fact]
	public void DailyBonusPaysOnceADayAndOnTheFifthRunOfANewInstall()
	{
		using var game = new TestGame();
		// On a new install the bonus panel opens only after the fifth run of six.
		for (int run = 1; run <= 6; run++)
		{
			game.Run("DataManager startrun", "wait 0.5");
			int gold = Inv.Gold;
			game.Run("DataManager endrun 10", "wait 0.5");
			Assert.Equal(run == 5, Data.BonusPanel.activeSelf);
			if (run == 5)
			{
				// The payout is between 50 and 150. The panel shows it as "+N", and the new total
				// is already saved.
				game.Run("wait 3", "dailybonus disable");
				int bonus = Inv.Gold - gold;
				Assert.InRange(bonus, 50, 150);
				Assert.Equal("+" + bonus, Data.BonusPanel.GetComponent<dailybonus>().AmountText.text);
				Assert.Equal(Inv.Gold, ES2.Load<Inventory>("Inventory.jo").Gold);
			}
		}
		// Relaunching the same day keeps the bonus unavailable.
		game.Launch();
		Assert.False(Data.CanGetBonus);
	}

	[Theory]
	[InlineData(23 * 60 + 59, false)]
	[InlineData(24 * 60 + 1, true)]
	public void BonusComesBackAfterAWholeDay(int minutesAgo, bool again)
	{
		using var game = new TestGame();
		// The last-bonus time is stored as DateTime ticks. Just under 24 hours ago gives no bonus,
		// just over gives it again.
		ES2.Save(DateTime.Now.AddMinutes(-minutesAgo).Ticks, "Misc.jo?tag=lastbonus");
		game.Launch();
		Assert.Equal(again, Data.CanGetBonus);
	}

	[Fact]
	public void StatsListTheHistoryKillsAndLootOnce()
	{
		using var game = new TestGame();
		RunHistory.Instance.TotalDistance = 50;
		RunHistory.Instance.Enemies.TotalKills = 1;
		RunHistory.Instance.Enemies.EnemyCollection.Single(e => e.ID == 3).Kills = 1;
		LootItems.Instance.ReturnItem(2).Owned = true;
		// Enabling twice must not add rows twice. There are 13 fixed rows with Total Kills at
		// index 12, then 4 more, one of them the Mage row that shows the kill set on enemy 3.
		game.Run("StatsSystem enable", "wait 0.1", "StatsSystem disable", "StatsSystem enable", "wait 0.1");
		var stats = StatsSystem.Instance;
		var rows = stats.Container.Cast<Transform>().Select(t => t.GetComponent<StatsItem>()).ToArray();
		Assert.Equal(13 + 4, rows.Length);
		Assert.Equal(new[] { "Distance", "50m" }, new[] { rows[0].Title.text, rows[0].Amount.text });
		Assert.Equal(new[] { "Total Kills", "1" }, new[] { rows[12].Title.text, rows[12].Amount.text });
		Assert.Contains(rows, r => r.Title.text == "Mage" && r.Amount.text == "1");
		var loot = stats.LootContainer.Cast<Transform>().Select(t => t.GetComponent<LootObject>()).ToArray();
		// All 16 loot items are listed. Owned icons are white and unowned ones black.
		Assert.Equal(16, loot.Length);
		LootObject owned = loot.Single(l => l.item.ID == 2), unowned = loot.First(l => l.item.ID != 2);
		Assert.True(owned.Icon.color == Color.white && unowned.Icon.color == Color.black);
		// Pressing an owned item shows its name, and an unowned one shows "???".
		owned.ItemPress();
		Assert.Equal(owned.item.Name, stats.ItemName.text);
		unowned.ItemPress();
		Assert.Equal("???", stats.ItemName.text);
	}

	[Fact]
	public void StoryBookCountsPagesAndLocksUnownedOnes()
	{
		using var game = new TestGame();
		// Armor 3 (index 2) plus the starting armor gives "2/6".
		Inv.AllArmors[2].Owned = true;
		game.Run("StoryBook enable");
		var book = TestGame.Get<StoryBook>();
		Assert.Equal("2/6 Pages Collected", book.PageCount.text);
		Assert.True(book.MainPage.activeSelf && book.Legend.activeSelf && !book.Contents.activeSelf);
		// On the contents page, page 3 links with the check sprite because armor 3 is owned, and
		// page 2 with the lock.
		game.Run("StoryBook ShowStory");
		var contents = StoryContents.Instance;
		Assert.True(book.Contents.activeSelf && book.Page1.GetComponent<StoryPage>().Content.activeSelf);
		Assert.Same(contents.Check, contents.p3.GetComponent<StoryLink>().img.sprite);
		Assert.Same(contents.Lock, contents.p2.GetComponent<StoryLink>().img.sprite);
		// Showing a page hides page 1. The unowned page 2 shows its Locked object.
		game.Run("StoryContents ShowPage 3");
		Assert.True(book.Page3.GetComponent<StoryPage>().Content.activeSelf && !book.Page1.activeSelf);
		game.Run("StoryContents ShowPage 2");
		Assert.True(book.Page2.GetComponent<StoryPage>().Locked.activeSelf);
		game.Run("StoryBook ShowToys");
		Assert.True(book.ToysLeft.activeSelf && !book.Contents.activeSelf);
	}

	[Fact]
	public void SettingsAreAppliedSavedAndLoadedBack()
	{
		using var game = new TestGame();
		var options = OptionsManager.Instance;
		// The clicks show the toggle order: #1 is music, #2 effects and #3 notifications. Each
		// click is applied and written to Options.jo at once.
		game.Run("Toggle#3 Click", "Toggle#1 Click");
		Assert.Equal(0, AudioManager.Instance.BackgroundMaxVolume);
		Assert.Equal(new[] { 0f, 1f }, new[] { ES2.Load<Options>("Options.jo").BGVolume, ES2.Load<Options>("Options.jo").FXVolume });
		Assert.False(ES2.Load<Options>("Options.jo").AllowNotifications);
		// Music back on and effects off, then a relaunch must restore exactly that.
		game.Run("Toggle#1 Click", "Toggle#2 Click", "quit");
		game.Launch();
		options = OptionsManager.Instance;
		Assert.Equal(new[] { 1f, 0f }, new[] { options.BGVolume, options.FXVolume });
		Assert.Equal(0, AudioManager.Instance.FXMaxVolume);
		Assert.True(options.mutemusic.isOn && !options.mutefx.isOn && !options.notifications.isOn);
		game.Run("settingsCheck enable");
		Assert.False(TestGame.Get<settingsCheck>().logout.activeSelf);
		// Logged in directly. The panel is re-enabled because the logout button only updates on
		// enable.
		FB.Login("", null);
		game.Run("wait 0.5", "settingsCheck disable", "settingsCheck enable", "settingsCheck OpenURL http://127.0.0.1/help");
		Assert.True(TestGame.Get<settingsCheck>().logout.activeSelf);
		Assert.True(Printed("OpenURL: http://127.0.0.1/help"));
	}

	[Fact]
	public void ItemScreensListConfirmAndGiveItems()
	{
		using var game = new TestGame();
		var manager = TestGame.Get<InventoryManager>();
		// Six buttons label each item as equipped, owned, a gold price or a real-money price.
		game.Run("InventoryManager PopulateList", "wait 0.1");
		var buttons = manager.ListObject.Cast<Transform>().Select(t => t.GetComponent<ItemButton>()).ToArray();
		Assert.Equal(new[] { "Equipped", "500", "$0.99", "Equipped", "Owned", "4000" }, buttons.Select(b => b.ObjectCost.text));
		// Clicking item 2 stores its ID and requested state 2 in the FSM and sends RUNSWITCH.
		game.Run("ItemButton#2 ClickButton");
		var fsm = manager.GetComponent<PlayMakerFSM>().FsmVariables;
		Assert.Equal(new[] { 2, 2 }, new[] { fsm.GetFsmInt("SelectedItemID").Value, fsm.GetFsmInt("RequestedState").Value });
		Assert.True(Printed("RUNSWITCH to InventoryManager"));
		// With 1200 gold, the confirm screen shows cost 500 and 700 remaining.
		game.Run("set globals GoldCount 1200", "ItemConfirm enable", "ItemRecieved enable", "SingleItemDisplay enable", "wait 0.1", "ItemConfirm SetData");
		Assert.Equal("Cost: 500", TestGame.Get<ItemConfirm>().ObjectCost.text);
		Assert.Equal(700, TestGame.Get<ItemConfirm>().GetComponent<PlayMakerFSM>().FsmVariables.GetFsmInt("RemainingGold").Value);
		// After receiving, global gold is 700, and item 3 is the only equipped item of type 0.
		game.Run("ItemRecieved SetData", "set globals SelectedItem 3", "ItemRecieved SetData");
		Assert.Equal(700, PlayMakerGlobals.Instance.Variables.GetFsmInt("GoldCount").Value);
		Assert.Equal(new[] { 3 }, manager.ItemList.Where(i => i.ItemTypeID == 0 && i.Equipped).Select(i => i.ID));
		var single = TestGame.Get<SingleItemDisplay>();
		// With 700 gold, item 6 shows the gold button instead of buy. The owned item 5 offers
		// equip.
		game.Run("SingleItemDisplay SetGold 700", "SingleItemDisplay SetData 6");
		Assert.True(single.GoldButton.activeSelf && !single.BuyButton.activeSelf);
		game.Run("SingleItemDisplay SetData 5");
		Assert.True(single.EquipButton.activeSelf);
	}

	[Fact]
	public void ScreensSwitchWithTheirAnimationsAndModalsTellTheirListeners()
	{
		using var game = new TestGame();
		var screens = ScreenManager.Instance;
		GameObject stats = TestGame.Get<StatsSystem>().gameObject, book = TestGame.Get<StoryBook>().gameObject;
		// Screen ids are looked up by UI element, so the test doesn't depend on their order.
		string toBook = "ScreenManager SwitchScreen " + screens.AllScreens.Single(x => x.UIElement == book).id;
		// A switch during the exit animation leaves stats active with introExit set and the book
		// not yet shown.
		game.Run("ScreenManager SwitchScreen " + screens.AllScreens.Single(x => x.UIElement == stats).id, "wait 0.1", toBook, "wait 0.2");
		Assert.True(stats.GetComponent<Animator>().GetBool("introExit") && stats.activeSelf && !book.activeSelf);
		// Once the animation finishes, stats is hidden and the book plays its intro.
		game.Run("wait 0.2", toBook, "wait 0.5");
		Assert.True(!stats.activeSelf && book.activeSelf && book.GetComponent<Animator>().GetBool("intro"));
		// GotoGame sends OutOfMenu to the Menu FSM and GotoGame to the Main FSM.
		game.Run("StateManagerScripts GotoGame");
		Assert.True(Printed("OutOfMenu to StateManagerScripts (Menu)") && Printed("GotoGame to StateManagerScripts (Main)"));

		bool? gold = null;
		int closed = 0;
		GoldModal.ModalChanged += b => gold = b;
		GeneralModal.ClosedModal += () => closed++;
		var goldModal = GoldModal.Instance;
		game.Run("GoldModal ShowModal true");
		// Opening reports true to ModalChanged and, for a player without a multiplier, offers it
		// with the AQ text.
		Assert.True(gold == true && goldModal.Multiplier.activeSelf && goldModal.AQText.activeSelf && !goldModal.SupportText.activeSelf);
		Data.hasmultiplier = Data.MadeAQWLink = true;
		// With the multiplier and the AQW link flags set, reopening shows support and the Daimyo
		// text and hides the multiplier and link button.
		game.Run("GoldModal ShowModal false", "GoldModal ShowModal true");
		Assert.True(!goldModal.Multiplier.activeSelf && goldModal.SupportText.activeSelf && goldModal.DaimyoPanelText.activeSelf && !goldModal.LinkButton.activeSelf);
		game.Run("GoldModal ShowModal false");
		Assert.True(gold == false && !goldModal.Modal.activeSelf);
		var modal = GeneralModal.Instance;
		game.Run("GeneralModal ShowModal Hello", "GeneralModal ShowDaimyo");
		Assert.True(modal.Modal.activeSelf && modal.Daimyo.activeSelf && modal.ModalText.text == "Hello");
		game.Run("GeneralModal HideModal");
		// HideModal hides the fade, text and Daimyo panels and raises ClosedModal once.
		Assert.True(!modal.FadeOBJ.activeSelf && !modal.Modal.activeSelf && !modal.Daimyo.activeSelf && closed == 1);
	}

	[Fact]
	public void SavesLoadBackEqualWithLootSpritesFoundByName()
	{
		using var game = new TestGame();
		Inv.Gold = 1234;
		Inv.CurrentRuneLevel = 2;
		Inv.AllArmors[4].Owned = true;
		RunHistory.Instance.TotalDistance = 77;
		RunHistory.Instance.HighScore = 999;
		LootItems.Instance.ReturnItem(5).Owned = true;
		Data.RuneCount = 3;
		// SaveData 0 plus a one-second wait writes the state. The purchase is saved separately
		// before quit.
		game.Run("DataManager SaveData 0", "wait 1");
		Unibiller.CompletePurchaseForTest(Unibiller.AllPurchasableItems[3].Id);
		game.Run("quit");
		game.Launch();
		Assert.Equal(new[] { 1234, 2, 77, 999, 3 }, new[] { Inv.Gold, Inv.CurrentRuneLevel, RunHistory.Instance.TotalDistance, RunHistory.Instance.HighScore, Data.RuneCount });
		Assert.True(Inv.AllArmors[4].Owned && Data.hasmultiplier && Data.Purchased);
		Assert.True(LootItems.Instance.ReturnItem(5).Owned && !LootItems.Instance.ReturnItem(6).Owned);
		var loot = Data.GetComponent<LootItems>();
		// Loot IDs start at 1 and index the component's sprite list, so each loaded item must hold
		// the very same sprite object.
		Assert.All(LootItems.Instance.ReturnCollection().Items, i => Assert.Same(loot.Items[i.ID - 1], i.sprite));
	}
}
