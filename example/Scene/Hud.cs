// The game scene's HUD, settings toggles and screens.
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	/// <summary>
	/// The HUD's root; the tutorial built later in BuildServiceParts is parented here, so BuildHud
	/// must run first.
	/// </summary>
	public static GameObject Hud;
	/// <summary>
	/// Set by BuildScreens; AddScreen and the shop and service builders read it, so they run after
	/// it.
	/// </summary>
	public static ScreenManager Screens;

	// The HUD that DataManager drives: top bar (score, chain, gold, souls, runes, hearts), countdown, panels.
	static void BuildHud()
	{
		// Data must already be set by BuildData.
		Hud = Obj("HUD", null);
		Data.BattleUI = Add<Animator>("BattleUI", Hud);
		// The top bar sits inside BattleUI, so every widget on the bar is under BattleUI too.
		Data.TopBar = Add<Animator>("TopBar", Data.BattleUI.gameObject);
		GameObject bar = Data.TopBar.gameObject;
		Data.ScoreText = Add<Text>("ScoreText", bar);
		Data.BonusText = Add<Text>("BonusText", bar);
		Data.GoldText = Add<Text>("GoldText", bar);
		Data.SoulMeter = Add<Slider>("SoulMeter", bar);
		Data.SpcButton = Add<Button>("SpcButton", bar);
		Data.RuneButton = Add<Button>("RuneButton", bar);

		var runes = Add<RuneCollection>("RuneCollection", bar);
		runes.Rune1 = Add<Image>("Rune1", runes.gameObject);
		runes.Rune2 = Add<Image>("Rune2", runes.gameObject);
		runes.Rune3 = Add<Image>("Rune3", runes.gameObject);
		runes.Rune4 = Add<Image>("Rune4", runes.gameObject);
		runes.Rune5 = Add<Image>("Rune5", runes.gameObject);
		runes.Rune6 = Add<Image>("Rune6", runes.gameObject);

		var hearts = Add<HealthContainer>("HealthContainer", bar);
		hearts.Heart = new Sprite { name = "Heart" };
		hearts.WhiteSkull = new Sprite { name = "WhiteSkull" };
		hearts.BlackSkull = new Sprite { name = "BlackSkull" };
		// Eight heart slots, H1 to H8.
		hearts.H1 = Add<Image>("H1", hearts.gameObject);
		hearts.H2 = Add<Image>("H2", hearts.gameObject);
		hearts.H3 = Add<Image>("H3", hearts.gameObject);
		hearts.H4 = Add<Image>("H4", hearts.gameObject);
		hearts.H5 = Add<Image>("H5", hearts.gameObject);
		hearts.H6 = Add<Image>("H6", hearts.gameObject);
		hearts.H7 = Add<Image>("H7", hearts.gameObject);
		hearts.H8 = Add<Image>("H8", hearts.gameObject);

		Data.CountDownText = Add<Text>("CountDownText", Data.BattleUI.gameObject);
		// Starts inactive; Questwindow under it gets its QuestWindow component in BuildRunScreens.
		Data.PauseMenu = Panel("PauseMenu", Hud);
		Data.Questwindow = Panel("Questwindow", Data.PauseMenu);
		Data.FadeToBlack = Add<Image>("FadeToBlack", Hud);
		// Alpha 0: the fade image starts fully transparent.
		Data.FadeToBlack.color = new Color(0, 0, 0, 0);
		Data.EndPrisaliaHead = Add<Image>("EndPrisaliaHead", Hud);
		Data.WatchAd = Add<Button>("WatchAd", Hud);
		Data.BonusPanel = Panel("BonusPanel", Hud);
	}

	// ScreenManager and its screens (0 the main menu with the gold bar, 1 the shop); the settings toggles OptionsManager keeps.
	static void BuildScreens()
	{
		Screens = Add<ScreenManager>("ScreenManager", null);
		GameObject menu = Obj("MainMenu", null);
		Data.IdleHighSore = Add<Text>("IdleHighSore", menu);
		// GoldText2 sits under GoldBarInit's object; BuildPowerUpShop reaches that object as its
		// parent.
		Data.GoldText2 = Add<Text>("GoldText2", Add<GoldBarInit>("GoldBarInit", menu).gameObject);
		// The menu becomes screen 0 and the shop screen 1; the shop and service builders look the
		// shop up by index 1.
		AddScreen(menu);
		var shop = Add<ShopScripts>("ShopScripts", null);
		shop.GamePlayManager = GamePlay;
		shop.GoldCount = Add<Text>("GoldCount", shop.gameObject);
		AddScreen(shop.gameObject);

		// Starts inactive; BuildFacebook reaches it again as mutemusic's parent.
		GameObject settings = Panel("Settings", null);
		var options = Data.GetComponent<OptionsManager>();
		options.mutemusic = Add<Toggle>("mutemusic", settings);
		// All three toggles start on.
		options.mutemusic.isOn = true;
		options.mutefx = Add<Toggle>("mutefx", settings);
		options.mutefx.isOn = true;
		options.notifications = Add<Toggle>("notifications", settings);
		options.notifications.isOn = true;
	}

	/// <summary>Adds ui to ScreenManager's screens; its id is its place in the list.</summary>
	public static SingleScreen AddScreen(GameObject ui)
	{
		// The id is the count before adding; from an empty list, Build's order gives menu 0, shop
		// 1, continue 2, end 3, stats 4 and story book 5.
		var screen = new SingleScreen { id = Screens.AllScreens.Count, UIElement = ui };
		Screens.AllScreens.Add(screen);
		return screen;
	}
}
