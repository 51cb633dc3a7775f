/*
 * Wraps Unity Ads for video ads. Awake stores itself as Instance and initializes the service with
 * the Android game ID when the platform supports ads. ShowVideo plays the Android placement when
 * it is ready, and ProcessResults forwards the outcome to AdManager.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdSystem : MonoBehaviour {

    public string IosID;
    public string AndroidID;

    public string IosAdSpace;
    public string AndroidAdSpace;

    public bool TestMode = false;

    string id, space;

    public static UnityAdSystem Instance;

	// Use this for initialization
	void Start () {
		
	}

    void Awake()
    {
        Instance = this;
        id = AndroidID;
        // An empty placement string is passed as null, so the calls below use the default
        // placement.
        space = (AndroidAdSpace == "") ? null : AndroidAdSpace;
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(id, TestMode);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    public void ProcessResults(ShowResult o)
    {
        // Failed goes to VideoFailed; Finished and Skipped both go to VideoCompleted with their
        // matching result.
        switch (o)
        {
            case ShowResult.Failed:
                AdManager.VideoFailed();
                break;
            case ShowResult.Finished:
                AdManager.VideoCompleted(VideoResults.Completed);
                break;
            case ShowResult.Skipped:
                AdManager.VideoCompleted(VideoResults.Skipped);
                break;
        }
    }

    public void ShowVideo()
    {
        // When no ad is ready, nothing is shown and no result callback runs.
        if (Advertisement.IsReady(space))
        {
            ShowOptions o = new ShowOptions();
            o.resultCallback = ProcessResults;
            Advertisement.Show(space, o);
        }
    }
}
