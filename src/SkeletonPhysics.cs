/*
 * SkeletonPhysics copies its inspector force ranges into a SkeletonPhysicsDefinition in Start.
 * StartBasicDeath and StartBasicExplode remove the PlayMaker FSM and Animator, then broadcast
 * FallApart or Explode with that definition to every body part below.
 */
using UnityEngine;
using System.Collections;

public class SkeletonPhysicsDefinition
{
	public Vector2 BasicForceX;
	public Vector2 BasicForceY;
	public Vector2 BasicTorque;
	public ForceMode2D BaseForceMode;
}

public class SkeletonPhysics : MonoBehaviour 
{
	public bool KillAnim = true;

	public Vector2 BasicForceX;
	public Vector2 BasicForceY;
	public Vector2 BasicTorque;
	public ForceMode2D BaseForceMode;

	public Animator anim;

	private bool isready;
	private SkeletonPhysicsDefinition def;

	void Start () 
	{
		if (anim == null)
		{
			anim = gameObject.GetComponent<Animator>();
		}

		// The definition is built once, so changes to the force fields after Start do not reach
		// the parts.
		def = new SkeletonPhysicsDefinition();
		def.BasicForceX = BasicForceX;
		def.BasicForceY = BasicForceY;
		def.BasicTorque = BasicTorque;
		def.BaseForceMode = BaseForceMode;

		isready = true;

	}

	void OnEnable()
	{

	}

	void OnDisable()
	{

	}

	/// <summary>
	/// Polls once per frame until Start has run, then explodes. This covers StartBasicExplode calls
	/// made before Start.
	/// </summary>
	private IEnumerator waitforready()
	{
		while(isready == false)
		{
			yield return null;
		}

		StartBasicExplode();
	}

	public void StartBasicDeath()
	{
		//Get & Delete all Animator scripts
		PlayMakerFSM fsm = anim.gameObject.GetComponent<PlayMakerFSM>();
		if (fsm != null)
			Destroy(fsm);
		if (KillAnim)
			Destroy(anim);

		BroadcastMessage("FallApart");
	}

	public void StartBasicExplode()
	{
		if(isready)
		{
			//Delete all Animator scripts
			PlayMakerFSM fsm = KillAnim ? anim.gameObject.GetComponent<PlayMakerFSM>() : null;
			if (fsm != null)
				Destroy(fsm);
			if (KillAnim)
				Destroy(anim);

			//tell body parts to explode
			BroadcastMessage("Explode", def, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			StartCoroutine("waitforready");
		}
	}

	private IEnumerator fakedeath()
	{
		yield return new WaitForSeconds(2f);

		StartBasicExplode();
	}

	public void BreakApart()
	{
		StartBasicDeath();
	}

}
