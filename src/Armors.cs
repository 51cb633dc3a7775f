/*
 * Serializable armor record holding its identity, prefab name, buff values, price, and owned and
 * equipped flags.
 */
using UnityEngine;

[System.Serializable]
public class Armors  {
	public int ID;
	public int SetID;
	public string Name;
	public string Prefab;
	public float GoldBuff; //pennies multipliers
	public float SoulBuff; //special timer
	public float PointsBuff; //score boost
	public int HealthBuff;
	public int Cost;
	public bool Owned;
	public bool Equipped;
}
