/*
 * Queues Game Center leaderboard scores and achievements, saves the queues through PlayerPrefsX,
 * and sends them once the local player is authenticated. One instance is kept across scene loads
 * and subscribes to GameCenterManager events in Awake, and Start reloads the saved queues. The
 * static report methods queue an item and also send it at once when the player is authenticated.
 * Each finished-report callback removes its item and sends the next queued one, so draining is a
 * chain driven by callbacks. Loaded player scores are copied into SaveData and the current panel
 * is told; loaded achievements at 100 percent are marked done.
 */
using System.Collections.Generic;

using UnityEngine;

public class GameCenterHelper : MonoBehaviour {

	/// <summary>
	/// PlayerPrefsX keys; pending scores are stored as two parallel arrays under the identifier and
	/// score keys, paired by index.
	/// </summary>
	protected static string KeyNameAchievement = "GameCenter/Achievements";
	protected static string KeyNameScoreName = "GameCenter/Leaderboard/Identifiers";
	protected static string KeyNameScoreValue = "GameCenter/Leaderboard/Scores";

	/// <summary>
	/// Static so the static Authenticate can test it without an instance; each authentication
	/// result callback clears it.
	/// </summary>
	protected static bool _isAuthenticating = false;
	protected static int _numFriends = 0;
	
	/// <summary>
	/// Best pending score per full leaderboard identifier; an entry leaves only when
	/// reportScoreFinished names its category.
	/// </summary>
	protected Dictionary<string, int> _scoresToReport = new Dictionary<string, int>();
	/// <summary>
	/// Full achievement identifiers still to be reported; every addition and every finished report
	/// rewrites the saved copy.
	/// </summary>
	protected HashSet<string> _achievementsToReport = new HashSet<string>();
	/// <summary>
	/// Held in memory only and filled by achievementsLoaded and reportAchievementFinished;
	/// reportAchievement skips identifiers found here.
	/// </summary>
	protected HashSet<string> _achievementsDone = new HashSet<string>();

	public static bool isGameCenterAvailable {
		get {
			// Stays false until an instance has run Awake, so static report calls made before then
			// do nothing, and instance is non-null wherever this check passes.
			return (null != instance && GameCenterBinding.isGameCenterAvailable());
		}
	}

	public static bool isAuthenticated {
		get {
			return GameCenterBinding.isPlayerAuthenticated();
		}
	}
	
	public static string playerIdentifier {
		get {
			return isGameCenterAvailable ? GameCenterBinding.playerIdentifier() : string.Empty;
		}
	}
	
	public static bool isAuthenticating
	{
		get
		{
			return _isAuthenticating;
		}
	}
	
	public static int numFriends
	{
		get
		{
			return _numFriends;
		}
	}

	protected static GameCenterHelper _instance;
	public static GameCenterHelper instance {
		get {
			return _instance;
		}
	}

	public static string gravesIdentifier {
		get {
			// Full graves leaderboard id; for example, a bundleID "a.b" with leaderboardName "c"
			// gives "a.b.c".
			return string.Format("{0}.{1}", Constants.bundleID, PubMode.leaderboardName);
		}
	}

	void Start()
    {
		LoadScores();
		LoadAchievements();
	}

	void Awake()
    {
		// The first instance becomes the shared one; a later copy destroys its GameObject but
		// still runs the subscriptions below, and its OnDisable removes them again when the
		// destroy takes effect.
		if (null == instance)
        {
			_instance = this;
			DontDestroyOnLoad(this);
		}
        else
        {
			GameObject.Destroy(gameObject);
		}

		// Listen to all the events.  All event listeners MUST be removed before this object is disposed!
		GameCenterManager.playerAuthenticated += playerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate += playerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut += playerLoggedOut;

		GameCenterManager.playerDataLoaded += playerDataLoaded;
		
		GameCenterManager.scoresForPlayerIdLoaded += scoresForPlayerIdLoaded;
		GameCenterManager.retrieveScoresForPlayerIdFailed += retrieveScoresForPlayerIdFailed;
		
		GameCenterManager.reportScoreFinished += reportScoreFinished;
		GameCenterManager.reportScoreFailed += reportScoreFailed;

        GameCenterManager.reportAchievementFailed += reportAchievementFailed;
        GameCenterManager.reportAchievementFinished += reportAchievementFinished;

		GameCenterManager.loadAchievementsFailed += loadAchievementsFailed;
        GameCenterManager.achievementsLoaded += achievementsLoaded;
	}

	/// <summary>
	/// Must mirror the subscriptions in Awake one for one, or a destroyed object keeps receiving
	/// static events.
	/// </summary>
	void OnDisable()
    {
		// Remove all the event handlers
		GameCenterManager.playerAuthenticated -= playerAuthenticated;
		GameCenterManager.playerFailedToAuthenticate -= playerFailedToAuthenticate;
		GameCenterManager.playerLoggedOut -= playerLoggedOut;

		GameCenterManager.playerDataLoaded -= playerDataLoaded;
		
		GameCenterManager.scoresForPlayerIdLoaded -= scoresForPlayerIdLoaded;
		GameCenterManager.retrieveScoresForPlayerIdFailed -= retrieveScoresForPlayerIdFailed;
		
		GameCenterManager.reportScoreFinished -= reportScoreFinished;
		GameCenterManager.reportScoreFailed -= reportScoreFailed;

		GameCenterManager.reportAchievementFailed -= reportAchievementFailed;
		GameCenterManager.reportAchievementFinished -= reportAchievementFinished;

		GameCenterManager.loadAchievementsFailed -= loadAchievementsFailed;
        GameCenterManager.achievementsLoaded -= achievementsLoaded;
	}

	public static void Authenticate() {

		// Does nothing outside the iPhone player or when Game Center is unavailable.
		if (Application.platform != RuntimePlatform.IPhonePlayer || !isGameCenterAvailable) {
			return;
		}
		
		// Avoids a second authenticateLocalPlayer call while one is pending or the player is
		// already signed in.
		if (isAuthenticating || isAuthenticated) {
			return;
		}
	
    	_isAuthenticating = true;
    	GameCenterBinding.authenticateLocalPlayer();
	}

    /// <summary>
    /// After sign-in this fetches friends, fetches achievements (whose callback starts the
    /// achievement chain), requests this player's scores, and sends the first queued score, whose
    /// finish callback sends the next.
    /// </summary>
    private void playerAuthenticated()
    {
        _isAuthenticating = false;
        GameCenterBinding.retrieveFriends();
        GameCenterBinding.getAchievements();
        RetrieveScoresForPlayerId();
        reportScore();
    }
    private void playerFailedToAuthenticate(string error)
    {
        _isAuthenticating = false;
    }
    private void playerLoggedOut()
    {
        _isAuthenticating = false;
    }
    
	public static void ShowLeaderboard(string identifier) {
		
		if (Application.platform != RuntimePlatform.IPhonePlayer || !isGameCenterAvailable) {
			return;
		}

		// An empty id opens the default all-time board; otherwise the id is prefixed with the
		// bundle id, as in GetLeagueLeaderboardId.
		if (string.IsNullOrEmpty(identifier)) {
			GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
		}
		else {
			GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime,
			                                                             string.Format("{0}.{1}", Constants.bundleID, identifier));
		}
	}

	/// <summary>
	/// Looks up the league by array position, so the index must be within
	/// Constants.instance.leagues.
	/// </summary>
	public static string GetLeagueLeaderboardId(int index) {
		return GetLeagueLeaderboardId(Constants.instance.leagues[index].id);
	}

	public static string GetLeagueLeaderboardId(string leagueID) {

		return string.Format("{0}.{1}", Constants.bundleID, leagueID);
	}

	public static void reportLeagueScore(int index) {
		
		// Any non-zero result from checkDevice skips the report.
		if (0 != RalratiaHelper.checkDevice()) {
		    return;
		}

		string id = Constants.instance.leagues[index].id;
		// The saved best money for that league is the score that gets reported.
		int score = SaveData.GetLeagueBestMoney(id);

		reportLeagueScore(id, score);
	}

	public static void reportLeagueScore(string leagueID, int score) {
		
		if (0 != RalratiaHelper.checkDevice()) {
		    return;
		}

		string identifier = GetLeagueLeaderboardId(leagueID);
		reportScore(score, identifier);
	}

	public static void ReportGravesScore(int score) {
		
		if (0 != RalratiaHelper.checkDevice()) {
		    return;
		}
		
		reportScore(score, gravesIdentifier);
	}
    
    /// <summary>
    /// One drain step: sends only the first queued score, which stays queued until
    /// reportScoreFinished removes it.
    /// </summary>
    protected void reportScore()
    {
		if (!isGameCenterAvailable || !isAuthenticated) {
			return;
		}
		
		int score;
		string identifier;
		if (!PopScore(out score, out identifier)) {
			return;
		}
		
		GameCenterBinding.reportScore(score, identifier);
    }
	
	/// <summary>
	/// The score is queued before the authentication check, so it is kept and sent later if the
	/// player is not signed in or the report fails.
	/// </summary>
	protected static void reportScore(int score, string identifier)
	{
		if (!isGameCenterAvailable) {
			return;
		}

		instance.PushScore(score, identifier);
		
		if (!isAuthenticated) {
			return;
		}

		GameCenterBinding.reportScore(score, identifier);
	}
    
	/// <summary>
	/// Returns the first entry in dictionary enumeration order and leaves it in place; false with
	/// score 0 and an empty identifier when nothing is queued.
	/// </summary>
	public bool PopScore(out int score, out string identifier)
	{	
		score = 0;
		identifier = string.Empty;
		if (null != _scoresToReport && 0 < _scoresToReport.Count) {
			foreach(KeyValuePair<string, int> item in _scoresToReport) {
				identifier = item.Key;
				score = item.Value;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A new score replaces a queued one for the same leaderboard only when higher, as the
	/// leaderboards rank higher scores first; an equal or lower new score leaves the queued value.
	/// </summary>
	public void PushScore(int score, string identifier) {

		// A new identifier is always added and saved.
		if (string.IsNullOrEmpty(identifier)) {
			return;
		}

		int bestScore = -1;
		if (_scoresToReport.TryGetValue(identifier, out bestScore)) {
			if (bestScore >= score) {
				return;
			}
		}

		_scoresToReport[identifier] = score;
		SaveScores();
	}

	public static bool IsGravesScores(List<GameCenterScore> scores) {
		// Only the first score's category is checked to decide which board a list belongs to.
		return null != scores && 0 < scores.Count && scores[0].category == gravesIdentifier;
	}

	public static bool RetrieveGravesScoresForPlayerId() {
		return RetrieveScoresForPlayerId(gravesIdentifier);
	}

	/// <summary>
	/// Sends one request for graves and one per league; each answer comes back separately through
	/// scoresForPlayerIdLoaded.
	/// </summary>
	protected void RetrieveScoresForPlayerId() {

		RetrieveGravesScoresForPlayerId();
		if (null != Constants.instance.leagues) {
			for (int i = 0; i < Constants.instance.leagues.Length; ++i) {
				string leaderboardId = GetLeagueLeaderboardId(i);
				RetrieveScoresForPlayerId(leaderboardId);
			}
		}
	}

	/// <summary>
	/// Returns false when no request was sent because Game Center is unavailable or the player is
	/// not signed in.
	/// </summary>
	public static bool RetrieveScoresForPlayerId(string leaderboardId) {
		
		if (!isGameCenterAvailable || !isAuthenticated) {
			return false;
		}

		GameCenterBinding.retrieveScoresForPlayerId(playerIdentifier, leaderboardId);
		return true;
	}

	public static bool RetrieveGravesScores(bool friendsOnly, int numShow) {
		return RetrieveScores(friendsOnly, numShow, gravesIdentifier);
	}

	public static bool RetrieveScores(bool friendsOnly, int numShow, string leaderboardId) {
		if (!isGameCenterAvailable || !isAuthenticated) {
			return false;
		}
		
		GameCenterBinding.retrieveScores(friendsOnly, 
		                                 GameCenterLeaderboardTimeScope.AllTime, 
		                                 1, 
		                                 numShow + 1, //를 추가하는 이유는 내점수에 +1 해주어야 제대로 나오기 때문,,
		                                 leaderboardId);
		return true;
	}

    private void playerDataLoaded(List<GameCenterPlayer> players)
    {
        if (null == players)
        {
            return;
        }

		// A null list leaves the previous count.
		_numFriends = players.Count;
    }

	private void scoresForPlayerIdLoaded(List<GameCenterScore> scores) {

		// Example: category "<bundleID>.league.gold" loses the prefix to give "league.gold", then
		// the league part to give "gold"; the graves board is matched on the full category before
		// stripping.
		string headerString = Constants.bundleID + ".";
		string leaguePartString = "league.";
		string gravesId = gravesIdentifier;
		foreach (GameCenterScore it in scores) {
			string id = it.category.Replace (headerString, string.Empty);
			if(it.category == gravesId) {
				SaveData.SetGravesBestScore(it.value);
			} else if (id.Contains (leaguePartString)) {
				string leagueID = id.Replace (leaguePartString, string.Empty);
				SaveData.SetLeagueBestMoney(leagueID, it.value);
			}
		}

		//화면에 알려줌,,
		GUIEventHandler.instance.BroadcastMessageToCurrentPanel("OnGameCenterPlayerScoreLoaded");
	}

    private void retrieveScoresForPlayerIdFailed(string error) {
		
    }
	
	/// <summary>
	/// Drops the finished board's entry, saves, then sends the next queued score; when the queue is
	/// empty, reportScore finds nothing to pop and the chain ends.
	/// </summary>
	private void reportScoreFinished(string category)
    {
		if (_scoresToReport.ContainsKey(category))
        {
			_scoresToReport.Remove(category);
			SaveScores();
		}
		
		reportScore();
	}

    /// <summary>
    /// A failed score stays queued and is sent again on the next sign-in or after another report
    /// finishes.
    /// </summary>
    private void reportScoreFailed(string error)
    {
    }

    private void SaveScores()
    {
		// An empty queue deletes both keys rather than writing empty arrays.
		if (null == _scoresToReport || _scoresToReport.Count == 0) {
			PlayerPrefsX.DeleteKey(KeyNameScoreName);
			PlayerPrefsX.DeleteKey(KeyNameScoreValue);
			return;
		}

		int index = 0;
		int total = _scoresToReport.Count;
		string[] ids = new string[total];
		int[] values = new int[total];

		// Both arrays are filled in one pass, so ids[i] always pairs with values[i].
		foreach(KeyValuePair<string, int> it in _scoresToReport) {
			ids[index] = it.Key;
			values[index] = it.Value;
			index++;
		}

		PlayerPrefsX.SetStringArray(KeyNameScoreName, ids);
		PlayerPrefsX.SetIntArray(KeyNameScoreValue, values);
	}

	private void LoadScores() {

		_scoresToReport.Clear();

		string[] ids = PlayerPrefsX.GetStringArray(KeyNameScoreName);
		int[] values = PlayerPrefsX.GetIntArray(KeyNameScoreValue);

		int index = 0;
		// Pairs by index and stops when values run out; for example, three ids with two values
		// restore only the first two.
		foreach(string it in ids) {
			if (index >= values.Length) {
				break;
			}

			_scoresToReport[it] = values[index++];
		}
	}

    /// <summary>
    /// 이름이랑 아이디 체,,
    /// </summary>
	public static void reportAchievement(string name)
	{
		// The achievement name gets the same bundle-id prefix as leaderboard ids.
		string identifier = string.Format("{0}.{1}", Constants.bundleID, name);

		// Achievements already known as done are neither queued nor sent again.
		if (!isGameCenterAvailable || instance.IsAchievementDone(identifier)) {
			return;
		}

		instance.PushAchievement(identifier);

		if (!isAuthenticated) {
			return;
		}

		GameCenterBinding.reportAchievement(identifier, 100f);
	}

	/// <summary>
	/// Drain step for achievements: sends the first queued identifier at 100 percent and leaves it
	/// queued until reportAchievementFinished.
	/// </summary>
	protected void reportAchievement()
    {
		if (!isGameCenterAvailable || !isAuthenticated) {
			return;
		}
		
		string identifier = PopAchievement ();
		if (string.IsNullOrEmpty(identifier)) {
			return;
		}

		GameCenterBinding.reportAchievement(identifier, 100f);
	}

	public bool IsAchievementDone(string identifier) {
		return _achievementsDone.Contains(identifier);
	}

	public void PushAchievement(string identifier) {

		if (string.IsNullOrEmpty(identifier)) {
			return;
		}

		if (_achievementsToReport.Contains(identifier)) {
			return;
		}
		
		_achievementsToReport.Add(identifier);
		SaveAchievements();
	}
	
	/// <summary>
	/// First identifier in set enumeration order, not removed; an empty string means nothing is
	/// queued.
	/// </summary>
	public string PopAchievement() {
		
		if (0 < _achievementsToReport.Count) {
			foreach(string it in _achievementsToReport) {
				return it;
			}
		}
		
		return string.Empty;
	}

    /// <summary>
    /// Only fully completed achievements count; they leave the queue, join the done set, and then
    /// the next queued one is sent.
    /// </summary>
    private void achievementsLoaded(List<GameCenterAchievement> achievements)
    {
		foreach(GameCenterAchievement it in achievements) {
			
			//100 퍼센트가 아닌거는 무시,,
			if (100f > it.percentComplete) {
				continue;
			}

			if (_achievementsToReport.Contains(it.identifier)) {
				_achievementsToReport.Remove(it.identifier);
			}

			if (!_achievementsDone.Contains(it.identifier)) {
		    	_achievementsDone.Add(it.identifier);
			}
		}

	    reportAchievement();
	}
	
    private void loadAchievementsFailed(string error)
    {

    }

	/// <summary>
	/// Moves the identifier from the queue to the done set, saves the queue and continues the chain
	/// with the next one.
	/// </summary>
	private void reportAchievementFinished(string identifier) {
	    
		if (_achievementsToReport.Contains (identifier)) {
			_achievementsToReport.Remove (identifier);
		}
		
		if (!_achievementsDone.Contains (identifier)) {
		    _achievementsDone.Add (identifier);
		}

		SaveAchievements ();
		reportAchievement ();
	}

    /// <summary>
    /// A failed achievement stays queued; after the next sign-in, its getAchievements answer
    /// restarts the chain through achievementsLoaded.
    /// </summary>
    private void reportAchievementFailed(string error)
    {
    }

	/// <summary>
	/// Writes an empty array when the queue is empty, unlike SaveScores, which deletes its keys.
	/// </summary>
	private void SaveAchievements() {
		int index = 0;
		string[] values = new string[_achievementsToReport.Count];
		foreach(string it in _achievementsToReport) {
			values[index++] = it;
		}

		PlayerPrefsX.SetStringArray(KeyNameAchievement, values);
	}

	/// <summary>
	/// Skips ids already done or already queued, so duplicates in storage collapse to one entry.
	/// </summary>
	private void LoadAchievements() {

		string[] values = PlayerPrefsX.GetStringArray(KeyNameAchievement);
	
	    _achievementsToReport.Clear();

		if (null == values || 0 == values.Length) {
			return;
		}

		foreach(string it in values) {
		    if (_achievementsDone.Contains (it)) {
		        continue;
		    }
			else if (_achievementsToReport.Contains (it)) {
				continue;
			}

			_achievementsToReport.Add (it);
		}
	}
}
