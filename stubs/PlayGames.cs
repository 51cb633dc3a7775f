// Stands in for Google Play Games (PlayGamesPlatform, PlayGamesClientConfiguration) and the engine's Social leaderboards: a plain local stand-in, not the real service.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if (instance == null)
				instance = new PlayGamesPlatform();
			return instance;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser
	{
		public void Authenticate(Action<bool> callback)
		{
			// Authentication always succeeds here, on a scheduled call, unlike Unity's Social API,
			// which reports false when sign-in fails.
			EngineHost.Schedule(0f, () => {
				if (callback != null)
					callback(true);
			});
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly SocialPlatforms.LocalUser user = new SocialPlatforms.LocalUser();
		static readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static SocialPlatforms.LocalUser localUser
		{
			get { return user; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			string id = board ?? string.Empty;
			long kept;
			if (!best.TryGetValue(id, out kept) || score > kept)
				best[id] = score;
			EngineHost.Print("score reported: " + id + " " + score + " (best " + best[id] + ")");
			EngineHost.Schedule(0f, () => {
				if (callback != null)
					callback(true);
			});
		}

		/// <summary>
		/// Only prints the best score kept for each board, whereas Unity opens the platform's
		/// leaderboard screen.
		/// </summary>
		public static void ShowLeaderboardUI()
		{
			if (best.Count == 0)
				EngineHost.Print("leaderboard: no scores");
			foreach (KeyValuePair<string, long> pair in best)
				EngineHost.Print("leaderboard " + pair.Key + ": " + pair.Value);
		}
	}
}
