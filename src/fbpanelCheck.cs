/*
 * Shows logout, share and the group leaderboard when signed in to Facebook, and login and the
 * compete leaderboard when not. It refreshes this on enable and again when a login started from
 * this panel reports back.
 */
using UnityEngine;

public class fbpanelCheck : MonoBehaviour {
    public GameObject logout;
    public GameObject login;
    public GameObject share;
    public GameObject LeaderCompete;
    public GameObject LeaderGroup;

    private bool hasaction;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        logout.SetActive(FB.IsLoggedIn);
        share.SetActive(FB.IsLoggedIn);
        login.SetActive(!FB.IsLoggedIn);
        LeaderGroup.SetActive(FB.IsLoggedIn);
        LeaderCompete.SetActive(!FB.IsLoggedIn);
    }

    void OnDisable()
    {
        if (hasaction)
        {
            FBManager.Instance.RanFBLogin -= setlogin;
        }
    }

    public void Login() {
        // The handler is added before Login is called, so the result is caught even if it is
        // raised during the call; hasaction lets OnDisable remove the handler if the panel closes
        // first.
        FBManager.Instance.RanFBLogin += setlogin;
        hasaction = true;
        FBManager.Instance.Login();
    }

    void setlogin(FBStatus stat)
    {
        // The handler removes itself, so each Login call is answered once.
        FBManager.Instance.RanFBLogin -= setlogin;
        hasaction = false;
        logout.SetActive(stat.IsLoggedIn);
        share.SetActive(stat.IsLoggedIn);
        login.SetActive(!stat.IsLoggedIn);
        LeaderGroup.SetActive(stat.IsLoggedIn);
        LeaderCompete.SetActive(!stat.IsLoggedIn);
    }
}
