/*
 * BreakApart broadcasts StartBasicDeath to this object and its children. DestroyMe returns the
 * object to HyperPoolingSystem when pooling is on, and destroys it otherwise.
 */
using UnityEngine;

public class SkeletonActions : MonoBehaviour 
{
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	}

	public void BreakApart()
	{
		BroadcastMessage("StartBasicDeath");
	}

	private void DestroyMe()
	{
		if(gameObject.GetComponent<EnemyDefinition>().usepooling)
		{
			HyperPoolingSystem.Instance.RemoveItem(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
