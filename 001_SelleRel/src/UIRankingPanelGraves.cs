/*
 * Shows a leaderboard panel with two tabs, all players and friends. It fills a fixed set of row
 * objects with rank, name and score, and marks the player's own row with a bar and a different
 * font material. Scores arrive asynchronously, either from NetEventHandler through
 * OnSuccessRequestRankingScores or from GameCenterManager events. They are buffered in
 * loadingScores, copied into per-category lists, and drawn by UpdateRankingUI. loadingState
 * records which load is in flight, so callbacks know the target category and whether a follow-up
 * player-score lookup is pending. Per-category arrays are created in Awake, and only when
 * rankingObjects is non-empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRankingPanelGraves : UIPanel
{
	/// <summary>
	/// Real tabs start at 1, so a value minus one indexes the per-category arrays, and
	/// RANKING_CATEGORY_COUNT minus one (here 2) is the number of real tabs.
	/// </summary>
	public enum eRankingCategory
	{
		INVALID         = 0,
		RADIO_ALL       = 1,
		RADIO_FRIENDS   = 2,

		RANKING_CATEGORY_COUNT,
	};

	/// <summary>
	/// Callbacks read this to pick the category that incoming data belongs to, and to decide
	/// whether to chain a player-score request.
	/// </summary>
	public enum eLoadingState
	{
		IDLE = 0,

		LOADING_SCORES,
		LOADING_USER_SCORE,
		LOADING_FRIEND_SCORES,
	};


	/// <summary>
	/// Set by OnEnable; Update redraws once on a later frame and then clears it.
	/// </summary>
	protected bool dirty;

	protected bool isTopRankAll;
	protected bool isTopRankFriends;

	public UnityEngine.Material fontDefault;
	public UnityEngine.Material fontPlayer;

	public UnityEngine.GameObject barPlayer;
	public UnityEngine.GameObject rankingPlayer;
	public UnityEngine.GameObject[] rankingObjects;


	protected UIRankingPanelGraves.eRankingCategory _curTab;
	/// <summary>
	/// Assigning the tab also resets the toggle state of every tab button, so the buttons follow
	/// curTab without a separate call.
	/// </summary>
	public UIRankingPanelGraves.eRankingCategory curTab
	{
		get	{
			return _curTab;
		}
		set {
			_curTab = value;
			UpdateTabButtonState();
		}
	}

	protected UIRankingPanelGraves.eLoadingState loadingState;
	protected UIRankingPanelGraves.eRankingCategory lastRequestCategory;
	/// <summary>
	/// With UPDATE_INTERVAL_TIME, this stops UpdateRanking from repeating a request for the same
	/// category within three seconds.
	/// </summary>
	protected float lastRequestTime;
	protected static readonly float UPDATE_INTERVAL_TIME = 3.0f;

	/// <summary>
	/// One list per real category, at index category - 1. The lists are created once in Awake and
	/// refilled in place by SetRankingScores.
	/// </summary>
	protected List<RankingScore>[] rankingScores;
	/// <summary>
	/// The player's own rank and score per category, at index category - 1. Null means unknown, and
	/// the player row then shows "?".
	/// </summary>
	protected RankingScore[] playerRankingScores;

	protected RankingItems rankingPlayerItem;
	protected RankingItems[] rankingItems;

	/// <summary>
	/// Scratch buffer shared by all loading callbacks; it is cleared and refilled on each response
	/// before being copied into rankingScores.
	/// </summary>
	protected List<RankingScore> loadingScores = new List<RankingScore>();

	public int MaxNameLength = 8;
	protected bool friendsOnly = true;

	protected int rankIndexAll = -1;
	protected int rankIndexFriends = -1;

	/// <summary>
	/// Row currently highlighted, or -1 for none. UpdatePlayerBar compares against it to restore
	/// the previous row's font.
	/// </summary>
	protected int curBarIndex = -1;

	public UISpriteTextStateToggleBtn[] _tabButtons;


	protected RankingScore GetPlayerRankingScore(UIRankingPanelGraves.eRankingCategory category)
	{
		// Example: RADIO_ALL (1) maps to index 0 and RADIO_FRIENDS (2) to 1, while INVALID (0)
		// gives -1 and returns null.
		int index = (int)category - 1;
		if (0 <= index && index < playerRankingScores.Length) {
			return playerRankingScores[index];
		}
		return null;
	}

	protected void SetPlayerRankingScore(int rank, int value, UIRankingPanelGraves.eRankingCategory category)
	{
		int index = (int)category - 1;
		if (0 <= index && index < playerRankingScores.Length) {
			// The entry always carries the saved local player name, not a name from the
			// leaderboard.
			playerRankingScores[index] = new RankingScore(SaveData.GetPlayerName(), rank, value, true);
		}
	}

	protected List<RankingScore> GetRankingScores(UIRankingPanelGraves.eRankingCategory category)
	{
		int index = (int)category - 1;
		if (0 <= index && index < rankingScores.Length) {
			return rankingScores[index];
		}
		return null;
	}

	/// <summary>
	/// The category comes from the loading state: friend loads go to RADIO_FRIENDS, and every other
	/// state, IDLE included, goes to RADIO_ALL. The list is cleared first, so null or empty input
	/// empties that category.
	/// </summary>
	protected void SetRankingScores(List<RankingScore> scores, UIRankingPanelGraves.eLoadingState state)
	{
		UIRankingPanelGraves.eRankingCategory category = UIRankingPanelGraves.eRankingCategory.INVALID;
		switch (state) {
		case UIRankingPanelGraves.eLoadingState.LOADING_FRIEND_SCORES:
			category = UIRankingPanelGraves.eRankingCategory.RADIO_FRIENDS;
			break;
		default:
			category = UIRankingPanelGraves.eRankingCategory.RADIO_ALL;
			break;
		}

		int index = (int)category - 1;
		if (0 <= index && index < rankingScores.Length) {
			rankingScores[index].Clear();
			if (scores != null && 0 < scores.Count) {
				rankingScores[index].AddRange(scores);
			}
		}
	}

	protected override void Init()
	{
		base.Init();
	}

	void Awake()
	{
		if (null == rankingObjects || 0 == rankingObjects.Length) {
			return;
		}

		// Example: RANKING_CATEGORY_COUNT is 3, so two slots are allocated, one per real tab.
		int playerTabCount = (int)UIRankingPanelGraves.eRankingCategory.RANKING_CATEGORY_COUNT - 1;
		rankingScores = new List<RankingScore>[playerTabCount];
		playerRankingScores = new RankingScore[playerTabCount];
		for (int i = 0; i < playerTabCount; ++i) {
			rankingScores[i] = new List<RankingScore>();
		}

		if (null != rankingPlayer) {
			// The player row is optional; without it, UpdatePlayerRanking returns at once.
			rankingPlayerItem = new RankingItems(rankingPlayer);
		}
		// rankingItems[i] wraps rankingObjects[i], so one index addresses both the text items and
		// the row's transform.
		rankingItems = new RankingItems[rankingObjects.Length];
		for (int i = 0; i < rankingObjects.Length; ++i) {
			rankingItems[i] = new RankingItems(rankingObjects[i]);
		}
	}

	void OnDestroy()
	{
	}


	/// <summary>
	/// The handlers are attached to events on the GameCenterManager type itself, so each add should
	/// be paired with RemoveGameCenterListener.
	/// </summary>
	protected void AddGameCenterListener()
	{
		GameCenterManager.scoresLoaded += scoresLoaded;
		GameCenterManager.retrieveScoresFailed += retrieveScoresFailed;
		GameCenterManager.retrieveScoresForPlayerIdFailed += retrieveScoresForPlayerIdFailed;
		GameCenterManager.scoresForPlayerIdLoaded += scoresForPlayerIdLoaded;
	}

	protected void RemoveGameCenterListener()
	{
		GameCenterManager.scoresLoaded -= scoresLoaded;
		GameCenterManager.retrieveScoresFailed -= retrieveScoresFailed;
		GameCenterManager.retrieveScoresForPlayerIdFailed -= retrieveScoresForPlayerIdFailed;
		GameCenterManager.scoresForPlayerIdLoaded -= scoresForPlayerIdLoaded;
	}



	public void UpdateTabButtonState()
	{
		foreach (UISpriteTextStateToggleBtn button in _tabButtons) {
			button.SetToggleState(1);
		}
		// Every button is first set to state 1, then only the current tab's button to 0. The clamp
		// sends INVALID (0 - 1 = -1) to the first button.
		int index = Mathf.Clamp((int)curTab - 1, 0, _tabButtons.Length - 1);
		_tabButtons[index].SetToggleState(0);
	}

	public void Reset()
	{
		// Hides every row, removes the highlight via index -1, and shows "?" for the player's rank
		// and score.
		foreach (UnityEngine.GameObject obj in rankingObjects) {
			obj.SetActiveRecursively(false);
		}
		UpdatePlayerBar(-1);
		UpdatePlayerRanking(null);
	}

	protected string GetDisplayableString(string src)
	{
		// Null or empty names become an empty string; others are shortened to MaxNameLength.
		if (string.IsNullOrEmpty(src)) {
			return string.Empty;
		}
		return GUIEventHandler.AdjustTextMaxLength(src, MaxNameLength);
	}

	void Update()
	{
		if (!m_started) {
			return;
		}

		if (this.dirty) {
			UpdateRankingUI();
			this.dirty = false;
		}
	}

	private void UpdateRanking(UIRankingPanelGraves.eRankingCategory category)
	{
		// Same category within three seconds of the last request: nothing is sent. Whatever the
		// category, the request uses the leaderboard name and the best Graves score, and its reply
		// comes back through OnSuccessRequestRankingScores.
		if (lastRequestCategory == category && Time.time - lastRequestTime < UPDATE_INTERVAL_TIME) {
			return;
		}

		this.loadingState = UIRankingPanelGraves.eLoadingState.LOADING_SCORES;
		NetEventHandler.instance.RequestRankingScores(PubMode.leaderboardName, SaveData.GetGravesBestScore());
		this.lastRequestCategory = category;
		this.lastRequestTime = Time.time;
	}


	public void UpdateRankingUI()
	{
		// Row i shows the i-th score, and rows past the end of the list are hidden. A missing or
		// empty list resets the whole panel instead.
		List<RankingScore> scores = GetRankingScores(curTab);

		if (null == scores || 0 == scores.Count) {
			Reset();
			return;
		}

		int index = 0;
		foreach (RankingItems item in rankingItems) {
			if (index < scores.Count) {
				RankingScore score = scores[index];
				item.rank.Text = score.rankText;
				item.name.Text = GetDisplayableString(score.name);
				item.score.Text = score.scoreText;
				item.gameObject.SetActiveRecursively(true);
			}
			else {
				item.gameObject.SetActiveRecursively(false);
			}
			++index;
		}

		UpdatePlayerRanking();
		UpdatePlayerBar();
	}

	public void UpdatePlayerRanking()
	{
		RankingScore ranking = GetPlayerRankingScore(curTab);
		UpdatePlayerRanking(ranking);
	}

	protected void UpdatePlayerRanking(RankingScore s)
	{
		if (null == rankingPlayerItem) {
			return;
		}

		rankingPlayerItem.name.Text = SaveData.GetPlayerName();

		if (null != s) {
			rankingPlayerItem.rank.Text = s.rankText;
			rankingPlayerItem.score.Text = s.scoreText;
		}
		else {
			rankingPlayerItem.score.Text = "?";
			rankingPlayerItem.rank.Text = "?";
		}
	}

	/// <summary>
	/// update player item for current category
	/// </summary>
	public void UpdatePlayerBar()
	{
		// Ranks are 1-based, so rank 1 highlights row 0. With no player score, or a rank beyond
		// the last row, the index falls outside the rows and the bar is hidden.
		int newBarIndex = -1;

		RankingScore playerScore = GetPlayerRankingScore(curTab);
		if (null != playerScore) {
			newBarIndex = playerScore.rank - 1;
		}

		UpdatePlayerBar(newBarIndex);
	}

	public void UpdatePlayerBar(int newBarIndex)
	{
		// The previous row's font goes back to default only when the index changes. The bar moves
		// to the new row but keeps its own z, so its depth stays as set up.
		if (newBarIndex != curBarIndex) {
			// turn off previous bar
			if (0 <= curBarIndex && curBarIndex < rankingItems.Length) {
				rankingItems[curBarIndex].name.renderer.material = fontDefault;
				rankingItems[curBarIndex].score.renderer.material = fontDefault;

			}
		}

		bool activeBar = 0 <= newBarIndex && newBarIndex < rankingItems.Length;
		barPlayer.SetActiveRecursively(activeBar);
		if (activeBar && newBarIndex != curBarIndex) {
			rankingItems[newBarIndex].name.renderer.material = fontPlayer;
			rankingItems[newBarIndex].score.renderer.material = fontPlayer;
			Vector3 pos = rankingObjects[newBarIndex].transform.position;
			pos.z = barPlayer.transform.position.z;
			barPlayer.transform.position = pos;
		}

		curBarIndex = newBarIndex;
	}



	/// <summary>
	/// Does nothing until the panel has started. After that it sends a throttled request and leaves
	/// drawing to Update through dirty.
	/// </summary>
	void OnEnable()
	{
		if (!m_started)	{
			return;
		}

		// 현재 탭이 설정되어 있지 않을 경우 ALL탭으로 설정한다.
		if (curTab == UIRankingPanelGraves.eRankingCategory.INVALID) {
			curTab = UIRankingPanelGraves.eRankingCategory.RADIO_ALL;
		}
		UpdateRanking(curTab);
		this.dirty = true;
	}


	public void OnTabFriends ()
	{
		// Redraws at once from cached scores, then asks for fresh data, which the throttle may
		// skip.
		curTab = UIRankingPanelGraves.eRankingCategory.RADIO_FRIENDS;
		UpdateRankingUI();
		UpdateRanking(UIRankingPanelGraves.eRankingCategory.RADIO_FRIENDS);
	}

	public void OnTabAll ()
	{
		curTab = UIRankingPanelGraves.eRankingCategory.RADIO_ALL;
		UpdateRankingUI();
		UpdateRanking(UIRankingPanelGraves.eRankingCategory.RADIO_ALL);
	}

	void OnSuccessRequestRankingScores (NetEventHandler.RankListRoot scores)
	{
		// loadingState becomes IDLE first, so SetRankingScores stores these rows under RADIO_ALL.
		// At most one entry is kept per row, and an entry counts as the player's when its rank
		// equals the player's rank.
		loadingState = UIRankingPanelGraves.eLoadingState.IDLE;
		loadingScores.Clear();
		foreach (NetEventHandler.Rank rank in scores._rankList) {
			loadingScores.Add(new RankingScore(rank._name, rank._rank, rank._score, scores._rank == rank._rank));

			if (loadingScores.Count >= rankingItems.Length) {
				break;
			}
		}

		// The player's score from this reply is always stored under RADIO_ALL. An empty row list
		// leaves the previously cached rows in place.
		SetPlayerRankingScore(scores._rank, scores._score, UIRankingPanelGraves.eRankingCategory.RADIO_ALL);

		if (0 < loadingScores.Count) {
			SetRankingScores(loadingScores, loadingState);
			UpdateRankingUI();
		}
	}

	void OnFailReqestRankingScores(string error)
	{
		loadingState = UIRankingPanelGraves.eLoadingState.IDLE;

		loadingScores.Clear();
	}

	void scoresLoaded(List<GameCenterScore> scores)
	{
		// Ignores results that GameCenterHelper does not class as Graves scores. Once every row is
		// filled, the scan continues only until the player's entry has been seen. The player's own
		// alias is replaced by the saved name.
		if (!GameCenterHelper.IsGravesScores(scores)) {
			return;
		}
		string playerId = GameCenterHelper.playerIdentifier;
		GameCenterScore playerScore = null;

		loadingScores.Clear();
		foreach(GameCenterScore score in scores) {
			bool isMe = (score.playerId == playerId);
			string name = score.alias;

			if (isMe) {
				playerScore = score;
				name = SaveData.GetPlayerName();
			}

			if (loadingScores.Count < rankingItems.Length) {
				loadingScores.Add(new RankingScore(name, score.rank, score.value, isMe));
			}
			else {
				if (null != playerScore) {
					break;
				}
			}
		}

		if (null != playerScore) {
			UIRankingPanelGraves.eRankingCategory rankingCategory = (loadingState == UIRankingPanelGraves.eLoadingState.LOADING_FRIEND_SCORES ? UIRankingPanelGraves.eRankingCategory.RADIO_FRIENDS : UIRankingPanelGraves.eRankingCategory.RADIO_ALL);
			SetPlayerRankingScore(playerScore.rank, playerScore.value, rankingCategory);
		}
		else {
			// If the player was missing from a LOADING_SCORES result, a separate lookup starts and
			// this returns with loadingScores still buffered. scoresForPlayerIdLoaded or
			// retrieveScoresForPlayerIdFailed later finishes through OnScoreLoadingDone.
			if (loadingState == UIRankingPanelGraves.eLoadingState.LOADING_SCORES &&
				GameCenterHelper.RetrieveGravesScoresForPlayerId()) {
				loadingState = UIRankingPanelGraves.eLoadingState.LOADING_USER_SCORE;
				return;
			}
		}

		OnScoreLoadingDone();
	}

	void retrieveScoresFailed(string error)
	{
		// Only the state is reset; cached lists and the UI keep their previous content.
		loadingState = UIRankingPanelGraves.eLoadingState.IDLE;
	}

	void retrieveScoresForPlayerIdFailed(string error)
	{
		OnScoreLoadingDone();
	}

	/// <summary>
	/// Returns the first score matching both the Graves category and the local player id, or null
	/// for null or empty input or no match.
	/// </summary>
	GameCenterScore FindPlayerScore(List<GameCenterScore> scores)
	{
		if (null == scores || 0 == scores.Count) {
			return null;
		}

		string gravesId = GameCenterHelper.gravesIdentifier;
		string playerId = GameCenterHelper.playerIdentifier;

		foreach(GameCenterScore score in scores) {
			if (score.category == gravesId && score.playerId == playerId) {
				return score;
			}
		}
		return null;
	}

	void scoresForPlayerIdLoaded(List<GameCenterScore> scores)
	{
		// Ignored unless scoresLoaded started a player-id lookup.
		if (loadingState != UIRankingPanelGraves.eLoadingState.LOADING_USER_SCORE) {
			return;
		}

		GameCenterScore playerScore = FindPlayerScore(scores);
		if (null != playerScore) {
			SetPlayerRankingScore(playerScore.rank, playerScore.value, UIRankingPanelGraves.eRankingCategory.RADIO_ALL);
		}

		OnScoreLoadingDone();
	}

	/// <summary>
	/// Stores and draws any buffered rows, then records the category as last requested, and only
	/// then returns to IDLE. The order matters because SetRankingScores and the switch both read
	/// loadingState; for example, LOADING_USER_SCORE stores rows under RADIO_ALL.
	/// </summary>
	private void OnScoreLoadingDone()
	{
		if (0 < loadingScores.Count) {
			SetRankingScores(loadingScores, loadingState);
			UpdateRankingUI();
		}

		switch (loadingState) {
		case UIRankingPanelGraves.eLoadingState.LOADING_FRIEND_SCORES:
			lastRequestCategory = UIRankingPanelGraves.eRankingCategory.RADIO_FRIENDS;
			break;
		default:
			lastRequestCategory = UIRankingPanelGraves.eRankingCategory.RADIO_ALL;
			break;
		}

		loadingState = UIRankingPanelGraves.eLoadingState.IDLE;
	}
}
