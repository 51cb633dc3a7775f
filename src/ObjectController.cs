/*
 * Launches a 2D object along a jump-and-bounce arc through a CharacterController2D. Each enable
 * resets state, picks a random run speed and jumps if horizontal speed is nonzero. Update eases
 * horizontal velocity, applies any queued jump and gravity, then moves the controller. The
 * waitForGround coroutine started with each jump waits for landing: the first landing queues a
 * smaller bounce, and the second stops horizontal movement.
 */
using System;
using System.Collections;
using UnityEngine;


public class ObjectController : MonoBehaviour
{

    CharacterController2D _controller;
    Animator _animator;
    RaycastHit2D _lastControllerColliderHit;
    Vector3 _velocity;

    private float startingHorizontal;

    public float gravity = -25f;
    public float runSpeed = 8f;
    public float groundDamping = 20f;
    public float inAirDamping = 5f;
    public float jumpHeight = 3f;
    public float distanceThresh = 15f;
    public float normalizedHorizontalSpeed = 1f;

    private bool moveChar = true;
    private bool destroyed = false;

    private bool runVel = false;
    private float vel = 0;

    private bool bounced = false;

		void Awake ()
		{
				// Kept so OnEnable can restore the inspector speed after the second landing has
				// set it to zero.
				startingHorizontal = normalizedHorizontalSpeed;

				runSpeed = UnityEngine.Random.Range (18f, 22f);

				_animator = GetComponent<Animator> ();
				_controller = GetComponent<CharacterController2D> ();

				// listen to some events for illustration purposes
				_controller.onControllerCollidedEvent += onControllerCollider;
				_controller.onTriggerEnterEvent += onTriggerEnterEvent;
				_controller.onTriggerExitEvent += onTriggerExitEvent;
		}

		void OnEnable ()
		{
				// Clears any landing wait left from an earlier activation before resetting the
				// flags it reads.
				StopCoroutine ("waitForGround");
				runSpeed = UnityEngine.Random.Range (18f, 22f);
				bounced = false;
				normalizedHorizontalSpeed = startingHorizontal;
				runVel = false;
				vel = 0;
				if (normalizedHorizontalSpeed != 0) {
						Jump ();
				}
		}

	void OnDisable() {
		StopCoroutine("waitForGround");
	}


    #region Event Listeners

    void onControllerCollider(RaycastHit2D hit)
    {
    }


    void onTriggerEnterEvent(Collider2D col)
    {
       
    }


    void onTriggerExitEvent(Collider2D col)
    {
    }

    #endregion

    void moveCharacters(bool move)
    {
        moveChar = move;
    }

    public void Jump()
    {
        // This is the take-off speed that peaks at jumpHeight: sqrt(2 × 3 × 25) ≈ 12.25 with the
        // defaults.
        vel = Mathf.Sqrt(2f * jumpHeight * -gravity);
        runVel = true;
    }

    // the Update loop contains a very simple example of moving the character around and controlling the animation
    void Update()
    {
        var horizontalMove = moveChar ? normalizedHorizontalSpeed : 0;
        // This is the blend rate per second. When grounded at 60 fps, the lerp closes about a
        // third of the gap each frame (20/60).
        var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping;
        // how fast do we change direction?
        _velocity.x = Mathf.Lerp(_velocity.x, horizontalMove * runSpeed, Time.deltaTime * smoothedMovementFactor);

        if (runVel)
        {
            _velocity.y = vel;
            runVel = false;
            StartCoroutine("waitForGround");
        }

        _velocity.y += gravity * Time.deltaTime;

        _controller.move(_velocity * Time.deltaTime);

    }

    IEnumerator waitForGround()
    {
        // Skips a frame so isGrounded is read after the launch move, not from the frame before it.
        yield return null;
        while (!_controller.isGrounded)
        {
            yield return null;
        }

        if (bounced)
        {
            normalizedHorizontalSpeed = 0;
        }
        else
        {
            // The bounce reaches a fifth of the height, sqrt(2 × 0.6 × 25) ≈ 5.48 with the
            // defaults, while run speed drops to 20%.
            vel = Mathf.Sqrt(2f * (jumpHeight*.2f) * -gravity);
            runVel = true;
            runSpeed = runSpeed*.2f;
            bounced = true;
        }
    }
}
