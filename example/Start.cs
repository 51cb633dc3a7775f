// Registers the two scenes and the assets, as the engine's build would hold them, and plays the
// loading scene until the game scene has started.
using UnityEngine;

public static class Start
{
	/// <summary>Seconds of frames the loading scene may take before the start gives up waiting.</summary>
	const float LoadingLimit = 120;

	public static void Boot()
	{
		GameWebServer.Start(EngineHost.GameWeb);
		Assets.Register();
		EngineHost.RegisterScene(0, LoadingScene.Build);
		EngineHost.RegisterScene(1, GameScene.Build);
		EngineHost.BuildScene(0);
		for (int i = 0; i < LoadingLimit / EngineHost.FrameSeconds && !GameScene.Built; i++) EngineHost.Frame();
		if (!GameScene.Built) Debug.LogError("The game scene did not load");
		// the game scene's first second: its Start calls and a first launch's saves, one file a frame
		EngineHost.Frames(1);
	}
}
