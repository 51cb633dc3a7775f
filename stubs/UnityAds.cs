// Stands in for Unity Ads (Advertisement, ShowOptions, ShowResult): a plain stand-in whose ads are always ready and always watched, not the real service.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string appId, bool testMode)
		{
		}

		public static bool IsReady(string placement)
		{
			return true;
		}

		public static void Show(string placement, ShowOptions options)
		{
			EngineHost.Print("ad shown: unity ads " + (placement ?? "default"));
			EngineHost.Schedule(3f, () => {
				if (options != null && options.resultCallback != null)
					options.resultCallback(ShowResult.Finished);
			});
		}
	}
}
