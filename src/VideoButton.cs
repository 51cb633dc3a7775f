using UnityEngine;

public class VideoButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Ad playback and rewards are left to AdManager; this method is only the button hook.
    /// </summary>
    public void PlayVideo()
    {
        AdManager.PlayVideo();
    }
}
