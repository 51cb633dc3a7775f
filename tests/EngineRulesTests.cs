using UnityEngine;
using Xunit;

[Collection("engine")]
public class EngineRulesTests
{
	public EngineRulesTests() { EngineHost.Reset(); EngineHost.Echo = false; }

	[Fact]
	public void RunHistoryOnASceneObjectHasItsEnemiesList()
	{
		var history = new GameObject("Data Manager").AddComponent<RunHistory>();
		Assert.NotNull(history.Enemies.EnemyCollection);
		Assert.Same(history, RunHistory.Instance);
	}
}
