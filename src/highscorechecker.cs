/*
 * Shows the share button when signed in to Facebook and the login button otherwise. A login
 * started here swaps the buttons only if it succeeds, and disabling the object hides both.
 */
using UnityEngine;

public class highscorechecker : MonoBehaviour {

    public GameObject sharebutton;

    public GameObject loginbutton;

    private bool hasaction;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        if (FB.IsLoggedIn)
        {
            sharebutton.SetActive(true);
            loginbutton.SetActive(false);
        }
        else {
            sharebutton.SetActive(false);
            loginbutton.SetActive(true);
        }
    }

    void OnDisable()
    {
        // Removes a handler still pending from Login, so it is not called after the panel is
        // hidden.
        if (hasaction) {
            FBManager.Instance.RanFBLogin -= checklogin;
            hasaction = false;
        }
        sharebutton.SetActive(false);
        loginbutton.SetActive(false);
    }

    void checklogin(FBStatus stat)
    {
        FBManager.Instance.RanFBLogin -= checklogin;
        // A failed login leaves the login button shown; in both cases the handler removes itself
        // first.
        if (stat.IsLoggedIn)
        {
            sharebutton.SetActive(true);
            loginbutton.SetActive(false);
        }      
    }

    public void Login()
    {
        FBManager.Instance.RanFBLogin += checklogin;
        hasaction = true;
        FBManager.Instance.Login();
    }

}
