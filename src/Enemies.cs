/*
 * Holds per-enemy data (kind, attack style, state, knock-back flag, HP, damage and track
 * difficulty) plus nested enums for the kinds, attacks and states; it has no behaviour.
 */
using UnityEngine;


public class Enemies : MonoBehaviour {


	
	public EnemyType EType;
	public EnemyAttackType ATKType;
	public bool CanKnockBack;
	public EnemyState EState;

	public float HP = 1;
	public float DMG = 1;
	public TrackDefinitions.TrackDifficulty Difficulty = TrackDefinitions.TrackDifficulty.one;



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public enum EnemyType {
		Fighter,
		Boss,
		Flying
	}

	public enum EnemyAttackType {
		Melee,
		Projectile,
		Diver
	}

	public enum EnemyState {
		Idle,
		Attack,
		Dead
	}

}
