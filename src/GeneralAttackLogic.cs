/*
 * Drives one enemy: once enabled it waits in PreRun until the player tagged "Player" comes within
 * MoveThreshold, runs, then fires a single attack trigger when within AttackThreshold. A hit from
 * a "PlayerWeapon" collider starts the PlayerDeath coroutine, which plays a death effect, notifies
 * other components by SendMessage, and finally asks for "destroyme". Global state strings from
 * StateChanger.ChangeState pause, resume or instantly remove the enemy while it is subscribed
 * between OnEnable and OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralAttackLogic : MonoBehaviour {
	
	public CurrentState _State = CurrentState.Inactive;
	
	GameObject MainCharacter;
	private GameObject Audio;
	
	private Animator anim;
	
	public GameObject Sprites;		// This lets us switch the sprites on death (for blood and dust effects)
	public GameObject Particle;		// More detailed particle option for blood fx

	/// <summary>
	/// Set by Attack so the Run state fires at most one attack per activation; OnEnable clears it.
	/// </summary>
	private bool DidAttack;
	
	public float AttackThreshold;		    // Used to judge if we're close enough to attack player
	public float MoveThreshold;
	
	/// <summary>
	/// Guards against starting PlayerDeath more than once while the weapon stays in contact;
	/// CONTINUE also checks it.
	/// </summary>
	private bool indeath;

	public bool IsActive;

	public int AttackFX;
	public int DeathFX;
    public int DeathFX2;
	
	public string Death;
						
	public bool UsesParticles;
	
	public BoxCollider2D[] Colliders;
	
	public string[] Attacks;
	
	public bool UseRandomAttack;

    void Update()
    {
        if (!this.IsActive)
            return;

        switch (this._State)
        {
            case CurrentState.PreRun:
                {
                    // Is the player close enough to start running yet?
                    if (Vector3.Distance(this.transform.position, this.MainCharacter.transform.position) <= this.MoveThreshold)
                    {
                        StartTheRun();
                    }

                }
                break;
            case CurrentState.Run:
                {
                    if (!DidAttack)
                    {
                        // If we are close enough, just jump on him.
                        if (Vector3.Distance(this.transform.position, this.MainCharacter.transform.position) <= this.AttackThreshold)
                        {
                            Attack();
                        }
                    }
                }
                break;
        }
    }
	
	
	void OnEnable()
	{
		// Paired with the unsubscribe in OnDisable so a disabled enemy gets no state changes.
		StateChanger.ChangeState += SwitchState;
		
		
		this.indeath = false;
		
		this._State = CurrentState.Setup;
		Sprites.SetActive(true);
		
		if(this.Particle != null)
			this.Particle.SetActive(false);
		
		//If we accidentally turn this on before it can call SetBool
		if(this.anim == null)
			this.anim = this.GetComponent<Animator>();
		anim.SetInteger("charstate",0);
		anim.SetBool("canAttack",true);
		this.DidAttack = false;
		
		// Looked up on every enable; Update reads its position each frame while active.
		this.MainCharacter = GameObject.FindGameObjectWithTag("Player");
		this.Audio = GameObject.Find("Managers");
		
		for(int i =0; i<this.Colliders.Length;i++) {
			this.Colliders[i].enabled = true;
		}
		// Ends the reset in PreRun, so Update waits for the MoveThreshold check before running.
		this._State = CurrentState.PreRun;
		IsActive = true;
	}
	
	void OnDisable()
	{
		IsActive=false;
		StateChanger.ChangeState -= SwitchState;	
		this._State = CurrentState.Inactive;
	}

    void StartTheRun()
    {
        this._State = CurrentState.Run;
        
        // Receivers on this object may ignore the message, since no receiver is required.
        gameObject.SendMessage("moveCharacters", true, SendMessageOptions.DontRequireReceiver);
        anim.SetInteger("charstate", 1);
    }	                
	void Attack()
	{
		string s = string.Empty;
		
		if(this.UseRandomAttack)
		{
			// The integer Range excludes its upper bound, so with 3 attacks the index is 0, 1 or
			// 2.
			s = this.Attacks[UnityEngine.Random.Range(0,this.Attacks.Length)];	
		}
		else
		{
			s = this.Attacks[0];
		}
		
		anim.SetTrigger(s);
		
		this.DidAttack = true;
		
	}				
	/// <summary>
	/// Both Enter and Stay can start the death; indeath is set before the coroutine's first yield,
	/// so only one runs.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		
		if(other.gameObject.tag == "PlayerWeapon" && !this.indeath)
		{
			StartCoroutine("PlayerDeath");
		}
	}
	void OnTriggerStay2D(Collider2D other)
	{
		
		if(other.gameObject.tag == "PlayerWeapon" && !this.indeath)
		{
			StartCoroutine("PlayerDeath");
		}
	}

	
	IEnumerator PlayerDeath()
	{
		this.indeath = true;
		IsActive = false;
		this._State = CurrentState.Hit;
		anim.SetTrigger("stopAttack");
		
		for(int i=0;i<this.Colliders.Length;i++) {
			this.Colliders[i].enabled = false;
		}
		bool playeddeath = false;
		
		// Range(0,10) gives 0–9; values 0–5 pass, a 60% chance of the particle death when
		// particles are used.
		if(this.UsesParticles && UnityEngine.Random.Range(0,10) <= 5) {
			playeddeath = true;
			this.Sprites.SetActive(false);
			this.Particle.SetActive(true);
			
			this.Audio.SendMessage("PlayFX",this.DeathFX2);
		}
		if(!playeddeath) {
			anim.SetInteger("charstate",4);
			this.Audio.SendMessage("PlayFX",this.DeathFX);
		}
		// Objects whose name contains "Fodder" skip the RunEnd message.
		if(!gameObject.name.Contains("Fodder")) {
			gameObject.SendMessage("RunEnd",SendMessageOptions.DontRequireReceiver);
		}
		
		// Leaves the death effect visible for 3.3 seconds before removal.
		yield return new WaitForSeconds((float)3.3);
		
		gameObject.SendMessage("KilledEnemy",SendMessageOptions.DontRequireReceiver);
		// Two frames pass between KilledEnemy and destroyme.
		yield return null;
		yield return null;
		gameObject.SendMessage("destroyme",SendMessageOptions.DontRequireReceiver);
		
		this._State = CurrentState.Dead;
		
	}
	
		void SwitchState(string state)
	{
		switch(state) {
		case "GAMEOVER":
		case "PORTALPAUSE":
			gameObject.SendMessage("moveCharacters",false,SendMessageOptions.DontRequireReceiver);
			anim.SetInteger("charstate",0);
			this._State = CurrentState.Paused;
			IsActive = false;
			break;
		
		case "CONTINUE":
			// A dying enemy stays down.
			if(this.indeath) break;
			gameObject.SendMessage("moveCharacters",true,SendMessageOptions.DontRequireReceiver);
			anim.SetInteger("charstate",1);
			this._State = CurrentState.Run;
			IsActive = true;
			break;
			
		// Removes the enemy without the death effect, whatever its current state.
		case "INSTADEATH":
			gameObject.SendMessage("destroyme",SendMessageOptions.DontRequireReceiver);
			break;
		}	
	}	
}
