/// <summary>
/// Enums that tag track pieces. Every value counts up from 1 except TrackLevel.all, which is 0.
/// </summary>
public class TrackDefinitions{

	public enum TrackDifficulty
    {
        one = 1, two, three
    }
    public enum TrackLevel
    {
        all = 0, one, two, three
    }

    public enum TrackEnemySpawnType
    {
        auto = 1, points
    }

    public enum TrackSet
    {
        one = 1
    }
}
