/*
 * Moves a 2D enemy through CharacterController2D each frame. Horizontal speed eases toward
 * normalizedHorizontalSpeed × runSpeed only while moveChar is true, and gravity accumulates into
 * vertical velocity. Landing sets the Animator integer charstate to 1, and a PlayMakerFSM on the
 * same object receives stop, move and death events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour
{
	// movement config
	public float gravity = -25f;
	public float runSpeed = 8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;
	public float jumpHeight = 3f;
	public float normalizedHorizontalSpeed;

	private CharacterController2D _controller;
	private Animator _animator;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;
	public bool moveChar = false;
	
	/// <summary>
	/// Last grounded state seen by Update or LateUpdate, compared with the controller to catch the
	/// frame of landing.
	/// </summary>
	private bool isgrounded;

	public float distanceThresh = 15f;

	private bool destroyed;
	private bool hasAnim = true;

	void Awake ()
	{
		_animator = GetComponent <Animator> ();
		if (_animator == null) {
			hasAnim = false;
		}
		_controller = GetComponent<CharacterController2D> ();
		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
		ParticleSystem testps = new ParticleSystem ();
		
		
	}

	void OnEnable() {
		
	}

	void OnDisable() {
		
		
	}

	#region Event Listeners


	void onControllerCollider (RaycastHit2D hit)
	{
		// bail out on plain old ground hits cause they arent very interesting
		if (hit.normal.y == 1f) {
			return;
		}
	}
	
	void onTriggerEnterEvent (Collider2D col)
	{
		
	}
	

	/// <summary>
	/// Contact with the Player stops the FSM and stores the object in collisionObject; a
	/// PlayerWeapon hit sends died or backtomove one frame later, depending on whether the weapon
	/// was mid-attack.
	/// </summary>
	void checkforplayer (GameObject g)
	{
		switch (g.tag) {
		case "Player":
			GetComponent<PlayMakerFSM>().SendEvent("stopmoving");
			GetComponent<PlayMakerFSM>().FsmVariables.FindFsmGameObject("collisionObject").Value = g;
			
			break;

		case "PlayerWeapon":
			if (g.GetComponent <PlayerWeapon> ().inAttack) {
				StartCoroutine ("_checkforplayer", true);
			} else {
				StartCoroutine ("_checkforplayer", false);
			}
			
			break;
		}
	}

	IEnumerator _checkforplayer (bool didDie)
	{
		yield return null;
		if (didDie) {
			GetComponent<PlayMakerFSM> ().SendEvent ("died");
		} else {
			GetComponent<PlayMakerFSM> ().SendEvent ("backtomove");
		}
		
		
	}

	void onTriggerExitEvent (Collider2D col)
	{
	}
	#endregion
	
	void CheckDistance () {
		
	}

	/// <summary>
	/// Polls the FSM distance variable every frame and sends startmoving once it is at or below
	/// distanceThresh.
	/// </summary>
	IEnumerator checkdistance () {
		while (GetComponent<PlayMakerFSM>().FsmVariables.FindFsmFloat("distance").Value > distanceThresh) {
			yield return null;
		}
		GetComponent<PlayMakerFSM>().SendEvent("startmoving");
	}





	void moveCharacters (bool move)
	{
		moveChar = move;
	}

	public void Jump ()
	{
		if (_controller.isGrounded && moveChar)
		{
			// Launch speed for the requested height: sqrt(2 × 3 × 25) ≈ 12.2 with the defaults.
			vel = Mathf.Sqrt(2f * jumpHeight * -gravity);
			runVel = true;
		}
	}


	/// <summary>
	/// Jump only queues vel; Update applies it once and clears the flag.
	/// </summary>
	bool runVel = false;
	float vel = 0;

	void Update ()
	{
		float moveTest = (moveChar) ? normalizedHorizontalSpeed : 0;
		
		// we only check the grounded state here to see if it just changed
		if (_controller.isGrounded && !isgrounded) {
			if (hasAnim) {
				if (gameObject != null) {
					_animator.SetInteger("charstate",1);
				}
			}
			isgrounded = true;
		}

		if (_controller.isGrounded) {
			// Zeroing y while grounded stops gravity from building up, and it runs before the
			// queued jump so the jump is not erased.
			_velocity.y = 0;
		}
	
		if (runVel) {
			_velocity.y = vel;
			isgrounded = false;
			runVel = false;
		}

		// apply horizontal speed smoothing it
		var dampedTargetVelocityX = Mathf.Lerp (_velocity.x, moveTest * runSpeed, Time.deltaTime * (_controller.isGrounded ? groundDamping : inAirDamping));
		// The Lerp factor is deltaTime × damping: at 0.02 s and groundDamping 20, x moves 40% of
		// the way to its target each frame.
		_velocity.x = dampedTargetVelocityX;
		_velocity.y += gravity * Time.deltaTime;

		_controller.move (_velocity * Time.deltaTime);

	}

	/// <summary>
	/// Repeats the landing check after Update has moved the controller; exceptions while setting
	/// charstate are caught and logged.
	/// </summary>
	void LateUpdate () {
		// we only check the grounded state here to see if it just changed
		if (_controller.isGrounded && !isgrounded) {
			try {
				if (gameObject != null) {
					if (_animator != null) {
						_animator.SetInteger ("charstate", 1);
					}
				}
			}
			catch(System.Exception) {
				Debug.LogError(gameObject.name + " Does not have an animator state charstate");
			}
			isgrounded = true;
		}
	}
}
