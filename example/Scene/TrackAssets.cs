// The track pieces, enemies, pickups and effects: placeholder prefabs with the components and
// children their scripts read. Items and effects are also under "Objects/..." and "FX/...".
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Assets
{
	/// <summary>TrackManagment's pieces and set enemies, the fodder, the runner track's pieces and SpawnManager's terrain.</summary>
	public static List<GameObject> Tracks, Enemies;
	public static GameObject Fodder, Terrain;
	public static List<SetDefinition> RunnerPieces;

	static partial void Objects()
	{
		Clips.Add(Clip(50, "bonecrack", AudioManager.AudioType.fx));
		Clips.Add(Clip(51, "bloodburst", AudioManager.AudioType.fx));

		GameObject field = Piece("Field01", 1, 40, new[] { 1, 2, 110 }, 3);
		field.GetComponent<Track>().BossCompatible = true;
		GameScene.Obj("LootDrop", field, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(LootDropObject));
		var still = GameScene.Obj("StillObjectSpawner", field, typeof(StillObjectSpawner)).GetComponent<StillObjectSpawner>();
		still.SpawnName = "Magnet";
		still.IsPooled = true;
		GameObject cave = Piece("Cave01", 2, 40, new[] { 1 }, 3);
		cave.GetComponent<Track>().BossCompatible = true;
		cave.GetComponent<Track>().IsUnderground = true;
		GameObject under = Piece("Underworld01", 110, 30, new[] { 1 }, 2);
		under.GetComponent<Track>().IsUnderWorld = true;
		Tracks = new List<GameObject> { Piece("Tutorial", -1, 30, new[] { 1 }, 2), field, cave, under, Piece("BossTrack", -10, 50, new[] { 1, 2 }, 2) };
		var pooled = new List<GameObject>(Tracks) { Piece("Crypt01", 100, 30, new[] { 1 }, 2) };

		// The enemies of the data file, by ID: the fodder and the boss come from the pool, the set enemies are copied.
		var enemies = new Dictionary<int, GameObject>();
		foreach (EnemyScriptDefinition e in ((StartingData)Resources.Load("StartingData")).Enemies)
			enemies[e.ID] = Enemy(new[] { "", "SkeletonWarriorFodder", "SkeletonWarrior", "Mage", "Dracolich" }[e.ID], e);
		Fodder = enemies[1];
		Enemies = new List<GameObject> { enemies[2], enemies[3] };
		pooled.Add(Fodder);
		pooled.Add(enemies[4]);

		foreach (string name in new[] { "SingleCoin", "Magnet", "GodMode" }) pooled.Add(Item(name, typeof(ObjectPickUp)));
		foreach (string name in new[] { "coin", "Soul", "Heart" }) pooled.Add(Item(name, typeof(CharacterController2D), typeof(ObjectController), typeof(ObjectPickUp)));
		foreach (string name in new[] { "Rune", "firemound", "Stalagmite" }) pooled.Add(Item(name, typeof(BoxCollider2D), typeof(PoolingDestroy)));
		GameObject box = Item("box", typeof(BoxCollider2D), typeof(EnemyDefinition), typeof(EnemyObjectSpawn), typeof(PoolingDestroy));
		box.GetComponent<EnemyObjectSpawn>().mydef = box.GetComponent<EnemyDefinition>();
		box.GetComponent<EnemyDefinition>().usepooling = true;
		box.GetComponent<EnemyDefinition>().DropPercentage = 30;
		box.GetComponent<EnemyDefinition>().GoldDrop = 1;
		pooled.Add(box);
		// The pool's villager starts inactive (its slowing down reads DataManager, which the loading
		// scene lacks); the one registered last under "Objects/" is active.
		pooled.Add(Villager());
		pooled[pooled.Count - 1].SetActive(false);
		Villager();
		pooled.Add(Item("DarkFire", typeof(BoxCollider2D), typeof(Dracolich)));
		// Effects last a second; killParticles returns those with UsePooling to the pool and destroys the others.
		foreach (string name in new[] { "MageBallDown", "HitEffect", "FX/fireExp", "FX/deathExplosionBase" })
		{
			var kill = (name.StartsWith("FX/") ? Prefab(name, typeof(ParticleSystem), typeof(killParticles)) : Item(name, typeof(ParticleSystem), typeof(killParticles))).GetComponent<killParticles>();
			kill.TimeToKill = 1;
			kill.UsePooling = !name.StartsWith("FX/");
			if (kill.UsePooling) pooled.Add(kill.gameObject);
		}
		foreach (GameObject g in pooled) Pool.Add(new HyperPoolingSystem.HPItem { Prefab = g, SpawnCount = 3 });

		RunnerPieces = new List<SetDefinition>
		{
			RunnerPiece("RunnerStart", TrackDefinitions.TrackLevel.one, TrackDefinitions.TrackLevel.one),
			RunnerPiece("RunnerAll", TrackDefinitions.TrackLevel.all, TrackDefinitions.TrackLevel.two),
			RunnerPiece("RunnerHigh", TrackDefinitions.TrackLevel.two, TrackDefinitions.TrackLevel.one),
		};
		Terrain = new GameObject("Terrain", typeof(BoxCollider2D));
	}

	/// <summary>A track piece: its path ("track") from x 0 to length, and slots under Objects, Currency, Coins L1 to L3, Traps and SpawnPoints.</summary>
	public static GameObject Piece(string name, int id, float length, int[] compatible, int slots)
	{
		var g = new GameObject(name);
		var t = g.AddComponent<Track>();
		t.ID = id;
		t.SetID = 1;
		t.TrackLength = length;
		t.CompatibleTracks = new List<int>(compatible);
		t.BrimetroTrack = Path("track", g, length);
		t.Objects = Slots("Objects", g, slots, length);
		t.Currency = Slots("Currency", g, slots, length);
		t.Coins = GameScene.Obj("Coins", g);
		for (int level = 1; level <= 3; level++) Slots("L" + level, t.Coins, level * 2, length);
		Slots("Traps", g, slots, length);
		t.SpawnPoints = Slots("SpawnPoints", g, 1, length);
		return g;
	}

	// A runner track piece (tagged "Pieces", as TrackManager clears them) 30 long, with its slots.
	static SetDefinition RunnerPiece(string name, TrackDefinitions.TrackLevel level, TrackDefinitions.TrackLevel end)
	{
		var g = new GameObject(name) { tag = "Pieces" };
		var p = g.AddComponent<TrackPiece>();
		p.Level = level;
		p.EndLevel = end;
		p.Difficulty = TrackDefinitions.TrackDifficulty.one;
		p.Set = TrackDefinitions.TrackSet.one;
		p.IsBrimetro = true;
		p.Track = Path("Track", g, 30);
		p.Platforms = GameScene.Obj("Platforms", g);
		p.Triggers = GameScene.Obj("Triggers", g);
		p.SpawnPoints = Slots("SpawnPoints", g, 2, 30);
		p.Currency = Slots("Currency", g, 2, 30);
		p.Objects = Slots("Objects", g, 3, 30);
		p.Traps = Slots("Traps", g, 1, 30);
		return new SetDefinition { Level = level, Difficulty = p.Difficulty, SetObject = g };
	}

	// An enemy with its data; the skeletons and the mage run, attack and fall apart, the boss breathes fire.
	static GameObject Enemy(string name, EnemyScriptDefinition e)
	{
		var g = new GameObject(name, typeof(Animator), typeof(BoxCollider2D), typeof(EnemyDefinition), typeof(EnemyObjectSpawn));
		var def = g.GetComponent<EnemyDefinition>();
		def.ID = e.ID;
		def.Name = e.Name;
		def.SetID = e.SetID;
		def.usepooling = e.usepooling;
		def.DropPercentage = e.DropPercentage;
		def.HealthDrop = e.HealthDrop;
		def.GoldDrop = e.GoldDrop;
		def.SoulDrop = e.SoulDrop;
		def.Points = e.Points;
		g.GetComponent<EnemyObjectSpawn>().mydef = def;
		if (name == "Dracolich")
		{
			g.AddComponent<Dracolich>().mouth = GameScene.Obj("mouth", g).transform;
			return g;
		}
		g.AddComponent<CharacterController2D>();
		g.AddComponent<EnemyController>().normalizedHorizontalSpeed = -1;
		g.AddComponent<SkeletonActions>();
		var physics = g.AddComponent<SkeletonPhysics>();
		physics.BasicForceX = new Vector2(-3, 3);
		physics.BasicForceY = new Vector2(4, 8);
		physics.BasicTorque = new Vector2(-5, 5);
		physics.BaseForceMode = ForceMode2D.Impulse;
		var logic = g.AddComponent<GeneralAttackLogic>();
		logic.Sprites = GameScene.Obj("Sprites", g);
		for (int i = 0; i < 3; i++)
		{
			GameObject part = GameScene.Obj("Part" + i, logic.Sprites, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(SkeletonParts));
			part.tag = "Enemy";
			part.transform.localPosition = new Vector3(0, i * 0.5f, 0);
			part.GetComponent<Rigidbody2D>().isKinematic = true;
		}
		logic.Particle = GameScene.Obj("Particle", g, typeof(ParticleSystem));
		logic.Colliders = new[] { g.GetComponent<BoxCollider2D>() };
		logic.Attacks = new[] { "attack1", "attack2" };
		logic.UseRandomAttack = true;
		logic.UsesParticles = true;
		logic.MoveThreshold = 15;
		logic.AttackThreshold = 2;
		logic.DeathFX = 50;
		logic.DeathFX2 = 51;
		if (name == "Mage") g.AddComponent<mageshot>().mageball = GameScene.Obj("mageball", g, typeof(SpriteRenderer)).transform;
		return g;
	}

	// The scared villager chased by its monster.
	static GameObject Villager()
	{
		GameObject g = Item("ScaredVillager", typeof(CharacterController2D), typeof(EnemyController), typeof(SavedVillager));
		var saved = g.GetComponent<SavedVillager>();
		g.GetComponent<EnemyController>().normalizedHorizontalSpeed = 1;
		saved.Monster = GameScene.Obj("Monster", g);
		saved.Villager = GameScene.Obj("Villager", g);
		saved.Particles = GameScene.Obj("Particles", g, typeof(ParticleSystem));
		saved.startrunspeed = 10;
		saved.maxrunspeed = 12;
		saved.minrunspeed = 4;
		saved.incamount = 1;
		saved.inctime = 1;
		return g;
	}

	static GameObject Item(string name, params Type[] types) { return Prefab("Objects/" + name, types); }

	static GameObject Path(string name, GameObject parent, float length)
	{
		GameObject g = GameScene.Obj(name, parent, typeof(Brimetro2D_Path));
		g.GetComponent<Brimetro2D_Path>().pathVerts = new List<Vector2> { Vector2.zero, new Vector2(length, 0) };
		return g;
	}

	// n slots spread along the piece, a unit above the ground.
	static GameObject Slots(string name, GameObject parent, int n, float length)
	{
		GameObject g = GameScene.Obj(name, parent);
		for (int i = 0; i < n; i++) GameScene.Obj(name + i, g).transform.localPosition = new Vector3(length * (i + 1) / (n + 1), 1, 0);
		return g;
	}
}
