// The assets the engine would load: prefabs, placeholder clips and sprites, under their Resources paths.
public static class Assets
{
	public static void Register() { }
}
