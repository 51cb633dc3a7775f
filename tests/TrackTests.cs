/*
 * Exercises the running game by calling scene objects directly, stepping frames with
 * EngineHost.Frames and running text commands through TestGame. Most tests start with Endless(),
 * then spawn track pieces one at a time with Next() and read pool use with InUse to see what each
 * piece and enemy brought out or gave back. They cover piece chaining and compatibility, the boss
 * piece, enemy waves, kills and drops, pickups, pets, loot, camera and background panning. One
 * test drives the separate runner track from a reset button, and one checks the ground mesh built
 * from a collider outline.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the engine collection with the start tests, so none of these run alongside another
/// TestGame.
/// </summary>
[Collection("engine")]
public class TrackTests
{
	/// <summary>A run on the endless track: the pool ready, the character loaded, the first piece placed.</summary>
	static TestGame Endless()
	{
		var game = new TestGame();
		// The character flag is set directly, and the waits give the pool and the first piece a
		// second each to be ready.
		game.Run("set GamePlayManager CharacterLoaded true", "wait 1", "DataManager startrun", "wait 1");
		return game;
	}

	/// <summary>The active pieces after the starter, left to right.</summary>
	static Track[] Pieces() { return Object.FindObjectsOfType<Track>().Where(t => t.ID != 0).OrderBy(t => t.transform.position.x).ToArray(); }

	/// <summary>Spawns the next piece from the newest one, as its trigger would; the old and new newest pieces.</summary>
	static (Track from, Track next) Next()
	{
		// Pieces() leaves out ID 0, so the newest piece is the rightmost one with any other ID.
		Track from = Pieces().Last();
		from.SpawnNewTrack();
		// Frames let the spawn finish before the new rightmost piece is read.
		EngineHost.Frames(0.2f);
		return (from, Pieces().Last());
	}

	/// <summary>
	/// MasterList is indexed by item name; InUse counts the items taken from that pool and not yet
	/// returned, so 0 means none is out.
	/// </summary>
	static int InUse(string item) { return ((HyperPoolingSystem.HyperPoolList)HyperPoolingSystem.Instance.MasterList[item]).InUse.Count; }

	[Fact]
	public void EndlessTrackChainsPiecesFillsThemAndResets()
	{
		using TestGame game = Endless();
		// Only the tutorial piece is out at first, with ID -1, placed at x 30.
		Track tutorial = Pieces().Single();
		Assert.Equal(-1, tutorial.ID);
		Assert.Equal(30, tutorial.transform.position.x);
		// Filling a piece takes at least one item from one of these pools.
		Assert.True(InUse("box") + InUse("Rune") + InUse("SingleCoin") + InUse("Magnet") + InUse("GodMode") + InUse("firemound") > 0);

		(Track first, Track second) = Next();
		// The first spawn from the tutorial starts the enemy waves: a positive interval and at
		// least one enemy.
		Assert.True(TrackManagment.Instance.SpawnTimes.x > 0 && GameObject.FindObjectsOfType<GeneralAttackLogic>().Length > 0);
		Next();
		// After a second spawn the first piece has been switched off, leaving two pieces.
		Assert.False(first.gameObject.activeSelf);
		Assert.Equal(2, Pieces().Length);

		game.Run("DataManager ResetTracks 500", "wait 0.2");
		// ResetTracks 500 leaves a single piece named Crypt01 at x 500 and logs a PlayMaker event
		// to GamePlayManager.
		Assert.Equal("Crypt01", Pieces().Single().name);
		Assert.Equal(500, Pieces().Single().transform.position.x);
		Assert.Contains(EngineHost.Lines, l => l.StartsWith("PlayMaker event next to GamePlayManager"));

		game.Run("TrackManagment AddStarterReset", "wait 0.5");
		Assert.Equal(0, Pieces().Single().transform.position.x);
		// The starter reset puts one piece back at x 0 and the wave interval back to 3.
		Assert.Equal(3, TrackManagment.Instance.SpawnTimes.x);
		Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error"));
	}

	[Fact]
	public void NextPieceFitsAtTheEndAndIsCompatibleAndEnemiesGoBackAPieceLate()
	{
		using TestGame game = Endless();
		for (int i = 0; i < 12; i++)
		{
			(Track from, Track next) = Next();
			// Each piece must start where the last one ends: from a piece at 30 with a TrackLength
			// of 60, the next must sit at 90.
			Assert.Equal(from.transform.position.x + from.TrackLength, next.transform.position.x);
			// The boss piece, ID -10, may follow a piece that does not list it, but only when that
			// piece is BossCompatible or a boss has already spawned.
			Assert.True(from.CompatibleTracks.Contains(next.ID) || (from.BossCompatible && next.ID == -10) || (TrackManagment.Instance.bossSpawned && next.ID == -10));
		}

		// ResetBoss and four seconds of waves give enemies to follow; stopping spawns and a 1000
		// interval keep new ones from joining.
		TrackManagment.Instance.ResetBoss();
		game.Run("wait 4");
		GameObject[] enemies = Object.FindObjectsOfType<GeneralAttackLogic>().Select(e => e.gameObject).ToArray();
		Assert.NotEmpty(enemies);
		TrackManagment.Instance.StopSpawning();
		TrackManagment.Instance.SpawnTimes.x = 1000;
		Next();
		Assert.All(enemies, e => Assert.True(e.activeInHierarchy));
		Next();
		// The null check also passes enemies destroyed outright, since Unity reports a destroyed
		// object as null.
		Assert.All(enemies, e => Assert.False(e != null && e.activeInHierarchy));
	}

	[Fact]
	public void BossPieceSpawnsTheDracolichAndOnlyBossPiecesFollowWhileItLives()
	{
		using TestGame game = Endless();
		Track piece = Next().next;
		// Up to 200 spawns are allowed to reach the boss piece before the test fails.
		for (int i = 0; i < 200 && piece.ID != -10; i++) piece = Next().next;
		Assert.Equal(-10, piece.ID);
		EngineHost.Frames(0.5f);
		var boss = TestGame.Get<Dracolich>();
		Assert.Equal("Dracolich", boss.name);
		// The Dracolich appears at the boss piece's SpawnPoints position, half a second after the
		// piece is placed.
		Assert.Equal(piece.SpawnPoints.transform.position, boss.transform.position);
		// While the boss lives, every next piece is another boss piece.
		for (int i = 0; i < 3; i++) Assert.Equal(-10, Next().next.ID);

		boss.FireProjectile();
		Assert.Equal(1, InUse("DarkFire"));
		boss.DestroyMe();
		EngineHost.Frames(0.2f);
		Assert.False(boss.gameObject.activeSelf);
		// Once the boss is destroyed and switched off, the chain goes on with piece 1 or 2.
		Assert.Contains(Next().next.ID, new[] { 1, 2 });
	}

	[Fact]
	public void WavesComeFasterDownToTheFloor()
	{
		using TestGame game = Endless();
		TrackManagment waves = TrackManagment.Instance;
		waves.StartSpawning();
		game.Run("wait 25");
		// After 25 seconds of waves the interval x has shrunk down to its floor y.
		Assert.Equal(waves.SpawnTimes.y, waves.SpawnTimes.x);
		int spawned = ActiveRunData.Instance.Enemies.TotalSpawns + InUse("SkeletonWarriorFodder");
		// Enemies counted in TotalSpawns plus fodder still out of the pool; the range leaves room
		// for frame timing.
		Assert.InRange(spawned, 14, 25);
	}

	[Fact]
	public void RunnerTrackRunsJumpsEndsAndStartsAgain()
	{
		using var game = new TestGame();
		var manager = TestGame.Get<GamePlayManager>();
		var runner = TestGame.Get<TrackManager>();
		Transform player = GameScene.Prisalia.transform;
		game.Run("GamePlayManager ResetButton", "wait 2");
		// The reset lays two pieces, at 0 and 30, the first of level one, with villagers placed.
		Assert.Equal(new[] { 0f, 30f }, runner.spawnedterrains.Select(p => p.transform.position.x));
		Assert.Equal(TrackDefinitions.TrackLevel.one, runner.spawnedterrains[0].GetComponent<TrackPiece>().Level);
		Assert.NotEmpty(Object.FindObjectsOfType<SavedVillager>());
		float x = player.position.x;
		game.Run("wait 1");
		// In one second the player runs more than 7 along the ground, at a runSpeed over 8.
		Assert.True(player.position.x > x + 7 && player.position.y == 0 && player.GetComponent<DemoScene>().runSpeed > 8);
		game.Run("DemoScene Jump", "wait 0.3");
		Assert.True(player.position.y > 1);
		game.Run("wait 1");
		Assert.Equal(0, player.position.y);
		// A jump rises above 1 within 0.3 seconds, is back at 0 a second later and is counted
		// once.
		Assert.Equal(1, ActiveRunData.Instance.JumpsPressed);
		for (int i = 0; i < 4; i++) game.Run("TrackManager CreateSegment", "wait 0.1");
		Assert.Equal(5, runner.spawnedterrains.Count);
		// Each segment lands 30 further on: 60, 90, 120, 150; six made but five kept, so the one
		// at 0 has left the list and index 4 is at 150.
		Assert.Equal(150, runner.spawnedterrains[4].transform.position.x);
		TrackPiece piece = runner.spawnedterrains[1].GetComponent<TrackPiece>();
		Assert.NotEmpty(piece.GetComponentsInChildren<SavedVillager>());
		game.Run("TrackPiece#2 disable", "wait 0.1");
		Assert.False(piece.gameObject.activeSelf);
		// Counting inactive children too, the disabled piece holds no villagers.
		Assert.Empty(piece.GetComponentsInChildren<SavedVillager>(true)); // its spawns go with it

		game.Run("GamePlayManager FellInPit", "wait 0.5");
		Assert.Equal(GamePlayManager.GameState.Done, manager.CurrentState);
		// Falling in a pit ends the run with state Done and charstate 3, and the player then stays
		// at the same x.
		Assert.Equal(3, player.GetComponent<Animator>().GetInteger("charstate"));
		x = player.position.x;
		game.Run("wait 0.5");
		Assert.Equal(x, player.position.x);
		game.Run("GamePlayManager ResetButton", "wait 0.5");
		// The first reset after Done puts the player back at -22.48 with no pieces; the second
		// starts a run again with two.
		Assert.Equal(-22.48f, player.position.x);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Pieces"));
		game.Run("GamePlayManager ResetButton", "wait 1");
		Assert.Equal(GamePlayManager.GameState.Running, manager.CurrentState);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Pieces").Length);

		game.Run("duplicateLogic OnTriggerEnter2D Prisalia", "duplicateLogic OnTriggerEnter2D Prisalia", "wait 0.1");
		var spawner = TestGame.Get<SpawnManager>();
		// Two triggers on duplicateLogic give the spawner pieces at 20 and 40.
		Assert.Equal(new[] { 20f, 40f }, spawner.spawnedterrains.Select(t => t.transform.position.x));
		for (int i = 0; i < 3; i++) game.Run("SpawnManager CreateSegment duplicateLogic");
		Assert.Equal(4, spawner.spawnedterrains.Count);
		// Distance shows half the player's x, rounded: at x 40 it reads 20m.
		Assert.Equal("Distance: " + Mathf.RoundToInt(player.position.x * 0.5f) + "m", spawner.dist.text);
		game.Run("PitDeath OnTriggerEnter2D Prisalia");
		Assert.Equal(-2.8f, player.position.y);
	}

	/// <summary>A copy of the enemy prefab, placed ahead of Prisalia, as the waves make one.</summary>
	static GameObject Ahead(GameObject prefab, float dx)
	{
		return (GameObject)Object.Instantiate(prefab, GameScene.Prisalia.transform.position + new Vector3(dx, 0, 0), Quaternion.identity);
	}

	/// <summary>
	/// Kill count of the run's enemy entry with that ID; First throws if there is none.
	/// </summary>
	static int Kills(int id) { return ActiveRunData.Instance.Enemies.EnemyCollection.First(e => e.ID == id).Kills; }

	[Fact]
	public void KilledEnemyDropsIsCountedAndGoesAway()
	{
		using TestGame game = Endless();
		Collider2D weapon = GameObject.Find("PlayerWeapon").GetComponent<Collider2D>();
		GameObject warrior = Ahead(Assets.Enemies[0], 30);
		GameObject fodder = HyperPoolingSystem.Instance.CreateItem("SkeletonWarriorFodder", warrior.transform.position);
		// The weapon's trigger on the warrior turns its box collider off, so it is not hit again.
		EngineHost.CallMethod(warrior.GetComponent<GeneralAttackLogic>(), "OnTriggerEnter2D", weapon, true);
		Assert.False(warrior.GetComponent<BoxCollider2D>().enabled);
		game.Run("StateChanger sendState GAMEOVER", "StateChanger sendState CONTINUE");
		Assert.False(warrior.GetComponent<GeneralAttackLogic>().IsActive); // a dying enemy stays down
		Assert.Contains(EngineHost.Lines, l => l.StartsWith("Audio: fxSound plays bonecrack") || l.StartsWith("Audio: fxSound plays bloodburst"));
		// The kill plays a bone or blood sound and drops at least one coin and one soul.
		Assert.True(InUse("coin") >= 1 && InUse("Soul") >= 1);
		int drops = InUse("coin") + InUse("Soul");
		EngineHost.CallMethod(fodder.GetComponent<GeneralAttackLogic>(), "OnTriggerEnter2D", weapon, true);
		// Striking the fodder adds no drops.
		Assert.Equal(drops, InUse("coin") + InUse("Soul"));
		game.Run("wait 3.2");
		Assert.Equal(0, Kills(2));
		game.Run("wait 0.3");
		// Kills are counted only between 3.2 and 3.5 seconds after the hit, one each under IDs 2
		// and 1; by then the warrior is destroyed and the fodder is back in its pool.
		Assert.Equal(1, Kills(2));
		Assert.Equal(1, Kills(1));
		Assert.True(warrior == null);
		Assert.False(fodder.activeSelf);
		Assert.Equal(0, InUse("SkeletonWarriorFodder"));
	}

	[Fact]
	public void EnemiesRunAttackStopAndBreakApartAndPickupsPayOut()
	{
		using TestGame game = Endless();
		GameObject warrior = Ahead(Assets.Enemies[0], 12);
		var logic = warrior.GetComponent<GeneralAttackLogic>();
		var anim = warrior.GetComponent<Animator>();
		game.Run("wait 0.1");
		// Within 0.1 seconds the warrior is running; a second later exactly one of its two attacks
		// is set.
		Assert.Equal(CurrentState.Run, logic._State);
		game.Run("wait 1");
		Assert.True(anim.GetBool("attack1") ^ anim.GetBool("attack2"));
		game.Run("StateChanger sendState GAMEOVER");
		// GAMEOVER stops both its logic and its movement, and CONTINUE starts both again.
		Assert.False(logic.IsActive || warrior.GetComponent<EnemyController>().moveChar);
		game.Run("StateChanger sendState CONTINUE");
		Assert.True(logic.IsActive && warrior.GetComponent<EnemyController>().moveChar);
		Transform part = warrior.transform.Find("Sprites/Part0");
		float y = part.position.y;
		game.Run("SkeletonActions BreakApart", "wait 0.5");
		// BreakApart drops a body part more than 0.5 within half a second.
		Assert.True(part.position.y < y - 0.5f);

		GameObject mage = Ahead(Assets.Enemies[1], 40);
		game.Run("wait 0.1");
		mage.GetComponent<SkeletonPhysics>().StartBasicExplode();
		game.Run("mageshot groundshot", "wait 0.2");
		// The mage's ground shot sets its parts moving and takes one MageBallDown from the pool;
		// its runSpeed reads 18.
		Assert.NotEqual(Vector2.zero, mage.transform.Find("Sprites/Part1").GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(1, InUse("MageBallDown"));
		Assert.Equal(18, mage.GetComponent<EnemyController>().runSpeed);
		game.Run("StateChanger sendState INSTADEATH", "wait 4");
		// INSTADEATH removes both enemies within 4 seconds.
		Assert.True(warrior == null && mage == null);

		GameObject coin = HyperPoolingSystem.Instance.CreateItem("coin", GameScene.Prisalia.transform.position);
		game.Run("wait 0.2");
		// A coin pops up above 0.5, then comes to rest, so its x no longer changes.
		Assert.True(coin.transform.position.y > 0.5f);
		game.Run("wait 2");
		float x = coin.transform.position.x;
		game.Run("wait 0.5");
		Assert.Equal(x, coin.transform.position.x);
		int gold = ActiveRunData.Instance.GoldCollected;
		game.Run("ObjectPickUp ItemRecieved 1", "PoolingDestroy GotRune", "EnemyDefinition HitEffect");
		Assert.Equal(gold + 1, ActiveRunData.Instance.GoldCollected);
		Assert.Equal(1, ActiveRunData.Instance.RuneCount);
		// Picking up adds 1 gold and 1 rune; a hit effect stays out of the pool for under 1.5
		// seconds.
		Assert.Equal(1, InUse("HitEffect"));
		game.Run("wait 1.5");
		Assert.Equal(0, InUse("HitEffect"));
		for (int i = 0; i < 3; i++) game.Run("EnemyDefinition HitEffect", "wait 1.5"); // the pool's three, the first one again
		Assert.Equal(0, InUse("HitEffect"));

		GameScene.Data.hasmultiplier = true;
		game.Run("PetSpawner SpawnPet", "PetSpawner SpawnPet", "wait 0.1");
		Assert.Equal("DaimyoPet(Clone)", TestGame.Get<PetSpawner>().transform.GetChild(0).name);
		// With the multiplier on, two SpawnPet calls still leave a single DaimyoPet.
		Assert.Single(Object.FindObjectsOfType<PetController>());

		Next();
		var loot = TestGame.Get<LootDropObject>();
		Assert.NotNull(loot.ren.sprite);
		game.Run("LootDropObject OnTriggerEnter2D Prisalia");
		// The next piece brings a loot drop with a sprite; touching it records its ID and switches
		// it off.
		Assert.Contains(loot.ID, ActiveRunData.Instance.LootIDs);
		Assert.False(loot.gameObject.activeSelf);
		Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("Error"));
	}

	[Fact]
	public void CameraFollowsPrisaliaByItsOffsetAndBackgroundsPan()
	{
		using TestGame game = Endless();
		Transform cam = GameScene.Data.MainCam.transform, player = GameScene.Prisalia.transform;
		game.Run("wait 3");
		// At first the camera keeps up to 3 behind the player; after SetVectorProp it sits 2 to 5
		// ahead.
		Assert.InRange(cam.position.x - player.position.x, -3, 0);
		game.Run("DataManager SetVectorProp -5,0,10", "wait 3");
		Assert.InRange(cam.position.x - player.position.x, 2, 5);
		float x = cam.position.x;
		game.Run("MainCamProp SetSmoothEnable false", "wait 1");
		// With smoothing off the camera stops following and holds its x.
		Assert.Equal(x, cam.position.x);

		Transform slide = TestGame.Get<bgCam>().transform;
		// The bgCam slide starts right of 20 and below -20, while the background starts at x 0.
		Assert.True(slide.position.x > 20 && slide.position.y < -20);
		Transform bg = GameScene.Data.BGCam.transform;
		Assert.Equal(0, bg.position.x);
		game.Run("ScrollingBG PauseBG false", "wait 5");
		Assert.InRange(bg.position.x, 45, 55);
		game.Run("wait 5.5");
		// Unpaused, the background pans to 45–55 in five seconds, then after 5.5 more is back
		// between 0 and 10.
		Assert.InRange(bg.position.x, 0, 10);
	}

	[Fact]
	public void MeshIsBuiltFromTheColliderOutlineOnce()
	{
		using var game = new TestGame();
		var outline = TestGame.Get<generateMesh>();
		game.Run("generateMesh generate");
		Mesh mesh = outline.GetComponent<MeshFilter>().mesh;
		// One vertex for each collider point, and a triangle fan of n-2 triangles: 6 points give 4
		// triangles and 12 indices.
		Assert.Equal(outline.GetComponent<PolygonCollider2D>().points.Length, mesh.vertices.Length);
		Assert.Equal(3 * (mesh.vertices.Length - 2), mesh.triangles.Length);
		// Running generate leaves a single filter and renderer, using the material named ground.
		Assert.Single(outline.GetComponents<MeshFilter>());
		Assert.Single(outline.GetComponents<MeshRenderer>());
		Assert.Equal("ground", outline.GetComponent<MeshRenderer>().sharedMaterial.name);
	}
}
