// Scene 0, the loading scene.
public static class LoadingScene
{
	public static void Build() { }
}
