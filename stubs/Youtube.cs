// Stands in for the YouTube player binding (IYoutubeDelegate, IYoutubeBinding): a plain stand-in that plays no video but reports its playing and finishing, not the real player.
using System;
using UnityEngine;

public class IYoutubeDelegate : MonoBehaviour
{
	public enum MPMoviePlaybackState
	{
		MPMoviePlaybackStatePlaying,
		MPMoviePlaybackStateFinish
	}

	internal static IYoutubeDelegate Instance;

	public event Action<MPMoviePlaybackState> MPMoviePlaybackStateCallback;

	void Awake()
	{
		Instance = this;
	}

	internal void Raise(MPMoviePlaybackState state)
	{
		if (MPMoviePlaybackStateCallback != null)
			MPMoviePlaybackStateCallback(state);
	}
}

public static class IYoutubeBinding
{
	static bool autoClose;

	public static void SetAutoCloseOnComplete(bool close)
	{
		autoClose = close;
	}

	public static bool PlayVideo(string url, string quality)
	{
		EngineHost.Print("youtube video played: " + url + " (" + quality + ")");
		EngineHost.Schedule(0f, () => {
			if (IYoutubeDelegate.Instance != null)
				IYoutubeDelegate.Instance.Raise(IYoutubeDelegate.MPMoviePlaybackState.MPMoviePlaybackStatePlaying);
		});
		EngineHost.Schedule(5f, () => {
			if (IYoutubeDelegate.Instance != null)
				IYoutubeDelegate.Instance.Raise(IYoutubeDelegate.MPMoviePlaybackState.MPMoviePlaybackStateFinish);
		});
		return true;
	}
}
