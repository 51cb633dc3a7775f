// Scene 1, the game scene.
public static class GameScene
{
	public static bool Built;
	public static void Build() { Built = true; }
}
