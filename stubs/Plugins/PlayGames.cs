// Stand-in for the Google Play Games plugin (sign-in service): a local player signs in; reported scores
// are kept, the best per board, and the leaderboard UI logs the board(s) with their scores.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static void Activate()
		{
			if (!(Social.Active is PlayGamesPlatform))
				Social.Active = new PlayGamesPlatform();
		}

		public ILocalUser localUser => this;
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("signed in: local player");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (authenticated && (!best.TryGetValue(board, out long kept) || score > kept))
				best[board] = score;
			callback(authenticated);
		}

		public void ShowLeaderboardUI() => Debug.Log("leaderboards: " + string.Join(", ", best.Select(b => b.Key + " " + b.Value)));
		public void ShowLeaderboardUI(string leaderboardId) => Debug.Log("leaderboard " + leaderboardId + ": " + (best.TryGetValue(leaderboardId, out long s) ? s + "" : "no score"));
	}
}
