/*
 * Start creates one SpawnObject as a child at local origin. Disabling destroys it, and because
 * Start runs only once, enabling again spawns nothing.
 */
using UnityEngine;

public class StillEnemySpawner : MonoBehaviour 
{

	public GameObject SpawnObject;
	private GameObject _g;
	
	void Start () 
	{
		GameObject g = GameObject.Instantiate(SpawnObject);
		g.transform.parent = transform;
		g.transform.localPosition = Vector3.zero;

		_g = g;
	}
	
	void Update () 
	{
	
	}

	void OnEnable()
	{

	}

	void OnDisable()
	{

		if (_g != null)
		{
			Destroy(_g);
		}
	}
}
