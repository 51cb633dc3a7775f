/*
 * Drop data for an item, set in the inspector, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public class ItemDefinition : MonoBehaviour {
	
	public int ID;
	public int SetID;
	public string Name;
	public int DropPercent;
	public int GoldDrop;
	public int HealthDrop;
}
