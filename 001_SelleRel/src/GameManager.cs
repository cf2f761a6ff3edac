using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the game: the match state machine, the game modes, the two boxers, the fight rules (hits,
/// downs, counts and stand-ups), the rounds and the match result. The game modes are components on
/// this object or its children; the PlayMaker FSM on this object only gets events.
/// </summary>
public class GameManager : MonoBehaviour {

	public enum GameStateID
	{
		GAME_MENU,
		ROUND,
		FIGHTING,
		CORNER,
		DECISION,
		GAME_WIN,
		GAME_OVER,
		GAME_DRAW,
		KNOCK_OUT,
		WAITING,
		REFEREE,
		TUTORIAL,
		ENEMY_REGEN,
		MEGA_READY,
		MEGA_PUNCH,
	}

	/// <summary>
	/// Slot of Athlete's damage record; DOWN is the slot the health lost while down goes to.
	/// </summary>
	public enum DamageType
	{
		NORMAL,
		COUNTER,
		MEGA_PUNCH,
		DOWN,
	}

	protected static readonly float COUNT_TIME = 10.0f;

	public static GameManager instance = null;
	public static GameEventHandler eventHandler = null;
	public static LeagueManager leagueManager = new LeagueManager();
	public static BoxerAssociation theAssociation = new BoxerAssociation();

	public Athlete		_player;
	public GameObject	_enemyPrefab;

	protected PlayMakerFSM	_fsm;
	protected StateMachine	_stateMachine = new StateMachine();
	protected Dictionary<GameModeID, GameMode> _modes = new Dictionary<GameModeID, GameMode>();
	protected GameMode		_curGameMode;
	protected Athlete		_enemy;
	protected Vector3		_playerStartPos;
	protected Vector3		_enemyStartPos;
	protected MatchMission	_matchMission = new MatchMission();

	protected bool		_started = false;
	protected bool		_titleTouched = false;
	protected bool		_paused = false;
	protected bool		_isPlaying = false;

	protected int		_curEnemyIndex = 0;
	protected int		_curRound = 1;
	protected float		_elapsedRoundTime = 0.0f;
	protected float		_elapsedMatchTime = 0.0f;

	protected Athlete	_winner;
	protected bool		_wonMatch;
	protected bool		_wonKO;
	protected bool		_wonPerfect;

	protected Athlete	_dodger;
	protected float		_dodgeEndTime;

	// combo per boxer: 0 player, 1 enemy
	protected int[]		_combos = new int[2];
	protected float[]	_lastHitTimes = new float[2];

	#region properties

	public PlayMakerFSM fsm { get { return _fsm; } }
	public StateMachine stateMachine { get { return _stateMachine; } }
	public GameState curState { get { return _stateMachine.CurState as GameState; } }
	public GameStateID curStateID { get { return (GameStateID)_stateMachine.CurState.ID; } }
	public GameMode curGameMode { get { return _curGameMode; } }

	public Athlete player { get { return _player; } }
	public Athlete enemy { get { return _enemy; } }
	public int curEnemyIndex { get { return _curEnemyIndex; } }
	public MatchMission matchMission { get { return _matchMission; } }

	public bool started { get { return _started; } }
	public bool paused { get { return _paused; } }
	public bool isPlaying { get { return _isPlaying; } }

	public int curRound { get { return _curRound; } }
	public float elapsedMatchTime { get { return _elapsedMatchTime; } }
	public float elapsedRoundTime
	{
		get { return _elapsedRoundTime; }
		set { _elapsedRoundTime = value; }
	}
	/// <summary>
	/// Never below zero, so FightingState can test for exactly zero.
	/// </summary>
	public float leftRoundTime
	{
		get { return Mathf.Max(0.0f, _curGameMode.roundTime - _elapsedRoundTime); }
	}

	public Athlete dodger { get { return _dodger; } }
	public float dodgeEndTime { get { return _dodgeEndTime; } }

	public bool isSomeoneDown { get { return _player.down || _enemy.down; } }

	public Bounds boundRing
	{
		get
		{
			Constants cts = Constants.instance;
			Bounds ring = new Bounds();
			ring.min = cts.boundRingCenter - cts.boundRingExtends;
			ring.max = cts.boundRingCenter + cts.boundRingExtends;
			return ring;
		}
	}

	/// <summary>
	/// Setting the winner also decides the player's result, which the rewards read before the
	/// result is reported.
	/// </summary>
	public Athlete winner
	{
		get { return _winner; }
		set
		{
			_winner = value;
			_wonMatch = IsPlayer(value);
			_wonKO = _wonMatch && DidWinByKO(_player);
			_wonPerfect = _wonMatch && _player.perfect;
		}
	}
	public bool wonMatch { get { return _wonMatch; } }
	public bool wonKO { get { return _wonKO; } }
	public bool wonPerfect { get { return _wonPerfect; } }

	#endregion

	/***************************************************************
	Life cycle
***************************************************************/
	void Awake() {
		instance = this;
		eventHandler = new GameEventHandler();
		_fsm = GetComponent<PlayMakerFSM>();

		foreach(GameMode mode in GetComponentsInChildren<GameMode>()) {
			_modes[mode.modeID] = mode;
		}

		GameObject obj = (GameObject)Instantiate(_enemyPrefab);
		_enemy = (Athlete)obj.GetComponent(typeof(Athlete));

		_playerStartPos = _player.transform.position;
		_enemyStartPos = obj.transform.position;

		InitStates();
	}

	void Start() {
		InitEconomy();

		theAssociation.Load();
		leagueManager.Load();
		_matchMission.Init();
		_matchMission.Load();
		InitPlayer();

		// Assigning CurState does not run OnEnterState, so it is called by hand.
		_stateMachine.CurState = _stateMachine.GetState((int)GameStateID.GAME_MENU);
		_stateMachine.CurState.OnEnterState();

		// Not started yet: the menu mode keeps its panel back while the title is up.
		SelectMode(GameModeID.MENU);
		SelectEnemy();
		GUIEventHandler.instance.BringInTitlePanel();
	}

	void Update() {
		if(!_started) {
			UpdateTitle();
		}

		if(CheckGameState(GameStateID.FIGHTING)) {
			_elapsedMatchTime += Time.deltaTime;
		}

		_stateMachine.Update();
		_curGameMode.UpdateBoxers();

		UpdateStateTime();
	}

	void FixedUpdate() {
		_stateMachine.FixedUpdate();
	}

	/// <summary>
	/// A touch on the title goes on: to the registration of a new player, or to the main menu once
	/// the player is registered and no popup of the registration is open any more.
	/// </summary>
	protected void UpdateTitle() {
		GUIEventHandler gui = GUIEventHandler.instance;
		if(!_titleTouched) {
			bool touched = false;
			for(int i = 0; i < Input.touchCount; i++) {
				if(Input.GetTouch(i).phase == TouchPhase.Ended) {
					touched = true;
				}
			}
			if(!touched) {
				return;
			}

			_titleTouched = true;
			gui.OnTitleContinue();
			if(!SaveData.IsPlayerRegistered()) {
				gui.PopupRegisterPlayer();
				return;
			}
		}

		if(SaveData.IsPlayerRegistered() && null == gui.currentPopup) {
			ChangeToMenuMode();
		}
	}

	/// <summary>
	/// The round call and the corner last the time table's times; the FSM may end them sooner.
	/// </summary>
	protected void UpdateStateTime() {
		GameStateTimeTable table = Constants.instance.gameStateTimeTable;
		float elapsed = Time.time - _stateMachine.CurState.stateBeginTime;

		if(CheckGameState(GameStateID.ROUND) && elapsed >= table.roundTime) {
			StateToFight();
		}
		else if(CheckGameState(GameStateID.CORNER) && elapsed >= table.cornerTime) {
			_curGameMode.OnCornerEnd();
		}
	}

	protected void InitPlayer() {
		_player.name = SaveData.GetPlayerName();
		_player.country = SaveData.GetPlayerCountry();
		_player.SetStats(Constants.instance._PlayerStats);
		ApplyPlayerStatus();
		ShopData.instance.DressUp(_player, SaveData.GetWearingItems());
		ApplyPlayerSkills();
	}

	/// <summary>
	/// The player's skills from his base ones: each saved level, then the chosen mega punch.
	/// </summary>
	protected void ApplyPlayerSkills() {
		_player.ResetSkills();
		foreach(SkillAttribute skill in skillManager._skills) {
			int level = SaveData.GetSkillLevel(skill.id);
			// Of the mega punches only the chosen one is given, below.
			if(0 < level && eSkillType.MEGAPUNCH != skill.type) {
				skillManager.Apply(_player, skill.id, level);
			}
		}
		int megaPunch = SaveData.GetMegaPunchSkill();
		if(0 <= megaPunch) {
			skillManager.Select(_player, megaPunch);
		}
	}

	/***************************************************************
	States
***************************************************************/
	protected State AddState(GameState state) {
		// Sized for every id, so an input without an entry is ignored instead of running off the
		// table.
		state.SetStateChangeByInput((int)GameStateID.MEGA_PUNCH, null);
		return _stateMachine.AddState(state);
	}

	protected void InitStates() {
		State menuState		= AddState(new MenuState((int)GameStateID.GAME_MENU));
		State roundState	= AddState(new RoundState((int)GameStateID.ROUND));
		State fightingState	= AddState(new FightingState((int)GameStateID.FIGHTING));
		State cornerState	= AddState(new CornerState((int)GameStateID.CORNER));
		State decisionState	= AddState(new DecisionState((int)GameStateID.DECISION));
		State winState		= AddState(new GameWinState((int)GameStateID.GAME_WIN));
		State overState		= AddState(new GameOverState((int)GameStateID.GAME_OVER));
		State drawState		= AddState(new GameDrawState((int)GameStateID.GAME_DRAW));
		State knockOutState	= AddState(new KnockOutState((int)GameStateID.KNOCK_OUT));
		State waitingState	= AddState(new WaitingState((int)GameStateID.WAITING));
		State refereeState	= AddState(new RefereeState((int)GameStateID.REFEREE));
		AddState(new TutorialState((int)GameStateID.TUTORIAL));
		State regenState	= AddState(new EnemyRegenState((int)GameStateID.ENEMY_REGEN));
		State megaReadyState = AddState(new MegaReadyState((int)GameStateID.MEGA_READY));
		State megaPunchState = AddState(new MegaPunchState((int)GameStateID.MEGA_PUNCH));

		roundState.SetStateChangeByInput((int)GameStateID.FIGHTING,		fightingState);

		fightingState.SetStateChangeByInput((int)GameStateID.CORNER,		cornerState);
		fightingState.SetStateChangeByInput((int)GameStateID.DECISION,		decisionState);
		fightingState.SetStateChangeByInput((int)GameStateID.KNOCK_OUT,		knockOutState);
		fightingState.SetStateChangeByInput((int)GameStateID.WAITING,		waitingState);
		fightingState.SetStateChangeByInput((int)GameStateID.ENEMY_REGEN,	regenState);
		fightingState.SetStateChangeByInput((int)GameStateID.MEGA_READY,	megaReadyState);
		fightingState.SetStateChangeByInput((int)GameStateID.MEGA_PUNCH,	megaPunchState);

		cornerState.SetStateChangeByInput((int)GameStateID.ROUND,			roundState);

		decisionState.SetStateChangeByInput((int)GameStateID.GAME_WIN,		winState);
		decisionState.SetStateChangeByInput((int)GameStateID.GAME_OVER,		overState);

		knockOutState.SetStateChangeByInput((int)GameStateID.GAME_OVER,		overState);
		knockOutState.SetStateChangeByInput((int)GameStateID.REFEREE,		refereeState);

		waitingState.SetStateChangeByInput((int)GameStateID.GAME_WIN,		winState);
		waitingState.SetStateChangeByInput((int)GameStateID.GAME_OVER,		overState);
		waitingState.SetStateChangeByInput((int)GameStateID.REFEREE,		refereeState);

		refereeState.SetStateChangeByInput((int)GameStateID.FIGHTING,		fightingState);
		regenState.SetStateChangeByInput((int)GameStateID.FIGHTING,			fightingState);
		megaReadyState.SetStateChangeByInput((int)GameStateID.FIGHTING,		fightingState);

		megaPunchState.SetStateChangeByInput((int)GameStateID.FIGHTING,		fightingState);
		megaPunchState.SetStateChangeByInput((int)GameStateID.KNOCK_OUT,	knockOutState);
		megaPunchState.SetStateChangeByInput((int)GameStateID.WAITING,		waitingState);
		megaPunchState.SetStateChangeByInput((int)GameStateID.ENEMY_REGEN,	regenState);

		winState.SetStateChangeByInput((int)GameStateID.GAME_MENU,			menuState);
		overState.SetStateChangeByInput((int)GameStateID.GAME_MENU,			menuState);
		drawState.SetStateChangeByInput((int)GameStateID.GAME_MENU,			menuState);
	}

	public bool CheckGameState(GameStateID id) {
		if(null == _stateMachine.CurState) {
			return false;
		}
		return (int)id == _stateMachine.CurState.ID;
	}

	public void StateInput(GameStateID id) {
		_stateMachine.Input((int)id);
	}

	/// <summary>
	/// Skips the transition table and changes state from any state.
	/// </summary>
	public void StateInputForce(GameStateID id) {
		State state = _stateMachine.GetState((int)id);
		if(null == state) {
			return;
		}
		_stateMachine.ChangeState(state);
	}

	public void StateToFight() {
		StateInput(GameStateID.FIGHTING);
	}

	public void StateToMegaReady(Athlete athlete) {
		GameState state = (GameState)_stateMachine.GetState((int)GameStateID.MEGA_READY);
		state.hitter = athlete;
		StateInput(GameStateID.MEGA_READY);
	}

	public void FsmEvent(string eventName) {
		if(null == _fsm) {
			return;
		}
		_fsm.Fsm.Event(eventName);
	}

	/***************************************************************
	Modes
***************************************************************/
	protected GameMode GetGameMode(GameModeID id) {
		GameMode mode = null;
		_modes.TryGetValue(id, out mode);
		return mode;
	}

	public bool CheckGameMode(GameModeID id) {
		return null != _curGameMode && _curGameMode.modeID == id;
	}

	/// <summary>
	/// Selecting the current mode again does nothing; the new mode is current before its
	/// OnSelected runs.
	/// </summary>
	public void SelectMode(GameModeID id) {
		GameMode mode = GetGameMode(id);
		if(null == mode || mode == _curGameMode) {
			return;
		}

		if(null != _curGameMode) {
			_curGameMode.OnLeaveMode();
		}
		_curGameMode = mode;
		_curGameMode.OnSelected();
	}

	public void ChangeMode(GameModeID id) {
		ChangeMode(id, null);
	}

	public void ChangeMode(GameModeID id, string panelName) {
		GUIEventHandler.instance.EndPopup();
		SelectMode(id);

		if(!string.IsNullOrEmpty(panelName)) {
			UIPanelManager.instance.BringIn(panelName);
		}
	}

	public void ChangeToAwardMode() {
		ChangeMode(GameModeID.AWARD);
	}

	public void ChangeToGravesMode() {
		ChangeMode(GameModeID.PUB_MODE);
	}

	public void ChangeToLeagueMode() {
		ChangeMode(GameModeID.CAREER_MANAGE);
	}

	/// <summary>
	/// The way into the main menu, also from the title: from then on the game counts as started.
	/// </summary>
	public void ChangeToMenuMode() {
		_started = true;

		bool inMenu = CheckGameMode(GameModeID.MENU);
		ChangeMode(GameModeID.MENU);
		if(inMenu) {
			GUIEventHandler.instance.BringInMenuPanel();
		}
	}

	public void GotoMainMenu() {
		if(_isPlaying) {
			_curGameMode.OnGameQuit();
		}
		EndGame();
		Pause(false);

		AudienceManager.instance.StopFlashes();
		CommonAction.SafeDestroyWithTag("InGameEffect");
		ChangeToMenuMode();
	}

	public void StartGame() {
		_isPlaying = true;

		CologHelper.OnGameStart(_curGameMode.modeID);
		eventHandler.OnGameStart();
		_curGameMode.OnGameStart();
	}

	public void EndGame() {
		_isPlaying = false;
		CologHelper.OnGameEnd();

		_curGameMode.enabled = false;
		_enemy.EnableAI(false);
		TimeScaleManager.instance.Restore(0.0f);
		StateInputForce(GameStateID.GAME_MENU);
	}

	public void Pause(bool pause) {
		_paused = pause;
		TimeScaleManager.instance.Pause(pause);
	}

	/***************************************************************
	Boxers
***************************************************************/
	public bool IsPlayer(Athlete athlete) {
		return athlete == _player;
	}

	public Athlete GetOpponent(Athlete athlete) {
		return IsPlayer(athlete) ? _enemy : _player;
	}

	public Athlete GetDowner() {
		if(_player.down) {
			return _player;
		}
		return _enemy.down ? _enemy : null;
	}

	public void LookAtEachOther(bool lookAt) {
		_player.activeLookAt = lookAt;
		_enemy.activeLookAt = lookAt;
		if(!lookAt) {
			return;
		}

		_player.LookAt(_enemy.transform.position);
		_enemy.LookAt(_player.transform.position);
	}

	/// <summary>
	/// The arcade opponent picked last time, or the current index when there is none.
	/// </summary>
	public void SelectEnemy() {
		int index = theAssociation.GetRankingIndex(SaveData.GetLastSelectedBoxer());
		SelectEnemy(0 <= index ? index : _curEnemyIndex);
	}

	/// <summary>
	/// An index past the list, as after a deletion, takes the last boxer.
	/// </summary>
	public void SelectEnemy(int index) {
		int count = theAssociation.boxerCount;
		if(0 == count) {
			return;
		}
		index = Mathf.Clamp(index, 0, count - 1);

		BoxerData boxer = theAssociation.GetBoxer(index);
		_curEnemyIndex = index;
		if(CheckGameMode(GameModeID.QUICK_MATCH)) {
			SaveData.SetLastSelectedBoxer(boxer.name);
		}
		SetEnemy(boxer);
	}

	public void SelectEnemy(string name) {
		BoxerData boxer = theAssociation.GetBoxer(name);
		if(null == boxer) {
			return;
		}
		SetEnemy(boxer);
	}

	public void SelectNextEnemy() {
		int count = theAssociation.boxerCount;
		if(0 == count) {
			return;
		}
		SelectEnemy((_curEnemyIndex + 1) % count);
	}

	public void SelectPrevEnemy() {
		int count = theAssociation.boxerCount;
		if(0 == count) {
			return;
		}
		SelectEnemy((_curEnemyIndex + count - 1) % count);
	}

	/// <summary>
	/// The enemy takes the boxer's name, AI, stats, skills and outfit, dressed the way the mode
	/// dresses opponents.
	/// </summary>
	protected void SetEnemy(BoxerData boxer) {
		EnemyAttribute attr = boxer.attribute;

		_enemy.name = boxer.name;
		_enemy.country = (null != attr) ? attr.country : string.Empty;
		_enemy.SetAttribute(attr);
		_enemy.SetStats(boxer.upgrades);
		if(null != attr && null != attr.skills) {
			_enemy.SetSkills(attr.skills);
		}
		else {
			_enemy.ResetSkills();
		}
		_curGameMode.DressUp(_enemy, boxer.items, boxer.faceFileName, !boxer.unlocked);
		_enemy.Reset();

		_curGameMode.OnSelectEnemy();
	}

	/// <summary>
	/// The spare boxer becomes the enemy; the old enemy is handed back as the new spare.
	/// </summary>
	public Athlete SwitchBoxer(Athlete current) {
		Athlete old = _enemy;
		_enemy = current;
		_enemy.Show(true);
		return old;
	}

	public void RegenEnemy() {
		_curGameMode.Regen();
	}

	/// <summary>
	/// Stats rolled for a boxer being registered.
	/// </summary>
	public void RandomEnemyStats() {
		StatUpgradeInfo stats = new StatUpgradeInfo();
		stats.RandomValues();
		_enemy.SetStats(stats);
	}

	/***************************************************************
	Player actions
***************************************************************/
	protected bool controllable {
		get { return CheckGameState(GameStateID.FIGHTING) || CheckGameState(GameStateID.TUTORIAL); }
	}

	public void DoAttack(Athlete.NewActionID actionID) {
		if(!controllable) {
			return;
		}
		_player.DoAction(actionID);
	}

	public void DoGuard() {
		if(!controllable) {
			return;
		}
		_player.Guard();
	}

	public void DoRelax() {
		if(!controllable) {
			return;
		}
		_player.Relax();
	}

	public void DoWeaving(bool left) {
		if(!controllable) {
			return;
		}
		_player.Weaving(left);
	}

	public void DoMegaPunch() {
		if(!controllable) {
			return;
		}
		_player.MegaPunch();
	}

	public void DoCeremony() {
		_curGameMode.DoCeremony();
	}

	public void DoProvoke() {
		_curGameMode.DoProvoke();
	}

	public void DoStandUp() {
		TryToStandUp(_player);
	}

	/***************************************************************
	Fight
***************************************************************/
	/// <summary>
	/// Weaving to the side the attack misses dodges it; a guard blocks a blockable attack; an
	/// attack allowed to counter lands as a counter on an attacking target.
	/// </summary>
	public NewAttackResult CalcAttackResult(Athlete hitter, Athlete target) {
		NewAttackResult result = new NewAttackResult();
		result.hitter = hitter;
		result.target = target;
		result.attack = hitter.curAttack;
		result.hitTime = Time.time;
		result.result = NewAttackResult.eResult.HIT;

		AttackAttribute attack = result.attack;
		if(null == attack || target.down) {
			result.result = NewAttackResult.eResult.MISS;
		}
		else if(target.CheckState(Athlete.StateID.WEEVING)) {
			if(attack.IsMiss(target.curAction)) {
				result.result = NewAttackResult.eResult.MISS;
			}
		}
		else if(target.CheckState(Athlete.StateID.GUARD) && attack.blockable) {
			result.result = NewAttackResult.eResult.GUARD;
		}
		else if(attack.counter
			&& (target.CheckState(Athlete.StateID.ATTACK) || target.CheckState(Athlete.StateID.MEGAPUNCH))) {
			result.result = NewAttackResult.eResult.COUNTER;
		}

		result.hit = (result.result == NewAttackResult.eResult.HIT || result.result == NewAttackResult.eResult.COUNTER);
		return result;
	}

	/// <summary>
	/// Resolves the hit of the hitter's current attack: dodge, damage, rage, groggy, bruise, down,
	/// combo, and the start of a mega punch combo.
	/// </summary>
	public void TryToHit(Athlete hitter) {
		Athlete target = GetOpponent(hitter);
		NewAttackResult result = _curGameMode.CalcAttackResult(hitter, target);
		if(null == result) {
			return;
		}

		int index = IsPlayer(hitter) ? 0 : 1;
		if(result.miss) {
			if(target.CheckState(Athlete.StateID.WEEVING)) {
				OnDodge(hitter, target);
			}
			_combos[index] = 0;
			RecordAttackResult(hitter, result);
			_curGameMode.OnMiss(hitter, target);
			return;
		}

		if(target.CheckState(Athlete.StateID.WEEVING)) {
			eventHandler.OnWeavingFail(hitter, target);
		}

		bool megaStart = hitter.megaPunch;
		bool megaCombo = CheckGameState(GameStateID.MEGA_PUNCH);
		MegaPunchState megaState = (MegaPunchState)_stateMachine.GetState((int)GameStateID.MEGA_PUNCH);

		float dp = 0.0f;
		float hp = 0.0f;
		if(megaStart) {
			// Every hit of the mega punch's combo deals the damage of its first hit.
			GameEventHandler.CalcMegaPunchDamage(ref dp, ref hp, hitter, target);
			megaState.damageDP = dp;
			megaState.damageHP = hp;
			result.damageType = DamageType.MEGA_PUNCH;
		}
		else if(megaCombo) {
			dp = megaState.damageDP;
			hp = megaState.damageHP;
			result.damageType = DamageType.MEGA_PUNCH;
		}
		else {
			GameEventHandler.CalcAttackDamage(ref dp, ref hp, hitter, target, result.result);
			result.damageType = result.counter ? DamageType.COUNTER : DamageType.NORMAL;
		}
		result.damageDP = dp;
		result.damageHP = hp;

		bool groggy = !result.blocked && !target.superArmor && _curGameMode.CheckGroggy(hitter, target);

		target.ProcHitDamage(dp, hp, result.damageType);
		GUIEventHandler.instance.UpdateHealthGauge(target);
		target.rageGauge += GameEventHandler.CalcRageGauge(target, dp, hp);
		hitter.rageGauge += GameEventHandler.CalcRageGauge(hitter);
		// Beaten below his rage point, a boxer takes his revenge once a match: the gauge fills.
		if(0 < target.revengeChance && target.curDP < target.orgHP * target.ragePoint) {
			target.revengeChance--;
			target.rageGauge = 1.0f;
		}

		if(GameEventHandler.CheckBruise(target, dp, hp)) {
			target.Bruise();
		}

		if(target.down) {
			target.Down();
		}
		else if(result.blocked) {
			target.OnGuard();
		}
		else if(!target.superArmor) {
			if(groggy) {
				target.Groggy(GameEventHandler.CalcGroggyTime(hitter, target));
			}
			target.GetHit();
		}
		RecordAttackResult(hitter, result);

		if(result.success) {
			OnComboHit(hitter, index);
		}
		else {
			_combos[index] = 0;
		}

		if(megaStart || megaCombo) {
			eventHandler.OnMegaPunchHit(hitter, target, result);
		}
		else {
			_curGameMode.OnHit(hitter, target, result);
		}

		if(megaStart && result.success) {
			eventHandler.OnMegaPunchSuccess(hitter, target);
			if(!target.down && CheckGameState(GameStateID.FIGHTING)) {
				megaState.hitter = hitter;
				megaState.target = target;
				StateInput(GameStateID.MEGA_PUNCH);
			}
		}
	}

	/// <summary>
	/// Recorded after the damage, so a hit that downs the target is kept as the finish.
	/// </summary>
	protected void RecordAttackResult(Athlete hitter, NewAttackResult result) {
		if(null != result.attack) {
			hitter.record.OnAttackResult(result);
		}
	}

	/// <summary>
	/// A perfect dodge slows the game down until the missed attack is over.
	/// </summary>
	protected void OnDodge(Athlete hitter, Athlete target) {
		eventHandler.OnWeavingSuccess(hitter, target);
		target.OnDodge();

		_dodger = target;
		_dodgeEndTime = Time.time + hitter.GetLeftTime();
		EventTimeScale1 timeScale = Constants.instance._EventTimeScale;
		if(null != timeScale && IsSpecialEventTarget(target)) {
			TimeScaleManager.instance.SetTimeScale(timeScale._PerfectDodge, _dodgeEndTime - Time.time);
		}
	}

	/// <summary>
	/// Hits no further apart than the combo check time count as one combo.
	/// </summary>
	protected void OnComboHit(Athlete hitter, int index) {
		if(Time.time - _lastHitTimes[index] <= Constants.instance.comboHitCheckTime) {
			++_combos[index];
		}
		else {
			_combos[index] = 1;
		}
		_lastHitTimes[index] = Time.time;

		if(_combos[index] < 2) {
			return;
		}
		hitter.record.OnCombo(_combos[index]);
		if(IsSpecialEventTarget(hitter)) {
			eventHandler.OnComboHit(_combos[index]);
		}
	}

	public void OnAttackEnd(Athlete athlete) {
		_curGameMode.OnAttackEnd(athlete);

		GameState state = curState;
		if(null != state) {
			state.OnAttackEnd(athlete);
		}
	}

	/// <summary>
	/// The dodge slow motion ends with the attack that was dodged.
	/// </summary>
	public void OnLeaveAttackState(Athlete athlete) {
		if(null == _dodger || GetOpponent(_dodger) != athlete) {
			return;
		}
		_dodger = null;
		TimeScaleManager.instance.Restore();
	}

	public void OnDown(Athlete athlete) {
		_curGameMode.OnDown(athlete);
	}

	public void OnKnockOut(Athlete athlete) {
		athlete.ProcDownDamage();
		eventHandler.OnKnockOut(athlete);
	}

	public void OnRage(Athlete athlete) {
		_curGameMode.OnRage(athlete);
	}

	public void TryToCountdown(Athlete athlete) {
		_curGameMode.TryToCountdown(athlete);
	}

	/// <summary>
	/// Only a count can be cut short; the downed boxer gets up with defence back at its health and
	/// the referee restarts the fight.
	/// </summary>
	public void TryToStandUp(Athlete athlete) {
		if(!CheckGameState(GameStateID.WAITING) && !CheckGameState(GameStateID.KNOCK_OUT)) {
			return;
		}

		athlete.curDP = athlete.curHP;
		athlete.Recover();
		StateInput(GameStateID.REFEREE);
	}

	/// <summary>
	/// Health drains along the down system's health curve while the count runs.
	/// </summary>
	public void ProcCountDown(Athlete downer, float elapsed, float hp) {
		AnimationCurve curve = Constants.instance._DownSystem._HealthCurve;
		float rate = Mathf.Max(0.0f, curve.Evaluate(Mathf.Min(elapsed, COUNT_TIME) / COUNT_TIME));
		downer.curHP = hp * rate;
		GUIEventHandler.instance.UpdateHealthGauge(downer);
	}

	public void ProcRageConsume() {
		_player.ConsumeRage(_elapsedMatchTime);
		_enemy.ConsumeRage(_elapsedMatchTime);
	}

	public bool IsShowCommandNotice(Athlete target) {
		return IsPlayer(target);
	}

	public bool IsSpecialEventTarget(Athlete athlete) {
		return _curGameMode.IsSpecialEventTarget(athlete);
	}

	/***************************************************************
	Rounds
***************************************************************/
	/// <summary>
	/// A new match: round 1, clocks and result cleared, both boxers ready on their marks.
	/// </summary>
	public void ResetRound() {
		_curRound = 1;
		_elapsedRoundTime = 0.0f;
		_elapsedMatchTime = 0.0f;

		_winner = null;
		_wonMatch = false;
		_wonKO = false;
		_wonPerfect = false;
		_dodger = null;
		_dodgeEndTime = 0.0f;
		for(int i = 0; i < _combos.Length; i++) {
			_combos[i] = 0;
			_lastHitTimes[i] = 0.0f;
		}

		ResetPosition();
	}

	/// <summary>
	/// After the corner: the in-game UI comes back and the next round begins from the boxers'
	/// marks. Outside the corner it does nothing, so a second call cannot skip a round.
	/// </summary>
	public void ContinueRound() {
		if(!CheckGameState(GameStateID.CORNER)) {
			return;
		}

		++_curRound;
		_elapsedRoundTime = 0.0f;
		ResetPosition();
		_curGameMode.ShowHideUI();
		StateInput(GameStateID.ROUND);
	}

	protected void ResetPosition() {
		_player.transform.position = _playerStartPos;
		_enemy.transform.position = _enemyStartPos;
		LookAtEachOther(true);

		_player.Relax(true);
		_enemy.Relax(true);
	}

	public void UpdateRoundText(SpriteText text) {
		_curGameMode.UpdateRoundText(text);
	}

	public void UpdateRoundTimeText(SpriteText text) {
		_curGameMode.UpdateRoundTimeText(text, leftRoundTime);
	}

	public void UpdateRoundTimeText(SpriteText text, float time) {
		_curGameMode.UpdateRoundTimeText(text, time);
	}

	/***************************************************************
	Result
***************************************************************/
	/// <summary>
	/// Once there is a winner it decides; before, as at the decision, the boxer who took less
	/// damage wins, and a tie is won by nobody.
	/// </summary>
	public bool DidWinTheGame(Athlete athlete) {
		if(null != _winner) {
			return athlete == _winner;
		}

		Athlete opponent = GetOpponent(athlete);
		return opponent.GetTotalDamagePoint() > athlete.GetTotalDamagePoint();
	}

	public bool DidWinByKO(Athlete athlete) {
		return DidWinTheGame(athlete) && GetOpponent(athlete).down;
	}

	public void ReportGameResult() {
		SaveData.SetMaxComboHit(_player.record.combo);
		if(_wonKO) {
			SaveData.SetFastestKO(_enemy.name, _elapsedMatchTime);
		}

		if(_curGameMode.reportGameResult) {
			CologHelper.OnGameResult(_enemy.name, _wonMatch, DidWinByKO(_winner));
		}
	}

	// The money side: match rewards, experience and levels, the shops (items, boosters, skills,
	// training), level status points, the league condition, leagues, registration and the free/paid
	// check. Every change is saved through SaveData at once.


	// Money rate of each reward grade (S, A, B, C, D); each of the three reward types pays up to a
	// third of the fight money.
	protected static float[] _rewardRates = { 1.0f, 0.8f, 0.6f, 0.4f, 0.2f };

	protected AchievementManager	_achievementManager;
	protected SkillManager			_skillManager;

	protected int		_fightMoney;
	protected int		_prevLV = 1;
	protected int		_prevXP;
	protected float		_prevExpRatio;
	protected bool		_isLevelUp;

	public AchievementManager achievementManager { get { return _achievementManager; } }
	public SkillManager skillManager { get { return _skillManager; } }
	public bool hasCompleteAchievements { get { return 0 < _achievementManager.numCompletes; } }

	public int fightMoney {
		get { return _fightMoney; }
		set { _fightMoney = value; }
	}

	public int curLV { get { return SaveData.GetLevel(); } }
	public int prevLV { get { return _prevLV; } }
	public int prevXP { get { return _prevXP; } }
	public float prevExpRatio { get { return _prevExpRatio; } }
	public bool isLevelUp { get { return _isLevelUp; } }

	/// <summary>
	/// Progress inside the current level, 0 to 1; the last level always shows full.
	/// </summary>
	public float curExpRatio {
		get {
			Constants cts = Constants.instance;
			int level = SaveData.GetLevel();
			if(level >= cts.maxLevel) {
				return 1.0f;
			}

			int from, to;
			cts.GetExpRange(level, out from, out to);
			if(to <= from) {
				return 1.0f;
			}
			return Mathf.Clamp01((float)(SaveData.GetExp() - from) / (float)(to - from));
		}
	}

	/// <summary>
	/// Every stat is at its cap, so no status point can be placed any more.
	/// </summary>
	public bool isStatusLimit {
		get { return player.upgrades.GetTotalPoint() >= Constants.instance._statusTotalPointMax; }
	}

	/// <summary>
	/// Needs Constants awake (achievements, skill table, level table), so it runs from Start.
	/// </summary>
	void InitEconomy() {
		_achievementManager = new AchievementManager();
		_achievementManager.Start();

		_skillManager = Constants.instance._Skills.GetComponent<SkillManager>();

		_prevLV = SaveData.GetLevel();
		_prevXP = SaveData.GetExp();
		_prevExpRatio = curExpRatio;
	}

	/***************************************************************
	Match reward
***************************************************************/
	/// <summary>
	/// The level and exp before the reward are kept first: the modes read prevLV and prevXP while
	/// they work the reward out, and the result screen animates from them.
	/// </summary>
	public void MatchReward() {
		_prevLV = SaveData.GetLevel();
		_prevXP = SaveData.GetExp();
		_prevExpRatio = curExpRatio;
		_isLevelUp = false;

		curGameMode.MatchReward();
	}

	/// <summary>
	/// OFFENSE rates the damage done to the opponent, DEFENSE the health kept, BONUS the share of
	/// attacks that landed. The money is the grade's share of a third of the fight money, rounded
	/// down to 10; other types pay nothing.
	/// </summary>
	public void CalcMatchRewardMoney(Athlete athlete, eRewardType type, out int money, out int grade) {
		float point = 0.0f;
		float share = 1.0f / 3.0f;
		switch(type) {
		case eRewardType.OFFENSE:
			Athlete opponent = GetOpponent(athlete);
			point = 1.0f - opponent.curHP / opponent.orgHP;
			break;
		case eRewardType.DEFENSE:
			point = athlete.curHP / athlete.orgHP;
			break;
		case eRewardType.BONUS:
			int hits = 0;
			int attacks = 0;
			for(AttackAttribute.eCategory i = AttackAttribute.eCategory.JAB; i < AttackAttribute.eCategory.COUNT; ++i) {
				hits += athlete.record.GetHitCount(i);
				attacks += athlete.record.GetAttackCount((int)i);
			}
			point = (0 < attacks)? (float)hits / (float)attacks : 0.0f;
			break;
		default:
			share = 0.0f;
			break;
		}

		grade = GameEventHandler.CalcRewardGrade(type, point);
		money = Mathf.FloorToInt(_fightMoney * _rewardRates[grade] * share);
		money -= money % 10;
	}

	/// <summary>
	/// Coins and exp go to the save; the level follows the exp table and never goes down.
	/// </summary>
	public void OnMatchReward(int money, int xp) {
		SaveData.SetCoin(SaveData.GetCoin() + money);

		int exp = SaveData.GetExp() + xp;
		SaveData.SetExp(exp);
		SaveData.SetLevel(Mathf.Max(SaveData.GetLevel(), Constants.instance.GetLevel(exp)));

		_isLevelUp = (_prevLV < curLV);
		if(_isLevelUp) {
			FlurryHelper.OnLevelUp();
			CologHelper.OnLevelUp(false);
		}

		GUIEventHandler.instance.UpdateGameMoneyText();
	}

	/***************************************************************
	Level and status
***************************************************************/
	/// <summary>
	/// Buys one level for cash. The exp is raised to the new level's start, so the exp table and
	/// the level stay in step.
	/// </summary>
	public void PurchaseLevelUp() {
		GUIEventHandler gui = GUIEventHandler.instance;
		Constants cts = Constants.instance;

		int level = SaveData.GetLevel();
		if(level >= cts.maxLevel) {
			gui.OnPurchaseLevelUpMaxLimit();
			return;
		}

		if(!SpendMoney(true, cts.GetLevelUpCost(level))) {
			return;
		}

		SaveData.SetExp(Mathf.Max(SaveData.GetExp(), cts.GetMaxExp(level)));
		SaveData.SetLevel(level + 1);

		FlurryHelper.OnLevelUp();
		CologHelper.OnLevelUp(true);
		gui.OnPurchaseLevelUpSuccess();
	}

	/// <summary>
	/// Places free status points (one per level after the first) into a stat, up to the per-stat
	/// cap the status button also checks.
	/// </summary>
	public void UpgradeLevelStatus(StatUpgradeInfo.Type type, int amount) {
		if(amount > GameEventHandler.GetLeftStatusPoint() || isStatusLimit) {
			return;
		}
		if(player.upgrades.GetValue(type) + amount > Constants.instance._statusPointMax) {
			return;
		}

		StatUpgradeInfo status = SaveData.GetLevelStatus();
		status.SetValue(type, status.GetValue(type) + amount);
		SaveData.SetLevelStatus(status);

		ApplyPlayerStatus();
		_skillManager.OnStatusChanged();
		GUIEventHandler.instance.OnStatusUpgrade();
	}

	/// <summary>
	/// The player's stats: level status plus training plus the effects of the worn items.
	/// </summary>
	protected void ApplyPlayerStatus() {
		StatUpgradeInfo status = SaveData.GetLevelStatus() + SaveData.GetUpgrade();
		ShopData.ApplyItemEffect(status, SaveData.GetWearingItems());
		player.SetStats(status);
	}

	/// <summary>
	/// Takes the price from cash or coins. Short of it, the buy-coins or buy-cash offer is shown
	/// and false returned.
	/// </summary>
	protected bool SpendMoney(bool cash, int price) {
		int money = SaveData.GetMoney(cash);
		if(money < price) {
			if(cash) {
				GUIEventHandler.instance.OnNotEnoughCoco();
			}
			else {
				GUIEventHandler.instance.OnNotEnoughCoin();
			}
			return false;
		}

		SaveData.SetMoney(cash, money - price);
		GUIEventHandler.instance.UpdateGameMoneyText();
		return true;
	}

	/***************************************************************
	Shop
***************************************************************/
	public void BuyItem(ShopItemInfo item) {
		BuyItem(item, false);
	}

	/// <summary>
	/// confirmed is true once the player has answered the popup that asks: a set that repeats owned
	/// items, or a part bought alone although its set is on sale.
	/// </summary>
	public void BuyItem(ShopItemInfo item, bool confirmed) {
		if(null == item) {
			return;
		}

		GUIEventHandler gui = GUIEventHandler.instance;
		if(item.purchased) {
			gui.OnAlreadyPurchased();
			return;
		}
		if(SaveData.GetLevel() < item.level) {
			gui.OnShopItemLevelLimit(item.level);
			return;
		}
		if(!item.purchasable) {
			gui.OnNotAvailableItem();
			return;
		}

		SetItemInfo setItem = item as SetItemInfo;
		if(null == setItem) {
			if(item.setOnly) {
				gui.OnOnlyForSetItem();
				return;
			}
			if(!confirmed && null != ShopData.instance.GetSetItemInfo(item.itemID)) {
				gui.RecommendSetItem();
				return;
			}
		}
		else if(!confirmed && setItem.duplicated) {
			gui.OnDuplicatedSetItem();
			return;
		}

		if(!SpendMoney(item.cash, item.coin)) {
			return;
		}

		item.OnBuyItem();
		eventHandler.OnBoughtItem();
		_achievementManager.OnBuyItem();
		gui.OnBoughtItem();
	}

	/// <summary>
	/// A booster item adds one charge of its type.
	/// </summary>
	public void BuyItem(eBoosterType boosterType, ShopItemInfo item) {
		if(null == item || !SpendMoney(item.cash, item.coin)) {
			return;
		}

		SaveData.SetBoostCount(boosterType, SaveData.GetBoostCount(boosterType) + 1);
		GUIEventHandler.instance.OnBoughtBoost();
	}

	/// <summary>
	/// Buys the next level of a skill; the stats the skill asks for must be reached first. A mega
	/// punch is armed only if it is the chosen one; a new one waits to be picked.
	/// </summary>
	public void BuySkill(int skillID) {
		SkillAttribute skill = _skillManager.GetSkillAttribute(skillID);
		if(null == skill) {
			return;
		}

		GUIEventHandler gui = GUIEventHandler.instance;
		int level = SaveData.GetSkillLevel(skillID);
		if(level >= skill.maxLevel) {
			gui.OnShopSkillMaxLevel();
			return;
		}
		if(skill.IsLocked(player.upgrades)) {
			gui.OnShopSkillStatusLimit();
			return;
		}
		if(!SpendMoney(skill.coco, skill.GetCost(level))) {
			return;
		}

		++level;
		SaveData.SetSkillLevel(skillID, level);
		ApplyPlayerSkills();

		FlurryHelper.OnBuySkill(skill, level);
		CologHelper.OnBuySkill(skill.name, level);
		gui.OnBuySkillSuccess();
	}

	/// <summary>
	/// Training adds the item's effects to the trained stats, each stat up to _trainLimit and all
	/// of them together up to _trainLimitTotal.
	/// </summary>
	public void Train(ShopItemInfo item) {
		GUIEventHandler gui = GUIEventHandler.instance;
		if(null == item || !item.purchasable) {
			gui.OnTrainingNotAvailable();
			return;
		}

		if(SaveData.GetLevel() < item.level) {
			gui.OnShopItemLevelLimit(item.level);
			return;
		}

		Constants cts = Constants.instance;
		StatUpgradeInfo before = SaveData.GetUpgrade();
		if(before.GetTotalPoint() >= cts._trainLimitTotal) {
			gui.OnTrainingLimit(true);
			return;
		}

		bool trainable = false;
		foreach(ItemEffect effect in item.effects) {
			if(before.GetValue(effect.type) < cts._trainLimit) {
				trainable = true;
			}
		}
		if(!trainable) {
			gui.OnTrainingLimit(false);
			return;
		}

		if(!SpendMoney(item.cash, item.coin)) {
			return;
		}

		StatUpgradeInfo after = before.Clone();
		foreach(ItemEffect effect in item.effects) {
			effect.Apply(after, cts._trainLimit, cts._trainLimitTotal);
		}
		SaveData.SetUpgrade(after);

		ApplyPlayerStatus();
		_skillManager.OnStatusChanged();
		ShopData.instance.UpdatePrice();

		FlurryHelper.OnTraining(item.referenceName);
		eventHandler.OnTrainingEnd(before, after);
		gui.OnTrainingSuccess(before, after);
	}

	/***************************************************************
	League and condition
***************************************************************/
	public void NewLeague(LeagueInfo league) {
		leagueManager.NewLeague(league);
		matchMission.OnNewLeague();
		player.SetCondition(SaveData.GetCondition());
	}

	public void AbandonLeague() {
		leagueManager.AbandonLeague();
		player.SetCondition(SaveData.GetCondition());
	}

	/// <summary>
	/// After each league bout the condition drops by the share of health the player lost.
	/// </summary>
	public void ConsumeCondition() {
		float damageRatio = 1.0f - player.curHP / player.orgHP;
		int condition = SaveData.GetCondition() - GameEventHandler.CalcLeagueConsumeCondition(damageRatio);
		SaveData.SetCondition(Mathf.Max(0, condition));
	}

	/// <summary>
	/// The hospital: the league's cure fee in coins buys _CureValue condition, up to 100.
	/// </summary>
	public void CureCondition() {
		GUIEventHandler gui = GUIEventHandler.instance;
		Constants cts = Constants.instance;

		int condition = SaveData.GetCondition();
		if(condition >= Athlete.MAX_CONDITION_VALUE) {
			gui.OnWorldSeriesCureResult(StringTable.StringId.WorldSeries_CureFull);
			return;
		}

		int coin = SaveData.GetCoin();
		int fee = cts.cureFee;
		if(coin < fee) {
			gui.OnWorldSeriesCureResult(StringTable.StringId.WorldSeries_CureNoMoney);
			return;
		}

		SaveData.SetCoin(coin - fee);
		SaveData.SetCondition(Mathf.Min(Athlete.MAX_CONDITION_VALUE, condition + cts.cureValue));
		SaveData.SetCureCount(SaveData.GetCureCount() + 1);
		player.SetCondition(SaveData.GetCondition());
		_achievementManager.OnCureBoxer();

		gui.UpdateGameMoneyText();
		gui.OnWorldSeriesCureResult(StringTable.StringId.UIText_Recovery);
	}

	/***************************************************************
	Free/paid and registration
***************************************************************/
	/// <summary>
	/// Each mode decides: career and its league menu need the paid version.
	/// </summary>
	public bool IsPlayable(GameModeID mode) {
		GameMode gameMode = GetGameMode(mode);
		return null != gameMode && gameMode.IsPlayable();
	}

	/// <summary>
	/// Only letters A-Z, a-z and digits, as the invalid-ID message says.
	/// </summary>
	public static bool IsAvailableNameFormat(string name) {
		if(null == name || 0 == name.Length) {
			return false;
		}

		foreach(char c in name) {
			bool letter = ('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z');
			bool digit = ('0' <= c && c <= '9');
			if(!letter && !digit) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The custom boxer fights with the AI of a built-in boxer picked at random, the stats rolled
	/// on the registration screen and the skin tried on there. The association takes the fee.
	/// </summary>
	public void RegisterBoxer(string name) {
		int[] wearings = ShopData.instance.currentWearings;
		int skin = (null != wearings && 0 < wearings.Length)? wearings[0] : -1;

		theAssociation.Register(name, Constants.instance.GetEnemyNameByRandom(), skin, enemy.upgrades);

		GUIEventHandler.instance.UpdateGameMoneyText();
		GUIEventHandler.instance.OnRegisterBoxerSuccess();
	}

	/// <summary>
	/// First-run registration, step one: the name, checked like a boxer's name.
	/// </summary>
	public void RegisterPlayerName(string name) {
		GUIEventHandler gui = GUIEventHandler.instance;
		if(!IsAvailableNameFormat(name)) {
			gui.OnRegisterInvalidFormatName();
			return;
		}
		if(name.Length < Constants.ID_MIN) {
			gui.OnRegisterNameTooShort();
			return;
		}
		if(name.Length > Constants.ID_MAX) {
			gui.OnRegisterNameTooLong();
			return;
		}

		SaveData.SetPlayerName(name);
		player.name = name;
		gui.BringInPlayerCountrySelectPanel();
	}

	/// <summary>
	/// Step two: the country; saving it marks the player registered. Then the Game Center question.
	/// </summary>
	public void RegisterPlayerCountry(string countryCode) {
		SaveData.SetPlayerCountry(countryCode);
		player.country = countryCode;
		GUIEventHandler.instance.PopupEnableGameCenter(true);
	}
}
