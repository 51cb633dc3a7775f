/*
 * Chooses which provider object plays a video and relays the outcome. Providers are reached
 * through the ShowVideo message and answer through the static VideoFailed and VideoCompleted,
 * which forward to Instance. Those fire OnVideoFail or OnVideoCompleted and resume audio.
 * Providers are counted once, in Awake.
 */
using UnityEngine;
public class AdManager : MonoBehaviour {

    public GameObject[] Ads;

    public bool Randomize;

    public static AdManager Instance;

    public bool TryAgain;

    public static System.Action<VideoResults> OnVideoCompleted;
    public static System.Action OnVideoFail;

    /// <summary>
    /// True while a retry is in flight, which limits TryAgain to one extra attempt per request.
    /// </summary>
    private bool intry;

    private bool hasProviders;

    private bool SingleProvider;

    private int lastIndex = -1;


    void Awake()
    {
        Instance = this;
        hasProviders = Ads.Length > 0;
        SingleProvider = Ads.Length == 1;

    }

    public void Playvideo()
    {
        if (hasProviders)
        {
            // Audio stays paused until Videocompleted or a final Videofailed resumes it; paused first,
            // since a provider may report failure during ShowVideo.
            AudioManager.Instance.PauseAudio(true);

            if (SingleProvider)
            {
                Ads[0].SendMessage("ShowVideo",SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                if (Randomize)
                {
                    int i = UnityEngine.Random.Range(0, Ads.Length);
                    Ads[i].SendMessage("ShowVideo", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    // Round robin: with three providers the calls use 0, 1, 2, then lastIndex
                    // reaches 3 and wraps to 0.
                    if(lastIndex == -1 || lastIndex == Ads.Length)
                    {
                        lastIndex = 0;
                    }
                    Ads[lastIndex].SendMessage("ShowVideo", SendMessageOptions.DontRequireReceiver);
                    lastIndex++;
                }
            }
        }
        else
        {
            // With no providers neither event fires and audio is not paused.
            Debug.Log("No Ad providers");
        }
    }

    public void Videofailed()
    {

        // The retry goes through Playvideo again, so with Randomize or round robin it may use a
        // different provider. A second failure ends the request.
        if (TryAgain && !intry)
        {
            intry = true;
            this.Playvideo();
        }
        else
        {
            intry = false;

            if (OnVideoFail != null)
            {
                OnVideoFail();
            }
            AudioManager.Instance.PauseAudio(false);
        }
    }

    public void Videocompleted(VideoResults results)
    {
        intry = false;
        if (OnVideoCompleted != null)
        {
            OnVideoCompleted(results);
        }
        AudioManager.Instance.PauseAudio(false);
    }

    public static void VideoFailed()
    {
        Instance.Videofailed();
    }

    public static void VideoCompleted(VideoResults results)
    {
        Instance.Videocompleted(results);
    }

    public static void PlayVideo()
    {
        Instance.Playvideo();
    }

}
