/*
 * Wraps the AdColony SDK as one of AdManager's ad providers. Awake configures the SDK, AdManager
 * reaches ShowVideo by message, and each outcome goes back through AdManager's static VideoFailed
 * or VideoCompleted.
 */
using UnityEngine;

public class AdColonySystem : MonoBehaviour {

    public string AC_appIDIOS;

    public string AC_zoneIDIOS;

    public string AC_appIDAndroid;

    public string AC_zoneIDAndroid;

    public bool TestMode;

    private string version;
    private string id;
    private string space;

    public static AdColonySystem Instance;

	// Use this for initialization
	void Start ()
    {
	    
	}

    void Awake()
    {
        Instance = this;
        // Configuration uses the Android IDs and a Google store tag whatever the platform.
        version = "version:" + Application.version + ",store:google";
        id = AC_appIDAndroid;
        space = AC_zoneIDAndroid;

        AdColony.Configure(version, id, new string[] { space });
    }
	
    public void ShowVideo()
    {
        if (AdColony.IsVideoAvailable(space))
        {
            Debug.Log("Playing AdColony Video");
            // The callbacks are assigned just before showing, so the finish event reaches this
            // component's handler.
            AdColony.OnVideoStarted = OnVideoStarted;
            AdColony.OnVideoFinished = OnVideoFinished;
            AdColony.ShowVideoAd(space);
        }
        else
        {
            // Reporting failure lets AdManager retry once or give up.
            AdManager.VideoFailed();
            Debug.Log("AC No ads available");
        }
    }
    protected void OnVideoStarted()
    {
        Debug.Log("AC video started");
    }
    protected void OnVideoFinished(bool watched)
    {
        if (!watched)
        {
            AdManager.VideoCompleted(VideoResults.Skipped);
            Debug.Log("AC video skipped");
        }
        else
        {
            AdManager.VideoCompleted(VideoResults.Completed);
            Debug.Log("AC video watched");
        }
    }



}
