/*
 * Drives an auto-running 2D character: once a run starts, each Update accelerates it rightward
 * toward MaxSpeed, applies gravity and jumps, and moves it through CharacterController2D. Static
 * GamePlayManager and ActiveRunData events start, stop and reset movement and set the animation.
 * Keyboard jumps apply immediately, while touch jumps set a flag that Update consumes. A
 * grounded-state flag makes the walk animation and the Pet's "RunTrigger" message fire once per
 * landing, from Update or LateUpdate.
 */
using UnityEngine;

public class DemoScene : MonoBehaviour
{
    /// <summary>
    /// Values are sent to the animator as the "charstate" integer: idle 0, walk 1, jump 2, dead 3.
    /// </summary>
    [System.Serializable]
    public enum AnimList
    {
        idle,
        walk,
        jump,
        dead
    }
    public float gravity = -25f;
    public float runSpeed = 8f;
    public float groundDamping = 20f; // how fast do we change direction? higher means faster
    public float inAirDamping = 5f;
    public float jumpHeight = 3f;

    public float MaxSpeed;
    public GameObject Pet;
    public Transform Cam;
    public float XOffset;
    public Vector3 CamOffset;

    [HideInInspector]
    private float normalizedHorizontalSpeed = 0;

    /// <summary>
    /// Holds runSpeed from Awake so reset can undo the gradual speed-up.
    /// </summary>
    private float startspeed;
    private CharacterController2D _controller;
    private Animator _animator;
    private RaycastHit2D _lastControllerColliderHit;
    private Vector3 _velocity;
    /// <summary>
    /// False from a jump until the landing has switched the animation back to walk.
    /// </summary>
    private bool isgrounded;
    private bool moveChar;
    private DataManager dm;
    /// <summary>
    /// Set by Jump with the launch speed in vel, then consumed once by the next moving Update.
    /// </summary>
    private bool runVel;
    private float vel;

    void Start()
    {
        // Setup frame rate
        Application.targetFrameRate = 30;
        Cam = DataManager.Instance.MainCam.gameObject.transform;
        dm = GameObject.Find("Data Manager").GetComponent<DataManager>();
    }

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _controller = GetComponent<CharacterController2D>();

        // Awake runs before Start, so the controller events are subscribed before any frame.
        startspeed = runSpeed;
        // listen to some events for illustration purposes
        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
        _controller.onTriggerExitEvent += onTriggerExitEvent;
    }

    private void OnEnable()
    {
        // Subscriptions to static events are removed in OnDisable, so disabled or destroyed
        // objects stop receiving them.
        GamePlayManager.MoveCharacters += moveCharacters;
        GamePlayManager.ResetCharacter += reset;
        ActiveRunData.OnStartRun += checkforrun;
        GamePlayManager.ChangeAnim += ChangeAnimation;
    }

    private void OnDisable()
    {
        GamePlayManager.MoveCharacters -= moveCharacters;
        GamePlayManager.ResetCharacter -= reset;
        ActiveRunData.OnStartRun -= checkforrun;
        GamePlayManager.ChangeAnim -= ChangeAnimation;
    }

    /**
     * Method for playing the character animations
     */
    public void ChangeAnimation(AnimList a)
    {
        // The cast turns the enum into the animator parameter value, so walk sends 1.
        _animator.SetInteger("charstate", (int)a);
    }

    private void onControllerCollider(RaycastHit2D hit)
    {
        // bail out on plain old ground hits cause they arent very interesting
        if (hit.normal.y == 1f)
            return;

    }

    private void onTriggerEnterEvent(Collider2D col)
    {

    }

    private void onTriggerExitEvent(Collider2D col)
    {

    }

    void moveCharacters(bool move)
    {
        moveChar = move;
    }

    void reset()
    {
        
        // Only position and speed are restored here; moveChar and _velocity keep their values.
        this.transform.position = new Vector3(-22.48f, 2f, 0);
        // Reset player speed
        runSpeed = startspeed;
    }

    void checkforrun()
    {
        moveChar = true;
        _animator.SetInteger("charstate", (int)AnimList.walk);
        Pet.BroadcastMessage("RunTrigger", "run", SendMessageOptions.DontRequireReceiver);
        isgrounded = true;
    }

    /**
     * Touch controll the character jump
     */
    public void Jump()
    {
        // Touch jumps only count while grounded and running; the velocity is applied in Update.
        if(_controller.isGrounded && moveChar)
        {
            DataManager.PressedButton(0);
            // With jumpHeight 3 and gravity -25 this is sqrt(150), about 12.25 upward.
            vel = Mathf.Sqrt(2f * jumpHeight * -gravity);
            runVel = true;
            AudioLoader.Instance.PlayFX(31);
        }
    }

    void Update()
    {
        if (moveChar)
        {
            // If the player is moving, we update his speed
            float _tempVel = moveChar ? normalizedHorizontalSpeed : 0;

            // Detects a landing after a jump and resumes the walk animation once.
            if (_controller.isGrounded && !isgrounded)
            {
                _animator.SetInteger("charstate", (int)AnimList.walk);
                Pet.BroadcastMessage("RunTrigger", "run", SendMessageOptions.DontRequireReceiver);
                isgrounded = true;
            }

            // Running speed up mechanic
            if (runSpeed < MaxSpeed)
            {
                // At 0.05 per second, going from 8 to a MaxSpeed of 10 takes 40 seconds; the last
                // step may go slightly past MaxSpeed.
                runSpeed += Time.deltaTime * 0.05f;
            }

            // reset velocity on y-axis when grounded
            _velocity = _controller.velocity;
            if (_controller.isGrounded)
            {
                // Clearing y on the ground keeps gravity from building up between jumps.
                _velocity.y = 0;
            }

            // move right
            normalizedHorizontalSpeed = 1;
            // Jump mechanic, check if player can jump
            if (_controller.isGrounded && Input.GetKeyDown(KeyCode.UpArrow) && moveChar)
            {
                _velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);
                isgrounded = false;
            }
            else if(runVel)
            {
                _velocity.y = vel;
                isgrounded = false;
                runVel = false;
            }

            // Player movement vector
            var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
            // At 30 fps with groundDamping 20, each frame closes about two thirds of the gap to
            // the target speed; in air with 5 it closes about a sixth.
            _velocity.x = Mathf.Lerp(_velocity.x, _tempVel * runSpeed, Time.deltaTime * smoothedMovementFactor);

            // Jump gravity
            _velocity.y += gravity * Time.deltaTime;

            // Move player character
            _controller.move(_velocity * Time.deltaTime);
        }
        else
        {
            // Player wont move
            _velocity.x = 0;

            // Jump gravity
            _velocity.y += gravity * Time.deltaTime;

            // Move player character
            _controller.move(_velocity * Time.deltaTime);
        }
    }

    private void LateUpdate()
    {
        // Repeats the landing check after every Update has run, which catches a landing made by
        // this frame's move.
        if(moveChar && _controller.isGrounded && !isgrounded)
        {
            _animator.SetInteger("charstate", (int)AnimList.walk);
            Pet.BroadcastMessage("RunTrigger", "run", SendMessageOptions.DontRequireReceiver);
            isgrounded = true;
        }
    }
}
