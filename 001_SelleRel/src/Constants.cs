/*
 * Holds game-wide tuning values, prefab references and data tables set in the Inspector, reached
 * through a static instance and read-only properties. Awake stores the instance and builds
 * Hashtable lookups from the attack, effect-by-mode, effect-by-state and mission arrays. It then
 * starts each attack entry and instantiates the attack attribute prefab to fill the static table
 * that the static hit-effect helpers query. The level methods turn experience totals into levels
 * and ranges by walking the thresholds in _levels in order. Static build and server settings are
 * read from Setting on first access and cached in static fields.
 */
using System.Collections;
using UnityEngine;

public class Constants : MonoBehaviour {
    //Issue2703 Issue2707
    public static readonly int ID_MIN = 4;
    public static readonly int ID_MAX = 16;
    //End Issue2703 Issue2707
    
	public static Constants instance;
	
	public UnityEngine.GameObject _guiCamera;
	public CustomFaceCamera _faceCamera;
	public UnityEngine.GameObject _effectCamera;
	public Vector3 _boundRingCenter = new Vector3(0f, 0.1f, 0f);
	public Vector3 _boundRingExtends = new Vector3(0.72f, 1f, 0.72f); // 링이동 일정화.
	public bool _showBoundRing;
	public float	_accelWeevingThreshold = 0.15f;
	public float	_accelResetThreshold = 0.08f;
	public float	_weevingMoveSpeed = 0.1f;
	public int		_statusPointMax = 100;
	public int		_statusTotalPointMax = 500;
	public int		_trainLimit = 100;
	public int		_trainLimitTotal = 150;
	public int		_RoundCount = 3; // 진행 라운드
	public int      _FightMoneyTemp = 1000;
	public int      _FightMoneyOnline = 1000;
	public int      _RegistrationFee = 500;
	public int      _ReviewReward = 1000; // 구매후기 참여 보상
	public RegenParameter _regenParams;
	public GameStateTimeTable _GameStateTimeTable;
	public DownSystem		_DownSystem;
	public TrainingInfo		_TrainingSandbag; 
	public TrainingInfo		_TrainingMaizebag;
	
	public float _ComboHitCheckTime = 2.0f; 
	
	public float _HitStopTime = 0.075f;
    public float _ExpressionTime = 0.5f; // 펀치 표정 보여주는 시간
	public float _RevengePoint = 0.5f;
	public float _RevengePower = 1.5f;

	// 시합 목표, 미션 관리 - 20131015
	public int _MissionChanceSuccess = 10;
	public int _MissionChanceFail = 30;
	/// <summary>
	/// Maps a mission name to its MatchMissionInfo and is filled by InitSearchMissions. A repeated
	/// name keeps the last entry.
	/// </summary>
	protected Hashtable _missionTable = new Hashtable();
	
	public LeagueInfo[] _Leagues;
	public MatchMissionInfo[] _Missions;
	public AchievementData[] _Achievements;
	public LevelInfo[] _levels;
	
	public AttackStats[] _attackTable; // 공격 모션과 히트에 관련된 수치들.- Each Attack force , Attack Thrust time
	public GameObject _AttackAttributePrefab;
	
	/// <summary>
	/// Static so the static helpers below can reach it. It stays null when no prefab is set or the
	/// created object has no AttackAttributeTable, and those helpers then return null or an empty
	/// array.
	/// </summary>
	protected static AttackAttributeTable _Attacks;
	
	public GameObject _Skills;
	/// <summary>
	/// Maps an attack type to its AttackStats and is filled from _attackTable in Awake. A repeated
	/// type keeps the last entry.
	/// </summary>
	protected Hashtable _SearchAttackStats = new Hashtable();
	
	public MegaPunchData[] _megaPunches; /// 모든 메가 펀치 데이타를 가지고 있다.
	public MegaPunchStartEffect _MegaPunchStartEffects;
	
	public AttackTypeStat _HealthDamage; // 공격에 따른 피해

	public CommonStats _PlayerStats;
	public RecoveryProbabilityCurve[] _recoveryProbabilities;
	public EnemyAttribute[] _enemyAttributeTable;
	
	public AttackAIStats[]	_simulateAI;
	
	public bool _enableAI = true;
	public bool _enableCustomControll = true;
	
	// 이펙트 설정 - 20131016
	public EffectPrefabs1 _EffectInGame;
	public EffectPrefabs2[] _EffectByMode;
	protected Hashtable _SearchEffectByMode = new Hashtable();
	public EffectByState[] _EffectByState;
	protected Hashtable _SearchEffectByState = new Hashtable();
	public EventPrefabUpgrade _EffectTrain;
	public EventPrefabUpgrade _TextEffectTrain;
	public bool	_FlashEnable = false;
	public GameObject[]	_Flashes;
	public int	_FlashCount = 1;
	public float _FlashGap = 0.5f;
	public Rect _FlashArea = new Rect(-150, -100, 300, 200);
	public float _FlashDepth = 100.0f;
	public GameObject _EffectComboHit;
	public GameObject _EffectComboHitExtra;
	public GameObject _AdOnAppStart;
	public EventTimeScale1	_EventTimeScale;
	
	public int _CureValue = 20;
	public int _CureWarning = 70;
	
	public ExhaustStep[] _ExhaustAnimation;
	public ExhaustStep[] _ExhaustExpression;
	public ShopItemIconPrefab _ShopItemIcon;
	
	public GameObject guiCamera {
		get {
			return _guiCamera;
		}
	}
	public CustomFaceCamera faceCamera {
		get {
			return _faceCamera;
		}
	}
	public Vector3 boundRingCenter {
		get {
			return _boundRingCenter;
		}
	}
	public Vector3 boundRingExtends {
		get {
			return _boundRingExtends;
		}
	}
	public float comboHitCheckTime {
		get {
			return _ComboHitCheckTime;
		}
	}
	public float accelWeevingThreshold {
		get {
			return _accelWeevingThreshold;
		}
	}
	public float accelResetThreshold {
		get {
			return _accelResetThreshold;
		}
	}
	public GameStateTimeTable gameStateTimeTable {
		get {
			return _GameStateTimeTable;
		}
	}
	public int enemyCount {
		get {
			return _enemyAttributeTable.Length;
		}
	}
	public AttackAIStats[] simulateAI {
		get {
			return _simulateAI;
		}
	}
	public EffectPrefabs1 effectsInGame {
		get {
			return _EffectInGame;
		}
	}
	public EventPrefabUpgrade effectsTraining {
		get {
			return _EffectTrain;
		}
	}
	public EventPrefabUpgrade textEffectsTraining {
		get {
			return _TextEffectTrain;
		}
	}
	public GameObject comboHitEffect {
		get {
			return _EffectComboHit;
		}
	}
	public GameObject extraComboHitEffect {
		get {
			return _EffectComboHitExtra;
		}
	}
	public int roundCount {
		get {
			return _RoundCount;
		}
	}
	public float revengePoint {
		get {
			return _RevengePoint;
		}
	}
	public float revengePower {
		get {
			return _RevengePower;
		}
	}
	
	public LeagueInfo[] leagues {
		get {
			return _Leagues;
		}
	}
	
	// 구매바로가기 아이콘, 구매 아이템 보관 - 20131029
	public ShopItemIconPrefab shopItemIcon {
		get {
			return _ShopItemIcon;
		}
	}
	
	public int registrationFee {
		get {
			return _RegistrationFee;
		}
	}
	
	public float hitStopTime {
		get {
			return _HitStopTime;
		}
	}
	
	public float expressionTime {
		get {
			return _ExpressionTime;
		}
	}
	
	// 시합 목표, 미션 관리 - 20131015
	public MatchMissionInfo[] missions {
		get {
			return _Missions;
		}
	}
	
	public AchievementData[] achievements {
		get {
			return _Achievements;
		}
	}
	
	public static AttackAttributeTable attacks {
		get {
			return _Attacks;
		}
	}
	
	// 회복비용
	public int cureFee {
		get {
			// Read from the current league rather than from this component, so it follows
			// whichever league is active.
			return GameManager.leagueManager.leagueInfo.cureFee;
		}
	}
	
	public int cureValue {
		get {
			return _CureValue;
		}
	}
	
	public int cureWarning {
		get {
			return _CureWarning;
		}
	}
	
	public ExhaustStep[] exhaustAnimation {
		get {
			return _ExhaustAnimation;
		}
	}
	
	public ExhaustStep[] exhaustExpression {
		get {
			return _ExhaustExpression;
		}
	}
	
	/// <summary>
	/// -1 marks the review values as not yet read. reviewCount and reviewPeriod load them from
	/// Setting on first use.
	/// </summary>
	protected static int _ReviewCount = -1;//Issue80
	protected static int _ReviewPeriod = -1;
	
	void Awake() {
		// instance is overwritten on every Awake, so static callers see the last Constants to
		// wake.
		instance = this;
		InitSearchAttackStats();
		InitSearchEffectByMode();
		InitSearchEffectByState();
		
		// 시합 목표, 미션 관리 - 20131015
		InitSearchMissions();
		
		InitAttackTable();
		
		if( null != _AttackAttributePrefab ) {
			// Only the created object's AttackAttributeTable component is kept, in the static
			// _Attacks shared by all instances.
			var obj = CommonAction.CreateGameObject(_AttackAttributePrefab);
			if( null != obj ) {
				_Attacks = obj.GetComponent<AttackAttributeTable>();
			}	
		}
	}
	
	void InitAttackTable() {
		foreach( var stats in _attackTable ) {
			stats.Start();
		}	
	}
	
	void InitSearchAttackStats() {
		foreach( var stats in _attackTable ) {
			_SearchAttackStats[stats._Type] = stats;
		}
	}
	
	void InitSearchEffectByMode() {
		foreach( var info in _EffectByMode ) {
			_SearchEffectByMode[info.mode] = info;
		}
	}
	
	void InitSearchEffectByState() {
		foreach( var info in _EffectByState ) {
			_SearchEffectByState[info.state] = info;
		}
	}
	
	// 시합 목표, 미션 관리 - 20131015
	void InitSearchMissions() {
		foreach( var info in _Missions ) {
			_missionTable[info._name] = info;
		}
	}
	
	/// <summary>
	/// Returns null for any mode with no entry in _EffectByMode, so callers must check the result.
	/// </summary>
	public EffectPrefabs2 GetEffectByMode(GameMode mode) {
		if( _SearchEffectByMode.ContainsKey(mode) ) {
			return (EffectPrefabs2)_SearchEffectByMode[mode];	
		}
		return null;
	}
	
	public EffectByState GetEffectByState(GameManager.GameStateID state) {
		if( _SearchEffectByState.ContainsKey(state) ) {
			return (EffectByState)_SearchEffectByState[state];	
		}
		return null;
	}
	
	public float GetHealthDamage(Athlete.ActionType type) {
		return _HealthDamage.GetValue(type);
	}
	
	public AttackStats GetAttackStats(Athlete.ActionID type) {
		if (_SearchAttackStats.ContainsKey(type))
		{
			return (AttackStats)_SearchAttackStats[type];	
		}
		return null;
	}
	
	// 시합 목표, 미션 관리 - 20131015
	public MatchMissionInfo GetMissionInfo(string name) {
		if (_missionTable.ContainsKey(name))
		{
			return (MatchMissionInfo)_missionTable[name];	
		}
		return null;
	}
	
	public LeagueInfo GetLeagueInfo(string id) {
		foreach (var league in _Leagues) {
			if (league.id == id) {
				return league;
			}
		}
		return null;
	}
	
	public string GetEnemyNameByRandom() {
		int index = CommonAction.RandomValue(0, _enemyAttributeTable.Length - 1);
		return _enemyAttributeTable[index].name;
	}
	
	public int maxLevel {
		get {
			// Gives one level more than the number of thresholds. With 3 entries in _levels the
			// top level is 4, and with none it is 1.
			return(_levels == null || _levels.Length == 0) ? 1:(_levels.Length + 1);
		}
	}
	
	public int maxLevelStatusPoint {
		get {
			return maxLevel - 1;
		}
	}
	
	/// <summary>
	/// Counts the thresholds reached. With thresholds 100 and 300, exp 50 gives 1, exp 100 gives 2,
	/// and exp 300 or more gives 3, which equals maxLevel.
	/// </summary>
	public int GetLevel(int exp) {
		int lv = 1;
		foreach(var lvl in _levels) {
			if(exp < lvl._exp) {
				return lv;
			}
			++ lv;
		}
		return lv;
	}

	public int GetLevelUpCost(int level) {
		if(_levels.Length == 0) {
			return int.MaxValue;
		}
		// The level is clamped to the last entry: level 1 reads index 0, and any level past the
		// table reads the last cost. An empty table returns int.MaxValue above.
		int index = Mathf.Min(level - 1, _levels.Length - 1);
		return _levels[index]._cash;
	}
	
	public void GetExpRange(int curLv, out int from, out int to) {
		// Level 1 starts at 0, and level n starts where level n-1 ends. With thresholds 100 and
		// 300, level 2 runs from 100 to 300.
		from = (1 < curLv) ? GetMaxExp(curLv - 1):0;
		to = GetMaxExp(curLv);
	}
	
	/// <summary>
	/// Exp exactly on a threshold starts the next level here, as GetLevel counts it; exp 100 with
	/// thresholds 100 and 300 gives 100.
	/// </summary>
	public int GetFromExp(int exp) {
		int from = 0;
		foreach(var lvl in _levels) {
			if(exp < lvl._exp) {
				break;
			}
			// from ends as the last threshold not above exp. Exp 50 with thresholds 100 and 300
			// gives 0.
			from = lvl._exp;
		}
		return from;
	}
	
	/// <summary>
	/// Exp at or above the last threshold returns int.MaxValue, so progress toward the next level
	/// is never full.
	/// </summary>
	public int GetToExp(int exp) {
		int to = int.MaxValue;
		foreach(var lvl in _levels) {
			if(exp < lvl._exp) {
				// The first threshold above exp is the target. Exp 150 with thresholds 100 and 300
				// gives 300.
				to = lvl._exp;
				break;
			}
		}
		return to;
	}
	
	public int GetMaxExp(int level) {
		if(_levels.Length == 0) {
			return int.MaxValue;
		}
		int index = Mathf.Min(level - 1, _levels.Length - 1);
		// Level n reads threshold n, clamped to the last. With thresholds 100 and 300, level 1
		// gives 100 and levels 2 and up give 300.
		return _levels[index]._exp;
	}

	public static LeagueInfo GetLeagueInfo(int index) {
		// Returns null when there is no instance, no league table, or an index at or past the end.
		if(null == instance || instance.leagues == null || index >= instance.leagues.Length) {
			return null;
		}
		return instance.leagues[index];
	}
	
	public static AttackAttribute GetAttackAttribute(Athlete.NewActionID id) {
		if(null == attacks) {
			return null;
		}
		return attacks.GetAttribute(id);
	}
	
	public static GameObject GetHitEffect(int level) {
		if(null == attacks) {
			return null;
		}
		return attacks.GetHitEffect(level);
	}

    public static GameObject[] GetHitEffects(NewAttackResult result) {
		if(null == attacks) {
            // Returns an empty array rather than null, so callers can iterate the result without a
            // null check.
            return new GameObject[0];
		}
        // The attack level comes from the hitter's current attack level carried in the result.
        return attacks.GetHitEffects(result.attack.id, result.hitter.curAttackLevel, result);
	}

    public static GameObject GetHitEffect(NewAttackResult result, int level)
    {
        if (null == attacks)
        {
            return null;
        }
        return attacks.GetHitEffect(result, level);
    }
	
	public static GameObject GetHitEffectExtra(NewAttackResult result) {
		if(null == attacks) {
			return null;
		}
		return attacks.GetExtraEffect(result.attack.id, result);
	}
	
	public static GameObject GetHitEffectExtraCounter(NewAttackResult result, int level) {
		if(null == attacks) {
			return null;
		}
		return attacks.GetExtraEffectCounter(result.attack.id, level);
	}
	
	public MegaPunchData GetMegaPunchData(int id) {
		// A missing array, a negative id or an id at or past the end all return null.
		if(_megaPunches != null && 0 <= id && id < _megaPunches.Length)
			return _megaPunches[id];
		return null;
	}

	/// <summary>
	/// Listed in the component's Inspector context menu, so it can be run in the editor to refresh
	/// the string ids of every league.
	/// </summary>
	[ContextMenu("Update Strings...")]
	public void UpdateStringID() {
		foreach (var league in _Leagues) {
			league.UpdateStringID();
		}
	}
	
	/// <summary>
	/// Nullable, so the first get reads the setting once and later gets reuse the cached value.
	/// </summary>
	protected static int? _gameID = null;
	public static int gameID {
		get {
			if (null == _gameID) { _gameID = Setting.instance.GetIntValue("/setting/ralratia/game_id"); }
			return (int) _gameID;
		}
	}
	
	protected static int? _newsID = null;
	public static int newsID {
		get {
			if (null == _newsID) { _newsID = Setting.instance.GetIntValue("/setting/ralratia/news_id"); }
			return (int) _newsID;
		}
	}
	
	protected static int? _appType = null;
	public static int appType {
		get {
			if (null == _appType) { _appType = Setting.instance.GetIntValue("/setting/ralratia/app_type"); }
			return (int) _appType;
		}
	}
	
	protected static int? _salesCode = null;
	public static int salesCode {
		get {
			if (null == _salesCode) { _salesCode = Setting.instance.GetIntValue("/setting/ralratia/sales_code"); }
			return (int) _salesCode;
		}
	}
	
	/// <summary>
	/// An empty string means not loaded. If the setting itself is empty, the getter reads Setting
	/// again on each access.
	/// </summary>
	protected static string _appID = "";
	public static string appID {
		get {
			if (string.IsNullOrEmpty(_appID)) { _appID = Setting.instance.GetStringValue("/setting/build/app_id"); }
			return _appID;
		}
	}
	
	protected static string _bundleID = "";
	public static string bundleID {
		get {
			if (string.IsNullOrEmpty(_bundleID)) { _bundleID = Setting.instance.GetStringValue("/setting/build/bundle_identifier"); }
			return _bundleID;
		}
	}
	
	protected static string _strVersion = "";
	public static string bundleVersion {
		get {
			if (string.IsNullOrEmpty(_strVersion)) { _strVersion = Setting.instance.GetStringValue("/setting/build/version"); }
			return _strVersion;
		}
	}
	
	protected static string _strBuildVersion = "";
	public static string buildVersion {
		get {
			if (string.IsNullOrEmpty(_strBuildVersion)) { _strBuildVersion = Setting.instance.GetStringValue("/setting/build/build_version"); }
			return _strBuildVersion;
		}
	}
	
	protected static string _rankingSrvUrl = "";
	public static string rankingServerURL {
		get {
			if (string.IsNullOrEmpty(_rankingSrvUrl)) { _rankingSrvUrl = Setting.instance.GetStringValue("/setting/game/ranking_server_url"); }
			return _rankingSrvUrl;
		}
	}
	
	protected static string _vendor = "";
	public static string vendor {
		get {
			if (string.IsNullOrEmpty(_vendor)) { _vendor = Setting.instance.GetStringValue("/setting/ralratia/vendor"); }
			return _vendor;
		}
	}
	
    public static int reviewCount { //Issue80
		get {
			// The value is cached only when it is non-negative. A negative setting is read again
			// on every access.
			if (_ReviewCount < 0) { _ReviewCount = Setting.instance.GetIntValue("/setting/review/count"); }
			return _ReviewCount;
		}
	}
	
	public static int reviewPeriod { //Issue80
		get {
			if (_ReviewPeriod < 0) { _ReviewPeriod = Setting.instance.GetIntValue("/setting/review/period"); }
			return _ReviewPeriod;
		}
	}
}
