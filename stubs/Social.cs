// Stands in for the sign-in/leaderboard service behind UnityEngine.Social (Game Center / Google Play):
// the local user signs in and scores are reported while the phone is online (EngineHost.Online), else both fail;
// scores are recorded and logged, the leaderboard UI is only logged.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{

			public void Authenticate(Action<bool> callback)
			{
				SocialStandIn.mRecord("authenticate");
				if (callback != null) StandInDelivery.mLater(callback.Target, () => callback(EngineHost.Online));
			}
		}

		static readonly ILocalUser sLocalUser = new LocalUser();

		public static ILocalUser localUser => sLocalUser;

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			SocialStandIn.Scores.Add(new KeyValuePair<string, long>(board, score));
			SocialStandIn.mRecord("report score " + score + " to " + board);
			if (callback != null) StandInDelivery.mLater(callback.Target, () => callback(EngineHost.Online));
		}

		public static void ShowLeaderboardUI() { SocialStandIn.mRecord("show leaderboard"); }
	}

	// The stand-in's state, for the host and the tests.
	public static class SocialStandIn
	{
		public static readonly List<string> Calls = new List<string>();
		public static readonly List<KeyValuePair<string, long>> Scores = new List<KeyValuePair<string, long>>();	// (board, score)

		public static void Reset()
		{
			Calls.Clear();
			Scores.Clear();
		}

		internal static void mRecord(string call)
		{
			Calls.Add(call);
			Debug.Log("Social: " + call);
		}
	}
}
