/*
 * Holds one set's track piece prefabs, keyed by each Track's ID, and its enemy prefabs.
 * TrackManagment fills it through AddTrack and AddEnemy and looks pieces up by ID, and a repeated
 * ID makes Dictionary.Add throw.
 */
using UnityEngine;
using System.Collections.Generic;
public class TrackSet 
{
	public Dictionary<int,GameObject> TrackPieces;
	public List<GameObject> Enemies;

	public TrackSet()
	{
		TrackPieces = new Dictionary<int, GameObject>();
		Enemies = new List<GameObject>();
	}

	public TrackSet(List<GameObject>t, List<GameObject>e)
	{
		TrackPieces = new Dictionary<int, GameObject>();
		Enemies = new List<GameObject>();
		for(int i = 0; i < t.Count; i++)
		{
			TrackPieces.Add(t[i].GetComponent<Track>().ID,t[i]);
		}
		for(int i = 0; i < e.Count; i++)
		{
			Enemies.Add(e[i]);
		}
	}

	public void AddTrack(GameObject t)
	{
		TrackPieces.Add(t.GetComponent<Track>().ID,t);
	}

	public void AddEnemy(GameObject g)
	{
		Enemies.Add(g);
	}
}
