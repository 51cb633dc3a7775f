// The game scene's shops, stats, story book, settings toggles, daily bonus, item screens and screen
// states.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	/// <summary>
	/// Needs screen 1 and GoldText2 from BuildScreens, BonusPanel from BuildHud and the inventory
	/// from BuildData; it runs after BuildRunScreens, so its two AddScreen calls come after the
	/// continue and end screens.
	/// </summary>
	static partial void BuildShopScreens()
	{
		BuildArmorShop();
		BuildPowerUpShop();
		BuildStats();
		BuildStoryBook();
		BuildSettings();
		// The daily bonus lives on the HUD's inactive BonusPanel, with its amount text inside.
		Data.BonusPanel.AddComponent<dailybonus>().AmountText = Add<Text>("AmountText", Data.BonusPanel);
		BuildItemScreens();
		var states = Add<StateManagerScripts>("StateManagerScripts", null);
		// Two FSMs on one object, told apart only by FsmName.
		states.gameObject.AddComponent<PlayMakerFSM>().FsmName = "Menu";
		states.gameObject.AddComponent<PlayMakerFSM>().FsmName = "Main";
	}

	// Screen 1: the armor shop with its six armor buttons, the seven upgrade rows and the tabs (armors, upgrades, gold).
	static void BuildArmorShop()
	{
		// Index 1 is the shop because BuildScreens registered it second.
		SingleScreen screen = Screens.AllScreens[1];
		screen.HasIntroAnim = true;
		// An intro trigger but no exit animation, unlike AnimatedScreen.
		screen.IntroTrigger = "intro";
		GameObject g = screen.UIElement;
		var shop = g.GetComponent<ShopScripts>();
		g.AddComponent<Animator>();
		shop.LightShaft = Add<ParticleSystem>("LightShaft", g);
		shop.bgsprite = Add<SpriteRenderer>("Background", g);
		shop.CharacterTitle = Add<Text>("CharacterTitle", g);
		shop.DescText = Add<Text>("DescText", g);
		shop.BonusText = Add<Text>("BonusText", g);
		shop.BuyButton = Label("BuyButton", g, "Buy");
		shop.OwnedButton = Label("OwnedButton", g, "Owned");
		shop.cam1 = Obj("cam1", g);
		shop.cam2 = Obj("cam2", g);
		shop.BattleCam = Obj("BattleCam", g);
		var models = new GameObject[6];
		var sprites = new Sprite[6];
		var buttons = new Button[6];
		GameObject chars = Obj("Characters", g);
		// For i = 0 the loop makes Character1, sprite ShopBG1 and a button with ID 1, so IDs 1 to
		// 6 line up with the numbered shop fields below.
		for (int i = 0; i < 6; i++)
		{
			models[i] = Obj("Character" + (i + 1), g);
			sprites[i] = new Sprite { name = "ShopBG" + (i + 1) };
			// All six buttons share one object name, so only ID tells them apart.
			var b = Add<ShopArmorButton>("ShopArmorButton", chars);
			b.Shop = shop;
			b.ID = i + 1;
			b.gameObject.AddComponent<Image>();
			buttons[i] = b.gameObject.AddComponent<Button>();
			// The cost text sits inside the button's BuyButton child; the owned, locked and
			// selected marks are label texts.
			b.BuyButton = Obj("BuyButton", b.gameObject);
			b.Cost = Add<Text>("Cost", b.BuyButton);
			b.OwnedText = Label("OwnedText", b.gameObject, "Owned");
			b.chains = Label("chains", b.gameObject, "Locked");
			b.Check = Label("Check", b.gameObject, "Selected");
		}
		// The loop's arrays are spread into the numbered fields, index i to field i+1.
		shop.Character1 = models[0]; shop.Character2 = models[1]; shop.Character3 = models[2];
		shop.Character4 = models[3]; shop.Character5 = models[4]; shop.Character6 = models[5];
		shop.sp1 = sprites[0]; shop.sp2 = sprites[1]; shop.sp3 = sprites[2];
		shop.sp4 = sprites[3]; shop.sp5 = sprites[4]; shop.sp6 = sprites[5];
		shop.Char01 = buttons[0]; shop.Char02 = buttons[1]; shop.Char03 = buttons[2];
		shop.Char04 = buttons[3]; shop.Char05 = buttons[4]; shop.Char06 = buttons[5];

		GameObject rows = Obj("Upgrades", g);
		// Each row name picks two public fields by name, so "Spc" sets SpcLvl and SpcPrice; a name
		// with no such field leaves GetField null and SetValue throws.
		foreach (string row in new[] { "Gold", "Health", "Spc", "Magnet", "Shield", "Items", "Runes" })
		{
			typeof(ShopScripts).GetField(row + "Lvl").SetValue(shop, Add<Text>(row + "Lvl", rows));
			typeof(ShopScripts).GetField(row + "Price").SetValue(shop, Add<Text>(row + "Price", rows));
		}

		// The tab groups are the character buttons, the upgrade texts and an empty gold-pack
		// object.
		var tabs = g.AddComponent<ItemTabGroups>();
		tabs.CharGroup = new List<GameObject> { chars };
		tabs.UpgradeGroup = new List<GameObject> { rows };
		tabs.GoldGroup = new List<GameObject> { Obj("GoldPacks", g) };
		tabs.DescText = Add<Text>("UpgradeDesc", g);
		tabs.Scroller = Add<ScrollRect>("Scroller", g);
		// The descriptions are fixed strings; the runes text goes in RunesGroup.
		tabs.GoldDesc = "More frequent gold appears";
		tabs.HealthDesc = "Adds extra health";
		tabs.SpecialDesc = "Extends special attack time";
		tabs.MagnetDesc = "Extends magnet time";
		tabs.ShieldDesc = "Extends shield time";
		tabs.ItemsDesc = "More frequent items appear";
		tabs.RunesGroup = "More frequent runes appear";
	}

	// The upgrades shop: a row from the PowerUpBtn prefab for each of the seven upgrades.
	static void BuildPowerUpShop()
	{
		// The row template is built in asset mode, and the mode is switched off before the shop
		// itself is made.
		EngineHost.AssetMode = true;
		var row = Add<PowerUpBtn>("PowerUpBtn", null);
		GameObject r = row.gameObject;
		row.ItemTitle = Add<Text>("ItemTitle", r);
		row.ItemDesc = Add<Text>("ItemDesc", r);
		row.ItemCost = Add<Text>("ItemCost", r);
		row.BuyButton = Obj("BuyButton", r);
		row.MaxedOut = Obj("MaxedOut", r);
		row.Crit1 = Add<Image>("Crit1", r);
		row.Crit2 = Add<Image>("Crit2", r);
		row.Crit3 = Add<Image>("Crit3", r);
		row.Crit4 = Add<Image>("Crit4", r);
		row.Crit5 = Add<Image>("Crit5", r);
		row.Icon = Add<Image>("Icon", r);
		EngineHost.AssetMode = false;

		var shop = Add<PowerUpShop>("PowerUpShop", null);
		// The shop starts inactive and is handed the template and a Collection object.
		shop.gameObject.SetActive(false);
		shop.prefab = r;
		shop.Collection = Obj("Collection", shop.gameObject).transform;
		shop.gameObject.AddComponent<MainGoldUpdate>().GoldText = Add<Text>("GoldText", shop.gameObject);
		// A second MainGoldUpdate, on GoldBarInit's object from BuildScreens, gets the main menu's
		// GoldText2.
		Data.GoldText2.transform.parent.gameObject.AddComponent<MainGoldUpdate>().GoldText = Data.GoldText2;
		shop.GoldIcon = new Sprite { name = "GoldIcon" };
		shop.HeartIcon = new Sprite { name = "HeartIcon" };
		shop.SpcIcon = new Sprite { name = "SpcIcon" };
		shop.MagIcon = new Sprite { name = "MagIcon" };
		shop.ShieldIcon = new Sprite { name = "ShieldIcon" };
		shop.ItemIcon = new Sprite { name = "ItemIcon" };
		shop.RuneIcon = new Sprite { name = "RuneIcon" };
	}

	/// <summary>An object showing a text, as a button's or a panel's label.</summary>
	static GameObject Label(string name, GameObject parent, string text)
	{
		// Returns the Text's object rather than the Text, since the fields it fills hold
		// GameObjects.
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t.gameObject;
	}

	/// <summary>A screen with an animator whose intro and exit triggers ScreenManager plays.</summary>
	static GameObject AnimatedScreen(GameObject ui)
	{
		// Every animated screen gets the same triggers and a 0.35f exit delay; its id follows
		// AddScreen's call order.
		ui.AddComponent<Animator>();
		SingleScreen screen = AddScreen(ui);
		screen.HasIntroAnim = true;
		screen.IntroTrigger = "intro";
		screen.HasExitAnim = true;
		screen.ExitTrigger = "introExit";
		screen.ExitDelay = 0.35f;
		return ui;
	}

	// The stats screen: history rows from the StatsItem prefab, the loot from the LootObject prefab.
	static void BuildStats()
	{
		// Two templates, a stats row and a loot icon, made at the root in asset mode.
		EngineHost.AssetMode = true;
		var item = Add<StatsItem>("StatsItem", null);
		item.Title = Add<Text>("Title", item.gameObject);
		item.Amount = Add<Text>("Amount", item.gameObject);
		var loot = Add<LootObject>("LootObject", null);
		loot.Icon = loot.gameObject.AddComponent<Image>();
		EngineHost.AssetMode = false;

		var stats = Panel("StatsSystem", null).AddComponent<StatsSystem>();
		// Registered as an animated screen, which gives it id 4 if the list started empty.
		AnimatedScreen(stats.gameObject);
		stats.Container = Obj("Container", stats.gameObject).transform;
		stats.LootContainer = Obj("LootContainer", stats.gameObject).transform;
		stats.ItemName = Add<Text>("ItemName", stats.gameObject);
		stats.STObject = item.gameObject;
		// STObject and LTObject are the two templates' objects.
		stats.LTObject = loot.gameObject;
	}

	// The story book: main page and legend, the contents with a link a page, six pages, the toys.
	static void BuildStoryBook()
	{
		var book = Panel("StoryBook", null).AddComponent<StoryBook>();
		GameObject b = AnimatedScreen(book.gameObject);
		book.PageCount = Add<Text>("PageCount", b);
		// The five views are labels whose text is their own name.
		book.MainPage = Label("MainPage", b, "MainPage");
		book.Legend = Label("Legend", b, "Legend");
		book.ToysLeft = Label("ToysLeft", b, "ToysLeft");
		book.ToysRight = Label("ToysRight", b, "ToysRight");
		book.Contents = Label("Contents", b, "Contents");
		// Labels are created active, so all five are hidden here.
		foreach (GameObject view in new[] { book.MainPage, book.Legend, book.ToysLeft, book.ToysRight, book.Contents }) view.SetActive(false);
		var contents = book.Contents.AddComponent<StoryContents>();
		contents.ButtonAvailable = Color.white;
		// Disabled links are opaque mid-grey.
		contents.ButtonDisabled = new Color(0.5f, 0.5f, 0.5f, 1);
		contents.Check = new Sprite { name = "Check" };
		contents.Lock = new Sprite { name = "Lock" };
		var pages = new GameObject[6];
		var links = new Button[6];
		// Each pass adds page i+1 as an inactive panel with Content and Locked labels, and one
		// link under Contents; a page and its link share the index, so p3 and Page3 belong
		// together.
		for (int i = 0; i < 6; i++)
		{
			var page = Panel("StoryPage", b).AddComponent<StoryPage>();
			page.id = i + 1;
			page.Content = Label("Content", page.gameObject, "Page " + (i + 1));
			page.Locked = Label("Locked", page.gameObject, "Locked");
			pages[i] = page.gameObject;
			var link = Add<StoryLink>("StoryLink", book.Contents);
			link.btn = link.gameObject.AddComponent<Image>();
			link.img = Add<Image>("Icon", link.gameObject);
			links[i] = link.gameObject.AddComponent<Button>();
		}
		// The book and the contents refer to the same six page objects.
		book.Page1 = contents.Page1 = pages[0];
		book.Page2 = contents.Page2 = pages[1];
		book.Page3 = contents.Page3 = pages[2];
		book.Page4 = contents.Page4 = pages[3];
		book.Page5 = contents.Page5 = pages[4];
		book.Page6 = contents.Page6 = pages[5];
		contents.p1 = links[0]; contents.p2 = links[1]; contents.p3 = links[2];
		contents.p4 = links[3]; contents.p5 = links[4]; contents.p6 = links[5];
	}

	// The settings toggles call OptionsManager, as the scene wires them.
	static void BuildSettings()
	{
		var options = Data.GetComponent<OptionsManager>();
		// Assignment, not +=, so each toggle ends up with only this handler; the new value is
		// dropped and the matching setter is called with no argument.
		options.mutemusic.onValueChanged = on => options.setmute();
		options.mutefx.onValueChanged = on => options.setmutefx();
		options.notifications.onValueChanged = on => options.setnotifications();
	}

	// The item screens: InventoryManager's list of ItemButtons from its prefab, and the confirm, received and single-item panels.
	static void BuildItemScreens()
	{
		EngineHost.AssetMode = true;
		var button = Add<ItemButton>("ItemButton", null);
		GameObject p = button.gameObject;
		// In the template the owned and equipped marks start inactive.
		button.OwnedObject = Panel("OwnedObject", p);
		button.EquippedObject = Panel("EquippedObject", p);
		button.ObjectName = Add<Text>("ObjectName", p);
		button.ObjectDesc = Add<Text>("ObjectDesc", p);
		button.ObjectCost = Add<Text>("ObjectCost", p);
		EngineHost.AssetMode = false;

		var manager = Add<InventoryManager>("InventoryManager", null);
		GameObject g = manager.gameObject;
		g.AddComponent<PlayMakerFSM>();
		manager.ItemButtonObject = p;
		manager.ListObject = Obj("ListObject", g).transform;
		// Shares the InventorySystem that BuildData made, so the manager and Data see one
		// inventory.
		manager.inv = Data.INVSYS;
		// Type 0 items set GoldAugment and type 1 items set HealthAugment; a positive real price
		// marks an item as real-money, as the Gold Ring's 0.99 does.
		manager.ItemList = new List<InventoryItem>
		{
			ShopItem(1, "Copper Ring", 0, 0, 0, true, true, 1, 0),
			ShopItem(2, "Silver Ring", 0, 500, 0, false, false, 1.25f, 0),
			ShopItem(3, "Gold Ring", 0, 0, 0.99f, false, false, 1.5f, 0),
			ShopItem(4, "Leather Vest", 1, 0, 0, true, true, 0, 0),
			ShopItem(5, "Chain Mail", 1, 1500, 0, true, false, 0, 1),
			ShopItem(6, "Plate Armor", 1, 4000, 0, false, false, 0, 2),
		};

		// The confirm, received and single-item panels are inactive children of the manager's
		// object, and each points back to it.
		var confirm = Panel("ItemConfirm", g).AddComponent<ItemConfirm>();
		confirm.gameObject.AddComponent<PlayMakerFSM>();
		confirm.IManager = manager;
		confirm.ObjectName = Add<Text>("ObjectName", confirm.gameObject);
		confirm.ObjectDesc = Add<Text>("ObjectDesc", confirm.gameObject);
		confirm.ObjectCost = Add<Text>("ObjectCost", confirm.gameObject);

		// Unlike the other two panels, ItemRecieved gets no cost text.
		var received = Panel("ItemRecieved", g).AddComponent<ItemRecieved>();
		received.IManager = manager;
		received.ObjectName = Add<Text>("ObjectName", received.gameObject);
		received.ObjectDesc = Add<Text>("ObjectDesc", received.gameObject);

		var single = Panel("SingleItemDisplay", g).AddComponent<SingleItemDisplay>();
		GameObject s = single.gameObject;
		single.IManager = manager;
		single.ObjectName = Add<Text>("ObjectName", s);
		single.ObjectDesc = Add<Text>("ObjectDesc", s);
		single.ObjectCost = Add<Text>("ObjectCost", s);
		single.BuyButton = Label("BuyButton", s, "BuyButton");
		single.GoldButton = Label("GoldButton", s, "GoldButton");
		single.EquipButton = Label("EquipButton", s, "EquipButton");
		single.EquippedButton = Label("EquippedButton", s, "EquippedButton");
		// Labels are created active, so the four buttons are hidden here.
		foreach (GameObject b in new[] { single.BuyButton, single.GoldButton, single.EquipButton, single.EquippedButton }) b.SetActive(false);
	}

	/// <summary>
	/// BuffDesc comes from the name ("Plate Armor" gives "Plate Armor buff"), IsReal from real &gt;
	/// 0, and ScreenID is 2 for every item.
	/// </summary>
	static InventoryItem ShopItem(int id, string name, int type, int gold, float real, bool owned, bool equipped, float goldBuff, int health)
	{
		return new InventoryItem
		{
			ID = id, ItemName = name, BuffDesc = name + " buff", ItemTypeID = type, GoldCost = gold, RealCost = real, IsReal = real > 0,
			Owned = owned, Equipped = equipped, GoldAugment = goldBuff, HealthAugment = health, ScreenID = 2,
		};
	}
}
