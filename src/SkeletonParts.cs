/*
 * Each skeleton body part clears its Rigidbody2D motion on start. It turns non-kinematic when
 * FallApart arrives, and it is flung by a random force and torque when Explode arrives with a
 * SkeletonPhysicsDefinition.
 */
using UnityEngine;

public class SkeletonParts : MonoBehaviour 
{
	public bool IgnorePhysics = false;

	void Start () 
	{
		 
		Rigidbody2D r = gameObject.GetComponent<Rigidbody2D>();

		r.velocity = Vector2.zero;
		r.angularVelocity = 0f;


		// This is a global Physics2D setting, so collisions between any objects on the Default
		// layer stay off everywhere, not only for this part.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Default"), LayerMask.NameToLayer("Default"));
	}
	
	void Update () 
	{
	
	}

	void OnEnable()
	{

	}

	void OnDisable()
	{
	

	}

	void FallApart()
	{
		if(!IgnorePhysics) 	gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
	}

	void Explode(SkeletonPhysicsDefinition d)
	{
		if(IgnorePhysics == false)
		{
			float forceX;
			float forceY;
			float torque;

			// Each Vector2 holds a range, with x as the minimum and y as the maximum, for
			// Random.Range.
			forceX =  Random.Range(d.BasicForceX.x, d.BasicForceX.y);
			forceY = Random.Range(d.BasicForceY.x, d.BasicForceY.y);
			torque = Random.Range(d.BasicTorque.x, d.BasicTorque.y);
			ForceMode2D mode = d.BaseForceMode;

			// Parts tagged Enemy lose their box collider before being flung.
			if (gameObject.tag == "Enemy")
			{
				gameObject.GetComponent<BoxCollider2D>().enabled = false;
			}

			Rigidbody2D rb = gameObject.GetComponent<Rigidbody2D>();
			rb.isKinematic = false;
			rb.AddTorque(torque);
			rb.AddForce(new Vector2(forceX, forceY), mode);
		}
	}
}
