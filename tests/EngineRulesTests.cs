/*
 * Checks three engine rules on the EngineHost test engine: pooled copies whose references point
 * into the copy and that go back to their pool, Destroy taking effect only when the frame ends,
 * and a WaitForSeconds begun in Start waiting its full time. xUnit builds a new instance for each
 * test, so each test gets a fresh host with echo off, and the shared engine collection keeps these
 * tests from running alongside the others in it.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class EngineRulesTests
{
	public EngineRulesTests() { EngineHost.Reset(); EngineHost.Echo = false; }

	/// <summary>
	/// Builds a Loot prefab with top and btm children while AssetMode is on, turns it off, then
	/// makes a pool that spawns two copies of it; one frame runs before the pool is returned, and
	/// the first test checks that it is then ready.
	/// </summary>
	static HyperPoolingSystem Pool(out GameObject prefab)
	{
		EngineHost.AssetMode = true;
		prefab = new GameObject("Loot");
		var load = prefab.AddComponent<LootObjectLoad>();
		load.top = new GameObject("top");
		load.btm = new GameObject("btm");
		load.top.transform.SetParent(prefab.transform);
		load.btm.transform.SetParent(prefab.transform);
		EngineHost.AssetMode = false;
		var pool = new GameObject("HyperPoolingSystem").AddComponent<HyperPoolingSystem>();
		pool.PrefabItems = new[] { new HyperPoolingSystem.HPItem { Prefab = prefab, SpawnCount = 2 } };
		EngineHost.Frames(1);
		return pool;
	}

	[Fact]
	public void PoolHandsOutCopiesWhoseReferencesPointIntoTheCopy()
	{
		HyperPoolingSystem pool = Pool(out GameObject prefab);
		Assert.True(pool.ready);
		GameObject g = pool.CreateItem("Loot", new Vector3(4, 1, 0));
		var load = g.GetComponent<LootObjectLoad>();
		Assert.True(g.activeSelf);
		Assert.Equal(4, g.transform.position.x);
		Assert.Same(g.transform, load.top.transform.parent);
		Assert.NotEqual(load.top.activeSelf, load.btm.activeSelf);
		pool.RemoveItem(g);
		Assert.False(g.activeSelf);
		// After RemoveItem the copy is inactive, back in Available, and no longer in InUse.
		var list = (HyperPoolingSystem.HyperPoolList)pool.MasterList["Loot"];
		Assert.Contains(g, list.Available);
		Assert.Empty(list.InUse);
	}

	[Fact]
	public void DestroyedPooledObjectCountsAsNullAtTheEndOfTheFrame()
	{
		HyperPoolingSystem pool = Pool(out _);
		GameObject g = pool.CreateItem("Loot", Vector3.zero);
		Object.Destroy(g);
		Assert.False(g == null);
		EngineHost.Frame();
		Assert.True(g == null);
		// SpawnCount 2 with one copy handed out leaves one in Available, while the destroyed copy
		// stays in InUse as an entry that compares equal to null.
		pool.ResetLists();
		var list = (HyperPoolingSystem.HyperPoolList)pool.MasterList["Loot"];
		Assert.Single(list.InUse);
		Assert.True(list.InUse[0] == null);
		Assert.Single(list.Available);
	}

	[Fact]
	public void WaitForSecondsStartedInStartWaitsItsFullTime()
	{
		var idle = new GameObject("Idle", typeof(Animator)).AddComponent<CharacterIdleController>();
		idle.TimeMin = idle.TimeMax = 1;
		EngineHost.Frame(); // Start yields the wait at 1/30 s
		// These 29 frames bring the clock to 30/30 s, only 29/30 s after the wait began, so
		// IdleState is still 0.
		for (int i = 0; i < 29; i++) EngineHost.Frame();
		Assert.Equal(0, idle.GetComponent<Animator>().GetInteger("IdleState"));
		EngineHost.Frame(); // 31/30 s: one second has passed
		Assert.Equal(1, idle.GetComponent<Animator>().GetInteger("IdleState"));
	}
}
