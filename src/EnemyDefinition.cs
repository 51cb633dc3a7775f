/*
 * Holds an enemy's tuning values, both as a plain data class and as a scene component. The
 * component snaps itself onto the ground when it starts, reports its kill to DataManager by ID and
 * spawns hit effects. It removes itself with Destroy or through the pooling system, depending on
 * usepooling.
 */
using UnityEngine;
[System.Serializable]

public class EnemyScriptDefinition
{
	public int ID;
	public string Name;
	public int SetID;
	public bool usepooling;
	public int DropPercentage;
	public int HealthDrop;
	public int GoldDrop;
	public int SoulDrop;
	public int Points;
	
	public EnemyScriptDefinition(){}
}

[System.Serializable]
public class EnemyDefinition : MonoBehaviour {

	public int ID;
	public string Name;
	public int SetID;
	public bool usepooling;
	public int DropPercentage;
	public int HealthDrop;
	public int GoldDrop;
	public int SoulDrop;
	public int Points;

    // Use this for initialization
    void Start()
    {
        SetPosition();
    }
	
	// Update is called once per frame
	void Update () {
		// An enemy that falls below y = -1000 is removed the same way destroyme removes it.
		if(transform.position.y < -1000f)
		{
			if(!usepooling)
				destroyme();
			else 
				HyperPoolingSystem.Instance.RemoveItem(gameObject);
		}
	}
	
	public void destroyme()
	{
		
		if(!usepooling)
			Destroy (gameObject);
		else
			HyperPoolingSystem.Instance.RemoveItem(gameObject);
	}
	
	public void KilledEnemy()
	{
		
		DataManager.EnemyKill(ID);
	}
	
	public void destroyAPS()
	{
		PoolingSystem.DestroyAPS(gameObject);
	}
	
	public void HitEffect()
	{
		Transform parent = transform.Find("Sprites");

        if (parent != null)
        {
            HyperPoolingSystem.Instance.CreateItem("HitEffect", parent.position);
        }
        else
        {
			HyperPoolingSystem.Instance.CreateItem("HitEffect", transform.position);
        }
	}

    /// <summary>
    /// Casts 30 units straight down against the Ground and Edge layers and places the enemy 0.1
    /// above the hit point, keeping z. With no hit, the enemy stays where it is.
    /// </summary>
    public void SetPosition()
    {
        int layerMask = LayerMask.GetMask("Ground", "Edge");
        float degOffset = 0.1f;
        RaycastHit2D ray = Physics2D.Raycast(transform.position, -Vector2.up, 30f , layerMask);

        if (ray.collider != null)
        {
            Vector2 hitPos = ray.point + new Vector2(0f, degOffset);
         
            transform.position = new Vector3( hitPos.x,  hitPos.y, transform.position.z);
		}
		
	}
}
