// Stands in for the AdColony ads plug-in: a plain stand-in whose videos are always available and always watched, not the real service.
using System;
using UnityEngine;

public static class AdColony
{
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;

	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return true;
	}

	public static bool ShowVideoAd(string zoneId)
	{
		EngineHost.Print("ad shown: adcolony " + zoneId);
		EngineHost.Schedule(0f, () => {
			if (OnVideoStarted != null)
				OnVideoStarted();
		});
		EngineHost.Schedule(3f, () => {
			if (OnVideoFinished != null)
				OnVideoFinished(true);
		});
		return true;
	}
}
