/*
 * Sets the settings toggles from OptionsManager each time the panel is enabled and shows logout
 * only when signed in to Facebook; it also forwards logout and URL opening.
 */
using UnityEngine;

public class settingsCheck : MonoBehaviour {
    public UnityEngine.UI.Toggle music;

    public UnityEngine.UI.Toggle sfx;

    public UnityEngine.UI.Toggle notify;

    public GameObject logout;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        settoggles();
        logout.SetActive(FB.IsLoggedIn);
    }

    void settoggles() {
        notify.isOn = OptionsManager.Instance.AllowNotifications;
        // A volume above zero shows the toggle on; zero or below shows it off.
        music.isOn = (OptionsManager.Instance.BGVolume > 0) ? true : false;
        sfx.isOn = (OptionsManager.Instance.FXVolume > 0) ? true : false;
    }

    public void Logout() {
        FBManager.Instance.Logout();
    }

    public void OpenURL(string s) {
        Application.OpenURL(s);
    }
}
