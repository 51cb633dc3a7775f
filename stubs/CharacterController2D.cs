// Stands in for the CharacterController2D add-on: moves its object over a flat ground at y = 0, with no physics.
using System;
using UnityEngine;

public class CharacterController2D : MonoBehaviour {

	// Nothing raises these: there are no colliders to hit, so no listener is kept.
	public event Action<RaycastHit2D> onControllerCollidedEvent { add { } remove { } }
	public event Action<Collider2D> onTriggerEnterEvent { add { } remove { } }
	public event Action<Collider2D> onTriggerExitEvent { add { } remove { } }

	/// <summary>
	/// The last move over the Time.deltaTime it was made in.
	/// </summary>
	public Vector3 velocity;

	/// <summary>
	/// True while the object stands on the ground (y = 0).
	/// </summary>
	public bool isGrounded {
		get { return transform.position.y <= 0f; }
	}

	/// <summary>
	/// Moves by deltaMovement, stopping on the ground: the object never goes below y = 0.
	/// </summary>
	public void move (Vector3 deltaMovement) {
		Vector3 start = transform.position;
		Vector3 end = start + deltaMovement;
		if (end.y < 0f)
			end.y = 0f;
		transform.position = end;
		if (Time.deltaTime > 0f)
			velocity = (end - start) / Time.deltaTime;
	}
}
