using UnityEngine;

/// <summary>
/// Plain data: whether an attack is active and how much damage it deals.
/// </summary>
public class PlayerWeapon : MonoBehaviour {
	public bool inAttack;
	public float Damage;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
