// The run's screens: the pause menu's quest window, the continue screen (EndChoiceScripts), the
// end-of-run screen (endgamescripts) with its reward modal and award prefabs, the gold and general modals.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	/// <summary>The end-of-run screen; its share button and share panel are the service parts' (Services.cs).</summary>
	public static endgamescripts EndGame;

	/// <summary>
	/// Needs the top bar and quest window from BuildHud and GamePlay from BuildGamePlay; it runs
	/// before BuildServiceParts, which reads EndGame.
	/// </summary>
	static partial void BuildRunScreens()
	{
		// The top bar's PopButtonLeftCheck is given the game-play FSM.
		Add<PopButtonLeftCheck>("PopButtonLeftCheck", Data.TopBar.gameObject).gpManager = GamePlay;

		var quest = Data.Questwindow.AddComponent<QuestWindow>();
		// The quest window's content panel, inactive at the start.
		quest.MainPanel = Panel("MainPanel", Data.Questwindow);
		quest.desc = Add<Text>("desc", quest.MainPanel);
		quest.progress = Add<Image>("progress", quest.MainPanel);
		quest.reward = Add<Text>("reward", quest.MainPanel);

		// The continue screen is registered before the end screen, giving them ids 2 and 3 when
		// the menu and shop come first.
		BuildEndChoice();
		BuildEndGame();
		BuildModals();
	}

	// The continue screen shown at death: title, text, price, gold, video and gold buttons.
	static void BuildEndChoice()
	{
		// Inactive at the start, with an Animator beside the script.
		GameObject g = Panel("EndChoiceScripts", null);
		g.AddComponent<Animator>();
		var choice = g.AddComponent<EndChoiceScripts>();
		choice.Title = Add<Text>("Title", g);
		choice.Desc = Add<Text>("Desc", g);
		choice.GoldText = Add<Text>("GoldText", g);
		choice.GoldRemaining = Add<Text>("GoldRemaining", g);
		choice.remainingText = Add<Text>("remainingText", g);
		choice.VideoBtn = Add<Button>("VideoBtn", g);
		choice.GoldBtn = Add<Button>("GoldBtn", g);
		AddScreen(g);
	}

	// The end-of-run screen, its reward modal and the award prefabs it lists.
	static void BuildEndGame()
	{
		// The same inactive panel and Animator as the continue screen.
		GameObject g = Panel("endgamescripts", null);
		g.AddComponent<Animator>();
		// Kept in a static so BuildFacebook can later set its SharePanel and share button.
		var end = EndGame = g.AddComponent<endgamescripts>();
		end.GoldCount = Add<Text>("GoldCount", g);
		end.Score = Add<Text>("Score", g);
		end.HighScore = Add<Text>("HighScore", g);
		end.Duration = Add<Text>("Duration", g);
		end.RunTime = Add<Text>("RunTime", g);
		end.Chain = Add<Text>("Chain", g);
		// The loot title, menu, retry and gold bar start as inactive panels; the award container
		// and portrait are active.
		end.LootTitle = Panel("LootTitle", g);
		end.AwardContainer = Obj("AwardContainer", g).transform;
		end.Prisalia = Obj("PrisaliaPortrait", g);
		end.mainmenu = Panel("mainmenu", g);
		end.runagain = Panel("runagain", g);
		end.GoldBar = Panel("GoldBar", g);
		end.GPmanager = GamePlay;
		end.BGToChange = Add<Image>("BGToChange", g);
		end.IMG01 = new Sprite { name = "IMG01" };
		end.IMG02 = new Sprite { name = "IMG02" };
		end.IMG03 = new Sprite { name = "IMG03" };
		end.IMG04 = new Sprite { name = "IMG04" };
		end.IMG05 = new Sprite { name = "IMG05" };

		// Asset mode brackets the two award templates, as Assets does for prefabs, and is switched
		// off before the modal's own copies are built.
		EngineHost.AssetMode = true;
		// With a null parent each template stays at the root and active.
		end.LootAwardObject = LootAwardPanel(null).gameObject;
		end.VillagerObject = VillagerPanel(null).gameObject;
		EngineHost.AssetMode = false;

		// The reward modal is an inactive child of the end screen, which holds its object as
		// lootModal.
		var modal = Panel("lootmodal", g).AddComponent<lootmodal>();
		modal.timeonscreen = 2;
		// loot and quest both use the LootAward layout, each as a separate instance; with a parent
		// they start inactive.
		modal.loot = LootAwardPanel(modal.gameObject).gameObject;
		modal.villager = VillagerPanel(modal.gameObject).gameObject;
		modal.quest = LootAwardPanel(modal.gameObject).gameObject;
		modal.BGLayer = Panel("BGLayer", modal.gameObject);
		modal.Burst = Panel("Burst", modal.gameObject);
		end.lootModal = modal.gameObject;
		AddScreen(g);
	}

	/// <summary>
	/// A null parent gives an active root template; a parent gives an inactive child, with the
	/// icon, title, description and award texts either way.
	/// </summary>
	static LootAward LootAwardPanel(GameObject parent)
	{
		var award = Add<LootAward>("LootAward", parent);
		award.Icon = Add<Image>("Icon", award.gameObject);
		award.Title = Add<Text>("Title", award.gameObject);
		award.Desc = Add<Text>("Desc", award.gameObject);
		award.Award = Add<Text>("Award", award.gameObject);
		if (parent != null) award.gameObject.SetActive(false);
		return award;
	}

	static VillagerSavedAward VillagerPanel(GameObject parent)
	{
		// The same parent rule, with two placeholder head sprites.
		var award = Add<VillagerSavedAward>("VillagerSavedAward", parent);
		award.Icon = Add<Image>("Icon", award.gameObject);
		award.Title = Add<Text>("Title", award.gameObject);
		award.Desc = Add<Text>("Desc", award.gameObject);
		award.VillagerHeads = new List<Sprite> { new Sprite { name = "VillagerHead1" }, new Sprite { name = "VillagerHead2" } };
		if (parent != null) award.gameObject.SetActive(false);
		return award;
	}

	// The "need more gold" modal and the general message modal (with its Daimyo and loading panels).
	static void BuildModals()
	{
		// The GoldModal object stays active; its ten children sit under the inactive Modal, so
		// they are hidden until Modal is shown.
		var gold = Add<GoldModal>("GoldModal", null);
		gold.Modal = Panel("Modal", gold.gameObject);
		gold.Multiplier = Obj("Multiplier", gold.Modal);
		gold.DaimyoPanelButton = Obj("DaimyoPanelButton", gold.Modal);
		gold.DaimyoPanelText = Obj("DaimyoPanelText", gold.Modal);
		gold.LinkButton = Obj("LinkButton", gold.Modal);
		gold.LinkText = Obj("LinkText", gold.Modal);
		gold.SupportText = Obj("SupportText", gold.Modal);
		gold.spcheader1 = Obj("spcheader1", gold.Modal);
		gold.spcheader2 = Obj("spcheader2", gold.Modal);
		gold.AQText = Obj("AQText", gold.Modal);
		gold.AQText2 = Obj("AQText2", gold.Modal);

		// All four panels start inactive.
		var general = Add<GeneralModal>("GeneralModal", null);
		general.FadeOBJ = Panel("FadeOBJ", general.gameObject);
		general.Modal = Panel("Modal", general.gameObject);
		general.ModalText = Add<Text>("ModalText", general.Modal);
		general.Daimyo = Panel("Daimyo", general.gameObject);
		general.Loading = Panel("Loading", general.gameObject);
	}
}
