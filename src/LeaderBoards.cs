/*
 * Connects to Google Play Games to show or submit to its leaderboard, and tracks whether the local
 * user is signed in. init activates the platform once and then runs the given action. A successful
 * login stores the auto-login preference and opens the leaderboard UI.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class LeaderBoards : MonoBehaviour {

	public bool Connected;
	public bool didInit;
	public string AndroidLeaderBoard;
	public string IOSLeaderBoard;
	private delegate void ProcessLogin();
	
	public static LeaderBoards Instance;
	
	public System.Action<bool> HighScoreCheck;
	// Use this for initialization
	void Start () {
	
	
		HighScoreCheck += checkscoresubmit;
		
		if(DataManager.Instance.AutoLogin)
		{
			// When auto-login is saved, the platform is initialised and sign-in is attempted as
			// soon as this component starts.
			init(runlogin);
		}
	}
	
	//initialize authentication options
	void init(System.Action p)
	{
		// Create client configuration
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		
		// Enable debugging output (recommended)
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		
		didInit = true;
		p();
	}
	
	public void login()
	{
		if(!didInit)
		{
			init(runlogin);
		}
		else
		{
			runlogin();
		}	
	}
	
	private void runlogin()
	{
		Social.localUser.Authenticate((bool success) =>
		                              {				
			Connected = success;
			
			if(Connected)
			{
				didInit = true;
				// Saved only the first time, so later logins do not rewrite the preference.
				if(!DataManager.Instance.AutoLogin)
				{
					DataManager.Instance.AutoLogin = true;
					DataManager.Instance.SaveData(5);
				}
				ShowLeaderboards();
				
			}
		});
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	public void ShowLeaderboards()
	{
		if(Connected)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			// When not connected, login runs, and its success callback calls this method again to
			// open the UI.
			login();
		}
	}
	
	public void SubmitScore(int score)
	{
		if(Connected)
		{
			string id = AndroidLeaderBoard;
			
			// Skipped silently while not connected. The result reaches checkscoresubmit through
			// HighScoreCheck.
			Social.ReportScore(score,id, HighScoreCheck );
		}
	}
	
	
	private void checkscoresubmit(bool b)
	{
		
		if(b)
		{
			Debug.Log("Score Submitted");
		}
		else
		{
			Debug.Log("Score Failed");
		}
	}
}
