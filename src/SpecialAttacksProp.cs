/*
 * Lets other components switch the weapon's box collider and the separate circle collider on or
 * off, each through its own method.
 */
using UnityEngine;

public class SpecialAttacksProp : MonoBehaviour {

    public BoxCollider2D WeaponCollider;

    public CircleCollider2D CircleCollider;

	// Use this for initialization
	void Start () {
	
	}

    public void EnableCollider(bool b)
    {
        WeaponCollider.enabled = b;
    }

    public void EnableCircle(bool b)
    {
        CircleCollider.enabled = b;
    }
}
