/*
 * Singleton wrapper around FB.Login: each result is packed into an FBStatus, passed to RanFBLogin
 * listeners and kept in LoginStatus. An fblogin PlayerPrefs marker set on success makes Start log
 * in again on the next launch, and Logout clears it.
 */
using UnityEngine;

public class FBManager : MonoBehaviour {

	public static FBManager Instance;

	public System.Action<FBStatus> RanFBLogin;
	public FBStatus LoginStatus;


	// Use this for initialization
	void Start () {
		// LoginStatus starts non-null with an empty message, before any login result arrives.
		LoginStatus = new FBStatus{ ErrorMessage = string.Empty};
		if (!string.IsNullOrEmpty (PlayerPrefs.GetString ("fblogin", string.Empty))) {
			Login ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Awake() {
		Instance = this;
	}

	public void Login() {
		FB.Login("email, publish_actions", delegate (FBResult result) {
			FBStatus mystatus = new FBStatus();
			if (result.Error != null) {
				mystatus.HasError = true;
				mystatus.ErrorMessage = result.Error;
				mystatus.IsLoggedIn = false;
				Debug.Log ("Error Response:\n" + result.Error);

			} else if(!FB.IsLoggedIn) {
				// No error but not logged in is treated as a cancel and reported with HasError
				// set.
				Debug.Log ("Login cancelled by Player");
				mystatus.HasError = true;
				mystatus.ErrorMessage = "Login Cancelled";
				mystatus.IsLoggedIn = false;

			} else	{
				mystatus.HasError = false;
				mystatus.ErrorMessage = string.Empty;
				mystatus.IsLoggedIn = true;
				PlayerPrefs.SetString ("fblogin", "yes");
				PlayerPrefs.Save();

			}


			// Listeners run before LoginStatus is replaced, so during the callback LoginStatus
			// still holds the previous result.
			if (RanFBLogin != null) {
				RanFBLogin(mystatus);
			}
			LoginStatus = mystatus;

		});

	}


	public void Logout() {
		FB.Logout ();
		PlayerPrefs.SetString ("fblogin", string.Empty);
		PlayerPrefs.Save();
	}
}

public class FBStatus {
	public bool IsLoggedIn;
	public bool HasError;
	public string ErrorMessage;
}
