/*
 * A survival fight mode in which the player faces an endless series of randomly dressed and named
 * enemies. Each enemy knockdown raises the score, may add a random coin reward, and moves the game
 * to the enemy-regen state; Regen then swaps in a fresh enemy whose max HP grows with the score.
 * OnSelected prepares the scene (a hidden spare Athlete, preloaded item parts, fog, the ring
 * transform, a hidden audience) and OnLeaveMode undoes it. OnGameStart clears the counters and UI,
 * Update animates the reward counter and times the ambient sound, and OnGameOver stores a new best
 * score before showing results.
 */
using UnityEngine;
using System.Collections.Generic;

public class PubMode : GameMode {

    /// <summary>
    /// Holds a skin item plus item categories; Awake turns the categories into _items.
    /// </summary>
    public ZombieItemSet _RandomItems;
	public RandomNameSet[] _RandomNames;
	public GameObject _Ring;
    public Vector3 _RingOffset;
	public Vector3 _RingScale;
	
	public FogParams _FogParams;

	public SpriteText _ScoreText;
	public SpriteText[] _RewardTexts;
	public PlayMakerFSM _RewardEffect;
	public SpriteText[] _RewardEffectText;
	public float _RewardTextAnimSpeed = 10f;
	
	/// <summary>
	/// While true, Update counts curReward up toward totalReward and shows it; curReward is a float
	/// so it can rise by fractions each frame.
	/// </summary>
	protected bool isPlayingRewardText = false;
	protected float curReward = 0;
	protected int totalReward = 0;
	
	public GameObject[] _resultPrefabs;
	
	public string _KillSoundName;

	public EnvSoundData _EnvironmentSound;
	/// <summary>
	/// Zero means ambient sound is stopped; otherwise it is the Time.time at which the next ambient
	/// sound plays.
	/// </summary>
	protected float _EnvSoundTime = 0f;

    /// <summary>
    /// One array of item ids per category; null categories are skipped wherever this is read.
    /// </summary>
    protected int [][] _items;

    protected bool _loaded = false;

    /// <summary>
    /// Number of enemy knockdowns this game; it is the score and also sets enemy max HP.
    /// </summary>
    protected int _numDown = 0;
	
	/// <summary>
	/// A second enemy Athlete, created once in OnSelected, exchanged with the current enemy by
	/// SwitchBoxer in Regen, and destroyed in OnLeaveMode.
	/// </summary>
	protected Athlete _switcher = null;

	/// <summary>
	/// True while the ring sits at its backed-up transform rather than at this mode's offset and
	/// scale.
	/// </summary>
	protected bool _ringRestored = true;

	/// <summary>
	/// Index of the last shown name, so UpdateNameText never shows the same name twice in a row; -1
	/// allows any index first.
	/// </summary>
	protected int lastNameIndex = -1;

    protected Vector3 _RingBackupOffset;
    protected Vector3 _RingBackupScale;

    /// <summary>
    /// Elapsed round time at the last regen; the reward for a knockdown is based on the time since
    /// then.
    /// </summary>
    protected float lastRegenRoundTime;

	public static readonly string leaderboardName = "graves";

	protected int _RewardMax = -1;

	/// <summary>
	/// Read lazily from settings and cached; a negative cache means not yet read, so a negative
	/// setting value is read again on every access.
	/// </summary>
	public int rewardMax
	{
		get
		{
			if ( 0 > _RewardMax )
			{
				_RewardMax = Setting.instance.GetIntValue( "/setting/game/graveyard_reward_max" );
			}
			return _RewardMax;
		}
	}

	public override bool pausable
	{
		get { return true; }
	}

	public int curScore
	{
		get
		{
			return _numDown;
		}
	}

	public PubMode()
	{
		_modeID = GameModeID.PUB_MODE;
	}

	public override bool IsNeedAI()
	{
		return true;
	}

    // Use this for initialization
	protected override void Awake()
	{
		base.Awake();
        _items = _RandomItems.ToArray();
	}

    /// <summary>
    /// Returns early when the ring is already in the requested state, so the backup is never
    /// overwritten with this mode's own offset and scale by a repeated call.
    /// </summary>
    protected void UpdateRingTransform( bool restore )
    {
        if ( null == _Ring || _ringRestored == restore ) return;

        if ( restore )
        {
            _Ring.transform.localPosition = _RingBackupOffset;
            _Ring.transform.localScale = _RingBackupScale;
        }
        else
        {
            _RingBackupOffset = _Ring.transform.localPosition;
            _RingBackupScale = _Ring.transform.localScale;

            _Ring.transform.localPosition = _RingOffset;
            _Ring.transform.localScale = _RingScale;
        }

        _ringRestored = restore;
    }

	/// <summary>
	/// Prefers the current attack's blow animation, falls back to its down animation, and yields an
	/// empty string when there is no current attack.
	/// </summary>
	public override string GetDownAnimName( Athlete hitter )
	{
		string downAnim = string.Empty;
		
		AttackAttribute curAttack = hitter.curAttack;
        if (curAttack != null)
        {
            downAnim = curAttack.blowAnimName;
            if (string.IsNullOrEmpty(downAnim))
                downAnim = curAttack.downAnimName;
        }
		
		return downAnim;
	}
	

	public override void OnSelected()
	{
        // The spare enemy and the preloaded parts survive between selections of this mode; only
        // OnLeaveMode destroys the spare.
        if ( null == _switcher )
        {
            GameManager gm = GameManager.instance;
			GameObject switcherObject = (GameObject)GameObject.Instantiate( gm._enemyPrefab );
			_switcher = (Athlete)switcherObject.GetComponent( typeof(Athlete) );
			_switcher.activeLookAt = true;
			_switcher.gameObject.SetActiveRecursively( false );
        }

        if ( false == _loaded ) PreloadResources();

        // Part combining is turned off on both enemies; OnLeaveMode turns it back on for the
        // current enemy.
        _switcher.multiparts.combine = false;
        GameManager.instance.enemy.multiparts.combine = false;
        int idx = UnityEngine.Random.Range( 0, GameManager.theAssociation.boxerCount );
        GameManager.instance.SelectEnemy( idx );
        GameManager.instance.LookAtEachOther( true );
		
		GameManager.instance.player.Reset();
		GameManager.instance.player.Show( true );
		GameManager.instance.enemy.Show( false );
		
		GameManager.eventHandler.OnGameSelect();
		
		GameManager.instance.fightMoney = Constants.instance._FightMoneyTemp;
		
		MatchInfoUI pExhibition = GUIEventHandler.instance.matchExhibition;

		Athlete player = GameManager.instance.player;
		pExhibition.boxer1P.UpdateInfo( player );
		pExhibition.boxer2P.UpdateInfo( GameManager.instance.enemy );

		UIPanelManager.instance.BringIn( "Panel_Main_Play_Zombie" );
		
		RenderSettings.fog = true;
        UpdateFogParams();
        UpdateRingTransform( false );

        AudienceManager.instance.Hide( true );
	}

	public override void OnSelectEnemy()
	{
		
	}

	/// <summary>
	/// Undoes what OnSelected set up: fog off, spare enemy destroyed, combining on, ring restored,
	/// audience shown.
	/// </summary>
	public override void OnLeaveMode()
	{
		RenderSettings.fog = false;
		enabled = false;
        if ( null != _switcher )
        {
            Destroy( _switcher.gameObject );
            _switcher = null;
        }
        GameManager.instance.enemy.multiparts.combine = true;
        UpdateRingTransform( true );
        AudienceManager.instance.Hide( false );
	}
	
	public override void ShowHideUI()
	{
		GUIEventHandler.instance.BringInVsPanel();
		base.ShowHideUI();
	}

	protected void ResetUI()
	{
		GUIEventHandler.instance._InGameVS.Reset();
		GUIEventHandler.instance.SetInGameVsName( GameManager.instance.player.name, string.Empty );
		GUIEventHandler.instance._InGameVS.timeLeft.text = "0";
		UpdateRoundText( GUIEventHandler.instance._InGameVS.round );
		GUIEventHandler.instance.SetFlagCountry( GUIEventHandler.instance._InGameVS.flag1P, GameManager.instance.player.country );
		GUIEventHandler.instance.SetFlagCountry( GUIEventHandler.instance._InGameVS.flag2P, GameManager.instance.enemy.country );
        UpdateStatus();
		UpdateNameText();
		UpdateScoreText();
		ResetRewardText();
	}

	/// <summary>
	/// An achievement popup takes precedence; otherwise the result panel is shown through Invoke
	/// with zero delay rather than called directly.
	/// </summary>
	public override void CheckPopupNotice()
	{
		if ( CheckPopupNoticeAchievements() ) return;

		float showResultDelayTime = 0;
		Invoke( "ShowResultNextPanel", showResultDelayTime );
	}

	public override void OnGameStart()
	{
        enabled = true;

		// Counters are cleared before ResetUI so the score and reward texts show zero.
		Reset();
		
		GameManager.instance.player.SetCondition(Athlete.MAX_CONDITION_VALUE);
		GameManager.instance.player.Reset();
		
		GameManager.instance.enemy.Reset();
		GameManager.instance.enemy.Show( true );

		GameManager.instance.ResetRound();
		GameManager.instance.StateInputForce( GameManager.GameStateID.ROUND );
		GameManager.instance.FsmEvent( "match" );
		
		GameCamera.instance.followToPlayer = true;

        ShowHideUI();
        ResetUI();
		
		PlayBgm();

		PlayEnvSound();
	}

	protected void Reset()
	{
		_numDown = 0;
        lastRegenRoundTime = 0;
		totalReward = 0;
		curReward = 0;
		isPlayingRewardText = false;
		_EnvSoundTime = 0;
	}

	protected void UpdateFogParams()
	{
		RenderSettings.fogStartDistance = _FogParams.startDistance;
		RenderSettings.fogEndDistance = _FogParams.endDistance;
		RenderSettings.fogColor = _FogParams.color;
		RenderSettings.fogMode = FogMode.Linear;
	}

	/// <summary>
	/// The best score is saved, and reported to the leaderboard, Game Center and analytics, only
	/// when the score beats the previous best.
	/// </summary>
	public override void OnGameOver()
	{
		int bestScore = SaveData.GetGravesBestScore();
		UIGravesResult.prevBest = bestScore;
		UIGravesResult.score = _numDown;
		
		if ( _numDown > bestScore )
		{
			Debug.Log( "New Record : " + _numDown );
			SaveData.SetGravesBestScore(_numDown);

			CologHelper.OnZombieModeScore( _numDown );

			NetEventHandler.instance.RequestRankingScores( leaderboardName, _numDown );
			GameCenterHelper.ReportGravesScore( _numDown );
		}

		// Stops the coin sound if the reward count-up was still running when the game ended.
		if ( isPlayingRewardText )
		{
			SoundManager.instance.StopSound("scoring");
			isPlayingRewardText = false;
		}
		StopEnvSound();

		ShowGameResult ();
		GameManager.instance.achievementManager.OnGameOver();
	}

	public override void OnResultNext()
	{
		GameManager.instance.EndGame();
		GameManager.instance.SelectMode( GameModeID.PUB_MODE );
		UIPanelManager.instance.BringIn( "Panel_Main_Play_Zombie" );
	}

	public override void OnRetryMatch()
	{
		OnGameStart();
	}
	
	protected override void ResetResultPrefabs()
	{
		_ResultPrefabs.Clear();
		foreach ( var element in _resultPrefabs )
		{
			EnqueueResultPrefab( element );
		}
	}

	public override void ShowHideRetryButton(UIButton btn, bool hide )
	{
		// The retry button is always shown, whatever hide requests.
		base.ShowHideRetryButton( btn, false );
	}

    /// <summary>
    /// The skin item comes first, then one random item from each category; items with no shop info
    /// are left out, so the array can be shorter than the category count plus one.
    /// </summary>
    protected int [] GetRandomItems()
    {
        List<int> randomItems = new List<int>();
        randomItems.Add( _RandomItems._skin );

        foreach ( var category in _items )
        {
            if ( null == category ) continue;
            int r = Random.Range( 0, category.Length );
            int item = category[r];
            ShopItemInfo info = ShopData.instance.GetItemInfo( item );
            if ( null == info ) continue;
            randomItems.Add( item );
        }

        return randomItems.ToArray();
    }
	

	public override void UpdateRoundText(SpriteText mesh)
	{
		mesh.Text = string.Empty;
	}
	
	public override void UpdateRoundTimeText(SpriteText mesh, float time)
	{
		mesh.Text = string.Empty;
	}

    public override void DressUp( Athlete boxer, int [] items, string face, bool locked )
    {
		// The requested items, face and lock flag are ignored; every dress-up uses a new random
		// outfit.
		ShopData.instance.DressUp( boxer , GetRandomItems() ); 
    }

    /// <summary>
    /// The time is recorded before the swap so the next reward measures from this regen; the
    /// enemy's max HP and name are refreshed for the new fighter.
    /// </summary>
    public override void Regen()
    {
        int idx = Random.Range( 0, GameManager.theAssociation.boxerCount );

        lastRegenRoundTime = GameManager.instance.elapsedRoundTime;

        _switcher = GameManager.instance.SwitchBoxer( _switcher );

        GameManager.instance.SelectEnemy( idx );
        Athlete athlete = GameManager.instance.enemy;
        athlete.Reset();
        athlete.Relax( true );

        UpdateStatus();
		UpdateNameText();

        // The gauges are refreshed after a configured delay instead of immediately.
        Invoke( "UpdateGauge", Constants.instance._regenParams.GaugeUpdateDelayTime );
    }


    // Update is called once per frame
    private void Update()
    {
		UpdateRewardText();
		UpdateEnvSound();
    }

    protected void UpdateStatus()
    {
        Athlete athlete = GameManager.instance.enemy;
        // HP equals knockdowns plus one: the first enemy has 1, and after 4 knockdowns the next
        // has 5.
        athlete.maxHP = (_numDown + 1) * 1f;
    }

	/// <summary>
	/// With one name, index 0 is used; with more, rolls repeat until they differ from the last
	/// index.
	/// </summary>
	protected void UpdateNameText()
	{
		if ( null == _RandomNames || 0 == _RandomNames.Length )
			return;

		int randomIndex = -1;
		if ( 1 == _RandomNames.Length )
		{
			randomIndex = 0;
		}
		else
		{
			do
			{
				randomIndex = Random.Range( 0, _RandomNames.Length );
			} while ( lastNameIndex == randomIndex );
		}

		RandomNameSet nameSet = _RandomNames[ randomIndex ];
		string name = nameSet.name;
		string country = nameSet.country;

		GUIEventHandler.instance.SetInGameVsName( name, false );
		GUIEventHandler.instance._InGameVS.flag2P.PlayAnim( country );
		lastNameIndex = randomIndex;
	}

    protected void UpdateGauge()
    {
        Athlete athlete = GameManager.instance.enemy;

        GUIEventHandler guiEvent = GUIEventHandler.instance;
		guiEvent.ShowRageGauge( athlete, athlete.isFeelAnger );
        guiEvent.UpdateHealthGauge( athlete );
        guiEvent.UpdateRageGauge( athlete );
        guiEvent.UpdateRage( athlete );
    }
	
	protected void UpdateScoreText()
	{
		if ( null == _ScoreText ) return;
		_ScoreText.Text = _numDown.ToString();
	}
	
	/// <summary>
	/// The count rises by fixedDeltaTime times the speed each frame and is clamped to the total;
	/// with 0.02 and a speed of 10, it rises 0.2 per frame, so 5 coins take 25 frames.
	/// </summary>
	protected void UpdateRewardText()
	{
		if ( isPlayingRewardText == false ) return;
		
		curReward = Mathf.Min( curReward + Time.fixedDeltaTime * _RewardTextAnimSpeed, totalReward );
		
		SetRewardText( Mathf.FloorToInt( curReward ).ToString() );
		if ( curReward >= totalReward )
		{
			isPlayingRewardText = false;
			// 재생중인 코인 사운드 중지
			SoundManager.instance.StopSound("scoring");
		}
	}

	protected void ResetRewardText()
	{
		SetRewardText("0");
	}

	protected void SetRewardText(string str)
	{
		foreach (var text in _RewardTexts)
		{
			text.Text = str;
		}
	}
	
    /// <summary>
    /// Every item in every category is preloaded once, using the skin color of the configured skin
    /// item.
    /// </summary>
    protected void PreloadResources()
    {
		ShopData data = ShopData.instance;

		ShopItemInfo info = data.GetItemInfo( _RandomItems._skin );
		SkinColorElement skinElement = info._parts.ToElement() as SkinColorElement;

        foreach ( var category in _items )
        {
            if ( null == category ) continue;
            foreach ( var item in category )
            {
				ShopItemInfo iteminfo = data.GetItemInfo( item );
				if ( null == iteminfo ) continue;
				MultipartsElement element = iteminfo._parts.ToElement();
				element.Preload( skinElement.skinColor );
            }
        }

        _loaded = true;
    }

	public override void MatchReward()
	{
		// Only the accumulated coin reward is paid; the second argument is always zero.
		GameManager.instance.OnMatchReward( totalReward, 0 );
		Debug.Log( "Total Reward : " + totalReward );
	}

	public override void TryToHit(Athlete hitter)
	{
		GameManager.instance.TryToHit(hitter);
	}

	public override void OnAttackBegin(Athlete hitter)
	{
		hitter.OnAttack();

		Athlete target = GameManager.instance.GetOpponent( hitter );
		if ( target )
		{
			target.OnTargetAttack();
			
			if (hitter.activeLookAt)
				hitter.LookAt( target.TM.position );
		}

		GameManager.eventHandler.OnTryHit( hitter );
	}
	
	/// <summary>
	/// Only the player's fall ends the game; enemy downs are handled in OnDown.
	/// </summary>
	public override void TryToCountdown(Athlete loser)
	{
		GameManager gm = GameManager.instance;
		if ( gm.IsPlayer( loser ) ) gm.StateInputForce( GameManager.GameStateID.GAME_OVER );
	}

	/// <summary>
	/// A player down changes nothing here; for an enemy, the score rises before ProcTurnReward so
	/// the reward chance uses the new count.
	/// </summary>
	public override void OnDown(Athlete target)
	{
		GameManager gm = GameManager.instance;

		if ( gm.IsPlayer( target ) )
		{
			return;
		}

		++_numDown;

		ProcTurnReward();

		CommonAction.Vibrate();
		SoundManager.instance.PlaySound( _KillSoundName );
		UpdateScoreText();

		gm.StateInput( GameManager.GameStateID.ENEMY_REGEN );
	}

	private void UpdateEnvSound()
	{
		// Nothing happens while stopped (zero) or before the scheduled time.
		if ( 0f == _EnvSoundTime ||
			Time.time < _EnvSoundTime )
			return;
		
		PlayEnvSound();
	}

	/// <summary>
	/// The first call after StopEnvSound or Reset only schedules a play; later calls play the sound
	/// and schedule the next within the configured min and max interval.
	/// </summary>
	private void PlayEnvSound()
	{
		if ( !_EnvironmentSound.isAvailable )
			return;
		
		if ( 0f < _EnvSoundTime )
		{
			SoundManager.instance.PlaySound( _EnvironmentSound.soundName );
		}
		
		_EnvSoundTime = Time.time + Random.Range( _EnvironmentSound.playTermMin, _EnvironmentSound.playTermMax );
	}
	
	private void StopEnvSound()
	{
		_EnvSoundTime = 0f;
	}

    protected void ProcTurnReward()
    {
        GameManager gm = GameManager.instance;

		// Measured from the last regen and clamped at zero so it is never negative.
		float elapsedRoundTime = Mathf.Max( gm.elapsedRoundTime - lastRegenRoundTime, 0 );

		int chance = GameEventHandler.CalcRewardChance( _numDown );

		// Roll is 0 to 99, and the reward happens when the roll is at most chance. A chance of 30
		// pays out on 31 of 100 rolls; 99 or more always pays, and a negative value never does.
		if ( chance < Random.Range(0, 100) ) return;  // 보상 발생

		// Only the total grows here; the displayed counter catches up once PlayRewardTextAnim
		// starts the count-up.
		int reward = GameEventHandler.CalcRewardValue( elapsedRoundTime, 1, rewardMax );
		totalReward += reward;
		
		if ( null != _RewardEffectText )
		{
			string str = reward.ToString();
			foreach (var text in _RewardEffectText)
			{
				text.Text = str;
			}
		}

        if ( null != _RewardEffect )
        {
            _RewardEffect.Fsm.Event( "play" );
        }
    }
	
	/// <summary>
	/// Does nothing when the displayed value already equals the total, so the coin sound is not
	/// started for no change.
	/// </summary>
	public void PlayRewardTextAnim()
	{
		if (totalReward == Mathf.FloorToInt(curReward))
			return;
		
		isPlayingRewardText = true;
		SoundManager.instance.PlaySound("scoring");
	}

	public override void OnHit( Athlete hitter, Athlete target, NewAttackResult result )
	{
		GameManager.eventHandler.OnHit( hitter, target, result );
		Cheer( hitter, target, result );
	}

	public override void OnMiss( Athlete hitter, Athlete target )
	{
		base.OnMiss( hitter, target );
		Cheer( hitter, target );
	}
}
