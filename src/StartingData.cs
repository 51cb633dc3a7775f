/*
 * ScriptableObject asset that groups the starting inventory, enemy definitions, armors and
 * achievements.
 */
using UnityEngine;

[System.Serializable]
public class StartingData : ScriptableObject 
{
	public Inventory Inventory;
	public EnemyScriptDefinition[] Enemies;
	public Armors[] Armors;
	public Achievements[] MyAchievements;
}
