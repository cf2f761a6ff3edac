// Stands in for the Game Center plugin (GameCenterBinding, GameCenterManager): one local player and leaderboards and achievements kept in memory.
using System.Collections.Generic;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public class GameCenterPlayer
{
	public string playerId;
	public string alias;
}

public class GameCenterScore
{
	public string category;
	public string playerId;
	public string alias;
	public int rank;
	public int value;
}

public class GameCenterAchievement
{
	public string identifier;
	public float percentComplete;
}

public class GameCenterManager
{
	public static event System.Action playerAuthenticated;
	public static event System.Action<string> playerFailedToAuthenticate;
	public static event System.Action playerLoggedOut;
	public static event System.Action<List<GameCenterPlayer>> playerDataLoaded;
	public static event System.Action<List<GameCenterScore>> scoresLoaded;
	public static event System.Action<string> retrieveScoresFailed;
	public static event System.Action<List<GameCenterScore>> scoresForPlayerIdLoaded;
	public static event System.Action<string> retrieveScoresForPlayerIdFailed;
	public static event System.Action<string> reportScoreFinished;
	public static event System.Action<string> reportScoreFailed;
	public static event System.Action<List<GameCenterAchievement>> achievementsLoaded;
	public static event System.Action<string> loadAchievementsFailed;
	public static event System.Action<string> reportAchievementFinished;
	public static event System.Action<string> reportAchievementFailed;

	internal static void Authenticated() { if (playerAuthenticated != null) playerAuthenticated(); }
	internal static void FailedToAuthenticate(string e) { if (playerFailedToAuthenticate != null) playerFailedToAuthenticate(e); }
	internal static void PlayersLoaded(List<GameCenterPlayer> l) { if (playerDataLoaded != null) playerDataLoaded(l); }
	internal static void ScoresLoaded(List<GameCenterScore> l) { if (scoresLoaded != null) scoresLoaded(l); }
	internal static void ScoresFailed(string e) { if (retrieveScoresFailed != null) retrieveScoresFailed(e); }
	internal static void PlayerScoresLoaded(List<GameCenterScore> l) { if (scoresForPlayerIdLoaded != null) scoresForPlayerIdLoaded(l); }
	internal static void PlayerScoresFailed(string e) { if (retrieveScoresForPlayerIdFailed != null) retrieveScoresForPlayerIdFailed(e); }
	internal static void ScoreReported(string c) { if (reportScoreFinished != null) reportScoreFinished(c); }
	internal static void ScoreFailed(string e) { if (reportScoreFailed != null) reportScoreFailed(e); }
	internal static void AchievementsLoaded(List<GameCenterAchievement> l) { if (achievementsLoaded != null) achievementsLoaded(l); }
	internal static void AchievementsFailed(string e) { if (loadAchievementsFailed != null) loadAchievementsFailed(e); }
	internal static void AchievementReported(string id) { if (reportAchievementFinished != null) reportAchievementFinished(id); }
	internal static void AchievementFailed(string e) { if (reportAchievementFailed != null) reportAchievementFailed(e); }
}

public class GameCenterBinding
{
	const string NotAuthenticated = "The local player is not authenticated";

	static bool s_authenticated;
	/// <summary>Best score of each player on each leaderboard: leaderboard id, then player id.</summary>
	public static readonly Dictionary<string, Dictionary<string, long>> leaderboards = new Dictionary<string, Dictionary<string, long>>();
	/// <summary>Reported achievements and their percent complete.</summary>
	public static readonly Dictionary<string, float> achievements = new Dictionary<string, float>();
	/// <summary>The leaderboard last shown ("" for the default one), or null when none was.</summary>
	public static string shownLeaderboard;

	/// <summary>The local player's alias.</summary>
	public static string playerAlias = "Player";

	/// <summary>Game Center exists on iOS only.</summary>
	public static bool isGameCenterAvailable() { return Application.platform == RuntimePlatform.IPhonePlayer; }

	public static bool isPlayerAuthenticated() { return s_authenticated; }

	/// <summary>
	/// The id is built from the device's unique identifier, not from an account, unlike Game
	/// Center, which gives the signed-in player's own id.
	/// </summary>
	public static string playerIdentifier() { return s_authenticated ? "G:" + SystemInfo.deviceUniqueIdentifier : ""; }

	public static void authenticateLocalPlayer()
	{
		NativeCallbacks.Post(delegate
		{
			// Authentication here shows no sign-in and succeeds on any iPhone player, whereas Game
			// Center can show its sign-in view or fail, for example when the player cancels.
			if (!isGameCenterAvailable()) { GameCenterManager.FailedToAuthenticate("Game Center is not available"); return; }
			s_authenticated = true;
			GameCenterManager.Authenticated();
		});
	}

	/// <summary>The local player has no friends here.</summary>
	public static void retrieveFriends()
	{
		NativeCallbacks.Post(delegate { GameCenterManager.PlayersLoaded(new List<GameCenterPlayer>()); });
	}

	public static void reportScore(long score, string leaderboardId)
	{
		if (!s_authenticated) { NativeCallbacks.Post(delegate { GameCenterManager.ScoreFailed(NotAuthenticated); }); return; }
		string me = playerIdentifier();
		Dictionary<string, long> board;
		if (!leaderboards.TryGetValue(leaderboardId, out board)) leaderboards[leaderboardId] = board = new Dictionary<string, long>();
		long best;
		if (!board.TryGetValue(me, out best) || best < score) board[me] = score;
		NativeCallbacks.Post(delegate { GameCenterManager.ScoreReported(leaderboardId); });
	}

	/// <summary>Scores ranked start to end (1-based, best first) on the leaderboard. There are no friends, so friendsOnly leaves only the local player.</summary>
	public static void retrieveScores(bool friendsOnly, GameCenterLeaderboardTimeScope timeScope, int start, int end, string leaderboardId)
	{
		if (!s_authenticated) { NativeCallbacks.Post(delegate { GameCenterManager.ScoresFailed(NotAuthenticated); }); return; }
		List<GameCenterScore> scores = new List<GameCenterScore>();
		// timeScope is ignored, so every stored score counts, whereas Game Center limits the
		// scores to the day, week or all time that the scope names.
		foreach (GameCenterScore s in Ranked(leaderboardId))
		{
			if (start <= s.rank && s.rank <= end && (!friendsOnly || s.playerId == playerIdentifier())) scores.Add(s);
		}
		NativeCallbacks.Post(delegate { GameCenterManager.ScoresLoaded(scores); });
	}

	public static void retrieveScoresForPlayerId(string playerId, string leaderboardId)
	{
		if (!s_authenticated) { NativeCallbacks.Post(delegate { GameCenterManager.PlayerScoresFailed(NotAuthenticated); }); return; }
		List<GameCenterScore> scores = Ranked(leaderboardId).FindAll(s => s.playerId == playerId);
		NativeCallbacks.Post(delegate { GameCenterManager.PlayerScoresLoaded(scores); });
	}

	public static void reportAchievement(string identifier, float percentComplete)
	{
		if (!s_authenticated) { NativeCallbacks.Post(delegate { GameCenterManager.AchievementFailed(NotAuthenticated); }); return; }
		float was;
		if (!achievements.TryGetValue(identifier, out was) || was < percentComplete) achievements[identifier] = percentComplete;
		NativeCallbacks.Post(delegate { GameCenterManager.AchievementReported(identifier); });
	}

	public static void getAchievements()
	{
		if (!s_authenticated) { NativeCallbacks.Post(delegate { GameCenterManager.AchievementsFailed(NotAuthenticated); }); return; }
		List<GameCenterAchievement> list = new List<GameCenterAchievement>();
		foreach (KeyValuePair<string, float> a in achievements) list.Add(new GameCenterAchievement { identifier = a.Key, percentComplete = a.Value });
		NativeCallbacks.Post(delegate { GameCenterManager.AchievementsLoaded(list); });
	}

	/// <summary>
	/// Nothing is shown: this only records that the default leaderboard was asked for and ignores
	/// the time scope, unlike the binding, which opens Game Center's leaderboard view.
	/// </summary>
	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope) { shownLeaderboard = ""; }

	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId) { shownLeaderboard = leaderboardId; }

	static List<GameCenterScore> Ranked(string leaderboardId)
	{
		List<GameCenterScore> list = new List<GameCenterScore>();
		Dictionary<string, long> board;
		if (!leaderboards.TryGetValue(leaderboardId, out board)) return list;
		foreach (KeyValuePair<string, long> e in board)
		{
			list.Add(new GameCenterScore { category = leaderboardId, playerId = e.Key, alias = e.Key == playerIdentifier() ? playerAlias : e.Key, value = (int)e.Value });
		}
		list.Sort((x, y) => y.value != x.value ? y.value.CompareTo(x.value) : string.CompareOrdinal(x.playerId, y.playerId));
		for (int i = 0; i < list.Count; ++i) list[i].rank = i + 1;
		return list;
	}
}
