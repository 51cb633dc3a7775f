// Scene 0, the loading scene.
using UnityEngine;
using UnityEngine.UI;

public static class LoadingScene
{
	// FirstLoadCheck starts the pool, shows the warm-up objects, then loads scene 1 additively.
	public static void Build()
	{
		var pool = GameScene.Add<HyperPoolingSystem>("HyperPoolingSystem", null);
		// Assets.Register must have run first: Pool is null until then, and this call would throw.
		pool.PrefabItems = Assets.Pool.ToArray();
		pool.enabled = false;

		GameObject ui = GameScene.Obj("LoadingUI", null);
		var loader = GameScene.Add<Slider>("Slider", ui);
		var lbl = GameScene.Add<Text>("Label", ui);
		lbl.text = "Loading";

		GameObject loadThese = GameScene.Obj("LoadThese", null);
		// Four inactive placeholders, Warmup1 to Warmup4, under LoadThese.
		for (int i = 1; i <= 4; i++) GameScene.Obj("Warmup" + i, loadThese).SetActive(false);

		var first = GameScene.Add<FirstLoadCheck>("FirstLoadCheck", null);
		first.ps = pool;
		first.loader = loader;
		first.lbl = lbl;
		// The LoadingUI root, so the slider and the label go with it.
		first.RemoveThese = ui;
		// A fresh camera object; only its GameObject is handed over.
		first.DelCam = GameScene.Add<Camera>("LoadingCamera", null).gameObject;
		first.LoadThese = loadThese;
	}
}
