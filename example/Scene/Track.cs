// The game scene's tracks (the endless track with its starter, the runner track, SpawnManager's
// terrain), Prisalia's weapon, the camera props, the backgrounds and the mesh from a collider.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	static partial void BuildTrack()
	{
		// The endless track: pieces and waves; its child is the starter, which asks for the next piece as it wakes.
		var manager = Add<TrackManagment>("TrackManagment", null);
		manager.gameplaymanager = GamePlay;
		manager.Tracks = Assets.Tracks;
		manager.Enemies = Assets.Enemies;
		manager.FodderEnemy = Assets.Fodder;
		manager.SpawnTimes = new Vector2(3, 1);
		manager.FodderSpawnTimes = new Vector2(3, 1);
		manager.SpawnDecreaseTime = 0.5f;
		manager.FodderSpawnDecreaseTime = 0.5f;
		manager.EnemySpawnPoint = Obj("EnemySpawnPoint", Data.MainCam.gameObject).transform;
		manager.EnemySpawnPoint.localPosition = new Vector3(20, 1, 10);
		manager.EnemyCollection = Obj("EnemyCollection", null).transform;
		Assets.Piece("Starter", 0, 30, new[] { 1, 2 }, 0).transform.SetParent(manager.transform, false);
		Add<StateChanger>("StateChanger", null);

		// Prisalia's body and weapon, which the trigger commands name.
		Prisalia.AddComponent<BoxCollider2D>();
		var weapon = Add<PlayerWeapon>("PlayerWeapon", Prisalia);
		weapon.tag = "PlayerWeapon";
		weapon.gameObject.AddComponent<BoxCollider2D>();

		// The runner track, SpawnManager with its first terrain, and the pit.
		var runner = Add<TrackManager>("TrackManager", null);
		runner.Collections.Add(new SetCollection { Set = TrackDefinitions.TrackSet.one, Pieces = Assets.RunnerPieces, EnemyList = new List<EnemyObject>() });
		runner.PLAYER = Prisalia;
		runner.Cam = Data.MainCam.transform;
		var controller = Prisalia.GetComponent<CharacterController2D>();
		var spawner = Add<SpawnManager>("SpawnManager", null);
		spawner.terrains.Add(Assets.Terrain);
		spawner.objWidth = 20;
		spawner.count = 2;
		spawner.dist = Add<Text>("dist", spawner.gameObject);
		spawner.player = controller;
		var terrain = Add<duplicateLogic>("duplicateLogic", null);
		terrain.terrain = terrain.gameObject;
		terrain.objWidth = 20;
		terrain.count = 2;
		terrain.player = controller;
		spawner.StartingTerrain = terrain.gameObject;
		Add<PitDeath>("PitDeath", null).player = controller;

		// The camera props and the backgrounds: ScrollingBG pans the background camera, bgCam slides on its own.
		Add<MainCamProp>("MainCamProp", null).follow = Data.MainCam.GetComponent<SmoothFollow>();
		var scroll = Add<ScrollingBG>("ScrollingBG", null);
		scroll.cam = Data.BGCam.transform;
		scroll.StartPos = Obj("StartPos", scroll.gameObject).transform;
		scroll.EndPos = Obj("EndPos", scroll.gameObject).transform;
		scroll.EndPos.localPosition = new Vector3(100, 0, 0);
		scroll.TimeToFinish = 10;
		var slide = Add<bgCam>("bgCam", null);
		slide.gameObject.AddComponent<Camera>();
		slide.TimeToFinish = 20;

		// A mesh from a six-point outline.
		var outline = Add<PolygonCollider2D>("generateMesh", null);
		outline.points = new[] { new Vector2(0, 0), new Vector2(4, 0), new Vector2(6, 2), new Vector2(4, 4), new Vector2(0, 4), new Vector2(-2, 2) };
		outline.gameObject.AddComponent<generateMesh>().mat = new Material { name = "ground" };
	}
}
