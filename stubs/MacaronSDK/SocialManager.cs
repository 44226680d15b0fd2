// Stands in for MacaronSDK's SocialManager (Game Center / Google Play Games sign-in, achievements, leaderboard).
// Records each request in Calls.
using System.Collections.Generic;

namespace MacaronSDK
{
	public class SocialManager
	{
		public static readonly SocialManager Instance = new SocialManager();
		public static List<string> Calls = new List<string>();

		public void SocialInit()
		{
			Calls.Add("SocialInit");
		}

		public void OpenAchievements()
		{
			Calls.Add("OpenAchievements");
		}

		public void OpenLeaderBoard()
		{
			Calls.Add("OpenLeaderBoard");
		}

		public void LeaderboardProgress(int score)
		{
			Calls.Add($"LeaderboardProgress({score})");
		}
	}
}
