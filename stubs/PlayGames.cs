// Stand-in for the Google Play Games service: sign-in of the local player, leaderboards and achievements, kept in memory.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		bool authenticated;
		// best score per leaderboard, progress (0-100) per achievement, steps per incremental achievement
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		public readonly Dictionary<string, int> steps = new Dictionary<string, int>();

		public void Authenticate(bool silent, Action<bool> callback)
		{
			authenticated = true;
			Console.WriteLine("[PlayGames] signed in" + (silent ? " (silent)" : ""));
			if (callback != null)
				callback(true);
		}

		public bool IsAuthenticated()
		{
			return authenticated;
		}

		public void SignOut()
		{
			authenticated = false;
			Console.WriteLine("[PlayGames] signed out");
		}

		// nothing kept when nobody is signed in
		bool Refused(string what)
		{
			if (!authenticated)
				Console.WriteLine("[PlayGames] not signed in: " + what + " not reported");
			return !authenticated;
		}

		public void ReportScore(long score, string board)
		{
			if (Refused("score for " + board))
				return;
			long best;
			if (!scores.TryGetValue(board, out best) || score > best)
				scores[board] = best = score;
			Console.WriteLine("[PlayGames] score " + score + " reported to " + board + " (best " + best + ")");
		}

		public void ReportProgress(string id, double value)
		{
			if (Refused("achievement " + id))
				return;
			double kept;
			if (!progress.TryGetValue(id, out kept) || value > kept)
				progress[id] = kept = value;
			Console.WriteLine("[PlayGames] achievement " + id + " progress " + value + (kept >= 100 ? " (unlocked)" : ""));
		}

		public void IncrementAchievement(string id, int count)
		{
			if (Refused("achievement " + id))
				return;
			int total;
			steps.TryGetValue(id, out total);
			steps[id] = total += count;
			Console.WriteLine("[PlayGames] achievement " + id + " incremented by " + count + " (total " + total + ")");
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("[PlayGames] leaderboards open");
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("[PlayGames] achievements open");
		}
	}
}
