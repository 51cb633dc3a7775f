/*
 * Keeps a TrackManager reference assigned in the inspector, with no behaviour of its own.
 */
using UnityEngine;

public class SpawnTerrain : MonoBehaviour 
{
	public TrackManager manager;
	
}
