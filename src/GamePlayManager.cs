/*
 * Runs the game's run cycle as a state machine. Buttons and hazards set IntendedState, and Update
 * calls ProcessState whenever it differs from CurrentState. ProcessState picks a transition from
 * the current and intended pair, and WaitForStart, StartRun and GameOver raise static events for
 * other components to reset, spawn or move things, then commit CurrentState. Hazards report
 * through the static FellInPit and SpikeHit, which raise Pitfall, and this component subscribes to
 * it only while enabled. Pairs with no handler leave CurrentState unchanged, so ProcessState runs
 * again every frame until IntendedState changes.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
// ReSharper disable TooManyArguments
// ReSharper disable RedundantAssignment
// ReSharper disable RedundantCheckBeforeAssignment
// ReSharper disable RedundantNameQualifier

public class GamePlayManager : MonoBehaviour 
{

	/// <summary>
	/// CurrentState is only assigned by the transition methods; IntendedState is the requested
	/// target.
	/// </summary>
	public GameState CurrentState;
	public GameState IntendedState;

	public Button JumpButton;
	public Button AttackButton;

	public GameObject Coins;
	public GameObject box;
	/// <summary>
	/// Number of coins the next spawncoins call creates; reset to 1 after each call.
	/// </summary>
	public int coincount = 1;


	//difficulty setup
	public int GameDifficulty;


	public Text DistanceText;

	public Transform Player;

	public enum GameState
	{
		WaitForStart,
		Running,
		Paused,
		Done,
        MainMenu
	}

	private bool started = false;
    
	/// <summary>
	/// Static events that other components subscribe to; each is raised only after a null check.
	/// </summary>
	public static event Action DestroyTracks;
	public static event Action SpawnTracks;
	public static event Action<bool> MoveCharacters;
	public static event Action ResetCharacter;
	public static event Action ResetStats;
	public static event Action Pitfall;
    
    public static event Action<DemoScene.AnimList> ChangeAnim;


	void Start()
	{
        
		//setup default values
		GameDifficulty = 1;


	}

	/// <summary>
	/// Moves one step per press: from Done it requests WaitForStart, and from WaitForStart it
	/// requests Running. CurrentState changes only on a later Update, so one press from Done does
	/// not also reach Running.
	/// </summary>
	public void ResetButton()
	{
		if(this.CurrentState == GameState.Done)
		{
			IntendedState = GameState.WaitForStart;
		}
        
		if(this.CurrentState == GameState.WaitForStart)
		{
			IntendedState = GameState.Running;
		}
	}


	void Update()
	{


        
			if(this.CurrentState != this.IntendedState)
			{
				ProcessState ();
			}
			else
			{

			}




	}

	void OnEnable() 
	{
		GamePlayManager.Pitfall += pitfall;
	}

	void OnDisable()
	{
		GamePlayManager.Pitfall -= pitfall;
	}

	/// <summary>
	/// The first call only sets started; from the second call on it requests the same steps as
	/// ResetButton.
	/// </summary>
	void StartGameFunction()
	{
		if(started)
		{


			if(this.CurrentState == GameState.Done)
				{
					IntendedState = GameState.WaitForStart;
				}

					if(this.CurrentState == GameState.WaitForStart)
					{
						IntendedState = GameState.Running;
					}


		}

		started = true;
	}

    

	void ChangeAnimation(DemoScene.AnimList a)
	{
        
		if(ChangeAnim != null)
		{
			ChangeAnim(a);
		}
	}

	void changeLevel(int level)
	{

	}

	public void spawncoins(Vector3 v)
	{
		for(int i = 0; i < coincount; i++)
		{
			
			var g = Instantiate(Coins);
			
			// Every coin is placed at v, so with coincount 3 three coins sit on the same spot.
			g.transform.position = v;
		}
		coincount = 1;
	}

	void ProcessState()
	{

		switch (this.CurrentState)
		{
		case GameState.Done :
			// From Done only a WaitForStart request does any work; MainMenu has no handler.
			switch(IntendedState)
			{
				
			case GameState.WaitForStart : WaitForStart();
                
				break;
			case GameState.MainMenu:

				break;
			}
			break;
			
		case GameState.Paused :
			switch(IntendedState)
			{
			case GameState.Done : GameOver(true);
				break;
			case GameState.MainMenu:
                break;
			// Running and MainMenu requests from Paused have no action, so CurrentState stays
			// Paused.
			case GameState.Running: 
				break;
			case GameState.WaitForStart: WaitForStart();
				break;
			}
                break;
			
		case GameState.Running :
			switch(IntendedState)
			{
			// Reached when pitfall requests Done during a run.
			case GameState.Done :	GameOver(false);
				break;
			case GameState.Paused:
				break;	
			}
			break;
			
		case GameState.WaitForStart:
			switch(IntendedState)
			{
			case GameState.MainMenu:
                    
				break;
			case GameState.Running : StartRun();
				break;	
			}
			break;
		}

	}
	

	/// <summary>
	/// Stops and resets the characters, clears the tracks and stats, then commits WaitForStart.
	/// </summary>
	public void WaitForStart()
	{
     
		
		if(MoveCharacters != null)
		{  
			MoveCharacters(false);
		}

		if(ResetCharacter != null)
		{
			ResetCharacter();
		}
		

		if(DestroyTracks != null)
		{
			DestroyTracks();
		}


		if(ResetStats != null)
		{
			ResetStats();
		}

		this.CurrentState = GameState.WaitForStart;
	}

	void GameOver(bool forcequit)
	{
        

			if(forcequit)
			{
				
			}

			if(MoveCharacters != null)
			{
				MoveCharacters(false);
			}


		this.CurrentState = GameState.Done;
	}


	/// <summary>
	/// Tracks are spawned before the characters start moving, then the Running state is committed.
	/// </summary>
	void StartRun()
	{

		
			if(SpawnTracks != null)
			{
				SpawnTracks();
			}


			if(MoveCharacters != null)
			{
				MoveCharacters(true);
			}
		
		this.CurrentState = GameState.Running;




		}
	

	/// <summary>
	/// Pits and spikes raise the same Pitfall event, so both end the run the same way.
	/// </summary>
	public static void FellInPit()
	{
		
		if(GamePlayManager.Pitfall != null)
			GamePlayManager.Pitfall();
	}

	public static void SpikeHit()
	{
		
		if (GamePlayManager.Pitfall != null)
			GamePlayManager.Pitfall();
	}

	/// <summary>
	/// Waits one frame, then sends "start" to the Player-tagged object's PlayMaker FSM and
	/// "startGame" to this object's FSM.
	/// </summary>
	IEnumerator forcewalk()
	{
		yield return null;

		var p = GameObject.FindGameObjectWithTag("Player");
		p.GetComponent<PlayMakerFSM>().SendEvent("start");
		GetComponent<PlayMakerFSM>().SendEvent("startGame");


	}

	void pitfall()
	{
		
		// Only requests Done; GameOver runs on a later Update, while the dead animation is
		// requested right away.
		IntendedState = GameState.Done;
		ChangeAnimation(DemoScene.AnimList.dead);
	}

}
