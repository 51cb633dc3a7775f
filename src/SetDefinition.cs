/*
 * Serializable data shapes for building tracks. A SetCollection ties one TrackSet to its pieces,
 * each tagged by level and difficulty, and to its enemies, each tagged by difficulty and type.
 * Second is an asset holding three integers.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Second : ScriptableObject
{
    public int x;
    public int y;
    public int z;
}

[System.Serializable]
public class SetCollection {
	public TrackDefinitions.TrackSet Set;
	public List<SetDefinition> Pieces;
	public List<EnemyObject> EnemyList;
}

[System.Serializable]
public class SetDefinition {
	public TrackDefinitions.TrackLevel Level;
	public TrackDefinitions.TrackDifficulty Difficulty;
	public GameObject SetObject;
}

[System.Serializable]
public class EnemyObject {
	public GameObject Enemy;
	public TrackDefinitions.TrackDifficulty Difficulty;
	public Enemies.EnemyType EnemyType;
}
