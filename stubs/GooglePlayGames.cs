// Stand-in for Google Play Games (sign-in, leaderboards, achievements and events): a stand-in player
// signs in at once; scores, achievements and event counts are kept in memory for the device, that is
// the data folder. Reports before sign-in fail (callback false).
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static Dictionary<string, PlayGamesPlatform> devices = new Dictionary<string, PlayGamesPlatform>();

		bool authenticated;
		Dictionary<string, long> bestScores = new Dictionary<string, long>();
		List<string> achievements = new List<string>();
		PlayGamesEvents events = new PlayGamesEvents();

		public static PlayGamesPlatform Instance
		{
			get
			{
				// Unlike the plugin's single Instance, this keeps one platform per
				// persistentDataPath, so a new path starts signed out.
				string device = Application.persistentDataPath ?? "";
				PlayGamesPlatform platform;
				if(!devices.TryGetValue(device, out platform))
				{
					platform = new PlayGamesPlatform();
					devices[device] = platform;
				}
				return platform;
			}
		}

		public PlayGamesEvents Events
		{
			get { return events; }
		}

		public void Authenticate(System.Action<bool> callback)
		{
			// Sign-in always succeeds at once here; the real plugin can fail and pass false.
			authenticated = true;
			Debug.Log("Play Games: signed in as Stand-in Player");
			if(callback != null)
				callback(true);
		}

		public bool IsAuthenticated()
		{
			return authenticated;
		}

		public void ReportScore(long score, string board, System.Action<bool> callback)
		{
			if(!authenticated)
			{
				Debug.Log("Play Games: score " + score + " for " + board + " not reported (not signed in)");
				if(callback != null)
					callback(false);
				return;
			}
			long best;
			if(!bestScores.TryGetValue(board, out best) || score > best)
				bestScores[board] = score;
			Debug.Log("Play Games: score " + score + " reported to " + board);
			if(callback != null)
				callback(true);
		}

		public void ReportProgress(string achievementId, double progress, System.Action<bool> callback)
		{
			if(!authenticated)
			{
				Debug.Log("Play Games: achievement " + achievementId + " not reported (not signed in)");
				if(callback != null)
					callback(false);
				return;
			}
			if(progress >= 100.0 && !achievements.Contains(achievementId))
				achievements.Add(achievementId);
			Debug.Log("Play Games: achievement " + achievementId + " " + progress + "%");
			if(callback != null)
				callback(true);
		}

		/// <summary>
		/// Only logs the stored best score; the real call opens the leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI(string board)
		{
			long best;
			if(!authenticated)
				Debug.Log("Play Games: leaderboard " + board + " not shown (not signed in)");
			else if(bestScores.TryGetValue(board, out best))
				Debug.Log("Play Games: leaderboard " + board + ": best " + best);
			else
				Debug.Log("Play Games: leaderboard " + board + ": no score");
		}

		public void ShowAchievementsUI()
		{
			if(!authenticated)
				Debug.Log("Play Games: achievements not shown (not signed in)");
			else
				Debug.Log("Play Games: achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.ToArray())));
		}
	}

	public class PlayGamesEvents
	{
		Dictionary<string, long> counts = new Dictionary<string, long>();

		public void IncrementEvent(string eventId, uint stepsToIncrement)
		{
			long count;
			counts.TryGetValue(eventId, out count);
			counts[eventId] = count + stepsToIncrement;
			Debug.Log("Play Games: event " + eventId + " = " + counts[eventId]);
		}
	}
}
