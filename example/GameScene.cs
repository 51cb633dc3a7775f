// Scene 1, the game scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class GameScene
{
	public static bool Built;

	public static DataManager Data;
	public static GameObject Managers, Prisalia;
	public static PlayMakerFSM GamePlay;

	/// <summary>Objects are awoken and started in creation order: each builder relies on the ones before it.</summary>
	public static void Build()
	{
		BuildData();
		BuildManagers();
		BuildGamePlay();
		BuildPrisalia();
		BuildCameras();
		Data.youtube = Add<IYoutubeDelegate>("IYoutubeDelegate", null);
		BuildTrack();
		BuildHud();
		BuildScreens();
		BuildRunScreens();
		BuildShopScreens();
		BuildServiceParts();
		Built = true;
	}

	// The other parts, each in a file of its own: the tracks, enemies and pickups; pause, continue
	// and end-of-run screens and the modals; the shops, stats, story book, settings and item
	// screens; tutorial, sharing, leaderboards and video parts.
	static partial void BuildTrack();
	static partial void BuildRunScreens();
	static partial void BuildShopScreens();
	static partial void BuildServiceParts();

	// "Data Manager": InventorySystem, then DataManager.
	static void BuildData()
	{
		GameObject g = Obj("Data Manager", null);
		var inventory = g.AddComponent<InventorySystem>();
		Data = g.AddComponent<DataManager>();
		Data.CURRENTRUN = g.AddComponent<ActiveRunData>();
		Data.ALLRUNS = g.AddComponent<RunHistory>();
		Data.INVSYS = inventory;
		Data.ACHIEV = g.AddComponent<AchievementManager>();
		g.AddComponent<OptionsManager>();
		var loot = g.AddComponent<LootItems>();
		loot.ItemNames = new string[16];
		loot.Items = new Sprite[16];
		for (int i = 0; i < 16; i++)
		{
			loot.ItemNames[i] = loot.ItemInfo(i + 1)[0].Replace(" ", "");
			loot.Items[i] = new Sprite { name = loot.ItemNames[i] };
		}
	}

	// "Managers": audio with its clip table, analytics, ads and their providers, purchases, leaderboards, Facebook.
	static void BuildManagers()
	{
		Managers = Obj("Managers", null);
		var components = Managers.AddComponent<ComponentManager>();
		components.UseAudio = true;
		components.UseAnalytics = true;
		Managers.AddComponent<EventManager>();
		var audio = Managers.AddComponent<AudioManager>();
		audio.BackgroundMaxVolume = 1;
		audio.FXMaxVolume = 1;
		Managers.AddComponent<AudioLoader>().Clips = new List<AudioEntry>(Assets.Clips);
		Managers.AddComponent<GAnalytics>();
		var ads = Managers.AddComponent<AdManager>();
		ads.TryAgain = true;
		ads.Ads = new[] { Add<UnityAdSystem>("UnityAdSystem", Managers).gameObject, Add<AdColonySystem>("AdColonySystem", Managers).gameObject };
		Managers.AddComponent<PurchaseManager>();
		Managers.AddComponent<LeaderBoards>();
		Managers.AddComponent<FBManager>();
	}

	// The game-play manager and its state machine, with the variables the code reads.
	static void BuildGamePlay()
	{
		var manager = Add<GamePlayManager>("GamePlayManager", null);
		GamePlay = manager.gameObject.AddComponent<PlayMakerFSM>();
		GamePlay.FsmVariables.GetFsmBool("CharacterLoaded").Value = false;
		Data.GamePlayManager = GamePlay;
	}

	// "Prisalia", the player, with the pet spawner DemoScene signals; the game-play graph's "Char" points to it.
	static void BuildPrisalia()
	{
		Prisalia = Obj("Prisalia", null);
		Prisalia.tag = "Player";
		var demo = Prisalia.AddComponent<DemoScene>();
		demo.MaxSpeed = 12;
		Prisalia.AddComponent<CharacterController2D>();
		Prisalia.AddComponent<Animator>();
		Prisalia.AddComponent<PlayMakerFSM>().FsmVariables.GetFsmBool("InSpecial").Value = false;
		Prisalia.AddComponent<PrisaliaProp>().controller = demo;
		demo.Pet = Obj("PetSpawner", Prisalia);
		demo.Pet.AddComponent<PetSpawner>();
		GamePlay.GetComponent<GamePlayManager>().Player = Prisalia.transform;
		GamePlay.FsmVariables.GetFsmGameObject("Char").Value = Prisalia;
	}

	// The main camera following Prisalia, the background camera and the UI camera.
	static void BuildCameras()
	{
		var follow = Add<SmoothFollow>("SmoothFollow", null);
		follow.gameObject.transform.position = new Vector3(0, 0, -10);
		follow.cameraOffset = new Vector3(0, 0, 10);
		follow.chartarget = Prisalia.transform;
		Data.MainCam = follow.gameObject.AddComponent<Camera>();
		Data.BGCam = Add<Camera>("BGCam", null);
		Data.UICam = Add<Camera>("UICam", null);
	}

	/// <summary>A new object with components of the types, under parent, or at the root when parent is null.</summary>
	public static GameObject Obj(string name, GameObject parent, params Type[] types)
	{
		var g = new GameObject(name, types);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g;
	}

	/// <summary>A new object carrying a new T.</summary>
	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>A new object that starts inactive.</summary>
	public static GameObject Panel(string name, GameObject parent)
	{
		GameObject g = Obj(name, parent);
		g.SetActive(false);
		return g;
	}
}
