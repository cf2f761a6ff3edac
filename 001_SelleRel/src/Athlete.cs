/*
 * Models one boxer: health and down points, rage gauge, mega punch, skills and a fight state
 * machine that actions are routed into. Awake registers the fight states and their allowed
 * transitions, and creates a disabled AI for enemies; Start then maps each attack in the attack
 * table to the bone its hit is measured from. Callers issue actions through DoAction, which
 * dispatches to Attack, Weaving, Guard, Relax, Down, MegaPunch or ActivateSuperArmor. Each asks
 * TryReserveAction whether the current state can be cut short; if not, the action is queued in
 * _commands, which Update drains through UpdateCommand, or DoNextAction pops. Attack turns
 * abstract DO_ commands into concrete attacks, rolling the extra attacks added by skills before
 * falling back to the default table. SetStats and SetCondition derive HP and per-category power,
 * which GetAttackPower later multiplies with rage power.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Athlete : Character
{
	/// <summary>
	/// Exclusive upper bound of the roll in ExtraAttack, so an extra attack's chance reads as a
	/// percentage: the roll takes values 0..99, and a chance of 30 wins on 30 of the 100 values.
	/// </summary>
	public const int MAX_CONDITION_VALUE = 100;
	
	// action id
	public enum ActionID
	{
		/// <summary>
		/// The low four bits hold the ActionType value and bit 4 (value 16) marks the right side,
		/// so HOOK_RIGHT is 2 | 16 = 18 and GetActionType masks it back to 2.
		/// </summary>
		IDLE			= 0,
		JAB_LEFT		= 1,
		JAB_RIGHT		= 1 | 1 << 4,
		HOOK_LEFT		= 2,
		HOOK_RIGHT		= 2 | 1 << 4,
		UPPERCUT_LEFT	= 3,
		UPPERCUT_RIGHT	= 3 | 1 << 4,
		STRAIGHT_LEFT	= 5,
		STRAIGHT_RIGHT	= 5 | 1 << 4,

		WEEVING_LEFT	= 4,
		WEEVING_RIGHT	= 4 | 1 << 4,
		GUARD			= 6,
		GROGGY		    = 7,
		DOWN			= 8,
		MEGAPUNCH	    = 9,
	};
	
	// action type
	public enum ActionType
	{
		/// <summary>
		/// Values mirror the low bits of ActionID, so GetActionType can cast the masked ActionID
		/// straight to this enum.
		/// </summary>
		IDLE			= 0,
		JAB			    = 1,
		HOOK			= 2,
		UPPERCUT		= 3,
		WEEVING		    = 4,
		STRAIGHT		= 5,
		GUARD			= 6,
		GROGGY		    = 7,
		DOWN			= 8,
	};
	
	// state id
	public enum StateID
	{
		/// <summary>
		/// These integers are the IDs the states are registered under in InitStates; CheckState and
		/// curState compare or cast the state machine's current ID against them.
		/// </summary>
		IDLE			= 0,
		ATTACK		    = 1,
		WEEVING		    = 2,
		GUARD			= 3,
		GUARD_OFF		= 4,
		RECOVER		    = 5,
		DOWN			= 6,
		HIT			    = 7,
		GROGGY		    = 8,
		READY			= 9,
		EXHAUSTED		= 10,
		MEGAPUNCH		= 11,
	};
	
	public enum Type
	{
		/// <summary>
		/// Awake creates an AttackAI only for ENEMY.
		/// </summary>
		PLAYER			= 0,
		ENEMY			= 1,
	};


	// new action system
	// 2012.01.04
	public enum NewActionID
	{
		// non animation
		IDLE = 0,
		/// <summary>
		/// Members without an L or R suffix map to LEFT in GetSide, because the side table is built
		/// from name suffixes.
		/// </summary>
		GUARD = 1,
		GROGGY = 2,
		DOWN = 3,
		MEGAPUNCH = 4,
		SUPER_ARMOR = 5,

		// weaving
		WEAVING_L = 6,
		WEAVING_R = 7,

		// attack 
		DO_JAB_L = 8,
		DO_JAB_R = 9,
		DO_HOOK_L = 10,
		DO_HOOK_R = 11,
		DO_UPPERCUT_L = 12,
		DO_UPPERCUT_R = 13,

		JAB_L = 14,
		JAB_R = 15,
		HOOK_L = 16,
		HOOK_R = 17,
		UPPER_L = 18,
		UPPER_R = 19,
		STRAIGHT_L = 20,
		STRAIGHT_R = 21,
		BODYBLOW_L = 22,
		BODYBLOW_R = 23,
		BODYUPPER_L = 24,
		BODYUPPER_R = 25,
		DRAGONUPPER_L = 26,
		DRAGONUPPER_R = 27,
		HEADBUTT = 28,

		DRUNKEN_PUNCH_R = 29,
		/// <summary>
		/// InitActionSideTable iterates from IDLE up to this value, so members after COUNT never
		/// get a side entry.
		/// </summary>
		COUNT = 30,

		// No command issues this; HitState compares against it, so a hit reaction is never cancelled by an action.
		HIT = 31,
	};

	public enum SideType
	{
		LEFT = 0,
		/// <summary>
		/// Same bit as the right-side flag in ActionID, which lets GetSideType return the masked
		/// bit as a SideType.
		/// </summary>
		RIGHT = 1 << 4
	}

	/// <summary>
	/// A queued action; UpdateCommand runs it once Time.time reaches timeBegin, and
	/// ReserveAction(action) uses float.MaxValue, so such commands run only through DoNextAction.
	/// </summary>
	public struct Command
	{
		public NewActionID action;
		public float timeBegin;
	};
	public float _maxHP = 100;
	/// <summary>
	/// HP ceiling after condition is applied; curHP and curDP are both clamped to it.
	/// </summary>
	protected float _orgHP = 100;
	protected float _curHP = 100;
	/// <summary>
	/// Down points; down reports true exactly when this reaches 0.
	/// </summary>
	protected float _curDP = 100;
	/// <summary>
	/// Accumulated HP damage per GameManager.DamageType, summed relative to _orgHP in
	/// GetTotalDamagePoint.
	/// </summary>
	protected float[] _damages = new float[4];
	/// <summary>
	/// Level and power of the attack in progress; ExtraAttack resets them to 1 and overwrites them
	/// when an extra attack fires.
	/// </summary>
	protected int _curAttackLevel = 1;
	protected float _curAttackPower = 1.0f;
	protected float _ragePower = 1.0f;
	/// <summary>
	/// One multiplier per attack category, filled by SetStats and read by GetAttackPower and
	/// AddExtraAttack.
	/// </summary>
	protected float[] _statusPower = new float[] { 1.0f, 1.0f, 1.0f };

	public Type				_type;
	protected NewActionID	_curAction;	
	protected AttackAttribute _curAttack;
	public CommonStats	_commonStats;
	public AttackAIStats	_aiStats;
	public StatUpgradeInfo	_upgrades;
	protected string		_country = string.Empty;
	
	public int				_rankingPoint = 1000;
	public  string _name;
	
	protected bool			_paused = false;
	protected bool			_isStatusChanged;
	
	
	protected Animation		_anim;
	/// <summary>
	/// Clip name used by ResumeAnim, PauseAnim and Clone to address the current animation.
	/// </summary>
	protected string		_curAnimName;
	/// <summary>
	/// Normalized clip time saved by PauseAnim and restored by ResumeAnim.
	/// </summary>
	protected float			_curAnimTime;
	protected bool			_animPaused;
	/// <summary>
	/// Clip speed from before the pause; PauseAnim sets the clip speed to 0, and ResumeAnim
	/// restores this value.
	/// </summary>
	protected float			_animPauseSpeed = 1.0f;
	/// <summary>
	/// Time.time at which a timed pause ends; 0 means no timed pause, which UpdateAnimPaused treats
	/// as nothing to resume.
	/// </summary>
	protected float			_animPauseTime;
	protected Vector3		_vDir;
	
	/// <summary>
	/// Capacity of _commands; ReserveAction drops the oldest entry when full, so with the default
	/// of 1 a new reservation replaces the pending one.
	/// </summary>
	protected int			_maxActionCount = 1;
	protected Queue<Command>		_commands = new Queue<Command>();
	protected AI				_ai;
		
	protected bool					_ActiveLookAt;
	/// <summary>
	/// When true, TryReserveAction never queues, so every action is applied at once.
	/// </summary>
	protected bool					_forceAction;
	
	protected Multiparts			_multiparts;		
	protected bool					_feint;
	protected bool					_fastBlocking;
	protected SuperArmor			_superArmor;

	/// <summary>
	/// Per-category speed multiplier; 1.0 is normal speed, and other values come from
	/// GameEventHandler.CalcAttackSpeed.
	/// </summary>
	protected float[]				_attackSpeed = new float[3];
	/// <summary>
	/// Active skills keyed by skill id; UpdateSkills ticks each one every frame, and SetMegaPunch
	/// registers SuperArmor here too.
	/// </summary>
	protected Dictionary<int, SkillBase> _skills = new Dictionary<int, SkillBase>();

	// rage
	protected bool					_isRage = false;
	/// <summary>
	/// Match time of the last ConsumeRage call, used as the start of the next consumption interval.
	/// </summary>
	protected float					lastUpdateTimeRage;
	/// <summary>
	/// Kept in 0..1 by the rageGauge setter; reaching exactly 1 starts rage, and dropping to 0 ends
	/// it.
	/// </summary>
	protected float					_rageGauge = 0.0f;
	protected float					_rageTimeExtra = 0.0f;
	/// <summary>
	/// Clamped to 0..1 by its setter; ResetSkills reloads it from Constants.revengePoint.
	/// </summary>
	protected float					_ragePoint = 0.0f;

	// mega punch
	protected bool					_MegaPunch = false;
	/// <summary>
	/// Set by SetMegaPunch; isMegaPunchActive needs it to be non-null, and MegaPunch starts with
	/// its start action.
	/// </summary>
	protected MegaPunchData			_MegaPunchData;
	protected int					_MegaPunchLevel;

	protected MatchRecord			_record = new MatchRecord();
	
	protected float					_LastStaminaRecoveredTime;

	// groggy
	protected float					_groggyEndTime = 0;
	/// <summary>
	/// Looked up once in Awake and may be null; every use below checks for null.
	/// </summary>
	protected GroggyEffect			_groggyEffect;

	// damage effect
	protected BruiseEffect			_bruiseEffect;

	/// <summary>
	/// Attack to the transform its hit originates from, built in InitHitTargetTransforms.
	/// </summary>
	protected Dictionary<AttackAttribute, Transform> _hitTM = new Dictionary<AttackAttribute,Transform>();

	/// <summary>
	/// Found lazily by Expression; OnDressUp clears it so the next call looks it up again on the
	/// new outfit.
	/// </summary>
	public TextureChanger	_expressions;

	/// <summary>
	/// One skill-granted replacement for a DO_ command: id is the attack that fires, chance is out
	/// of MAX_CONDITION_VALUE, and power and level become the current attack's values.
	/// </summary>
	protected struct ExtraAttackData
	{
		public NewActionID id;
		public float power;
		public int chance;
		public int level;
	}

	/// <summary>
	/// Its property clamps it at 0 or above, and Reset restores it to 1.
	/// </summary>
	protected int			_revengeChance = 1;
	/// <summary>
	/// While false, writes to rageGauge are ignored; MegaPunch clears it, and Reset sets it again.
	/// </summary>
	protected bool			_isFeelAnger = true;

	//================================================
	///
	///	Prefs
	///
	//================================================
	protected float			_rageConsume = 0.25f;
	/// <summary>
	/// Rage duration before extras; with 5 and no extra time, Reset sets rageConsume to 1 / 5 =
	/// 0.2.
	/// </summary>
	protected float			_rageTime = 5.0f;
	/// <summary>
	/// Skill id of the current mega punch, or -1 when none is set.
	/// </summary>
	protected int			_MegaPunchSkill = -1;
	/// <summary>
	/// Extra attacks grouped by the DO_ command they replace, tried in insertion order by
	/// ExtraAttack.
	/// </summary>
	protected Dictionary<NewActionID, List<ExtraAttackData>>	_extraAttacks = new Dictionary<NewActionID, List<ExtraAttackData>>();
	/// <summary>
	/// Fallback from each DO_ command to its basic attack, filled once in Awake.
	/// </summary>
	protected Dictionary<NewActionID, NewActionID>	_defaultAttacks = new Dictionary<Athlete.NewActionID, Athlete.NewActionID>();


	/// <summary>
	/// Static, so the side table is shared by every athlete and built only once.
	/// </summary>
	protected static Dictionary<NewActionID, SideType>	_sideActions;

	public int rankingPoint
	{
		get
		{
			return _rankingPoint;
		}
		set
		{
			_rankingPoint = value;
		}
	}

	public bool isStatusChanged
	{
		get
		{
			return _isStatusChanged;
		}
		set
		{
			_isStatusChanged = value;
		}
	}
	
	public string country
	{
		get { return _country; }
		set { _country = value; }
	}

	public Animation anim
	{
		get { return _anim; }
		set { _anim = value; }
	}
	
	public Multiparts multiparts
	{
		get { return _multiparts; }
	}
	
	public Vector3 vDir
	{
		get { return _vDir; }
		set { _vDir = value; }
	}
	
	public bool activeLookAt
	{
		get { return _ActiveLookAt; }
		set { _ActiveLookAt = value; }
	}
	
	public bool runAI
	{
		get { return _ai.enabled; }
		// Unlike EnableAI this does not check for null, and _ai is created only for enemies in
		// Awake.
		set { _ai.enabled = value; }
	}
	
	public bool isRage
	{
		get { return _isRage; }
		set { 
			// Notifies the GUI on every assignment, even when the value is unchanged.
			_isRage = value;
			
			// draw gui
			GUIEventHandler.instance.UpdateRage(this);
		}
	}

	public float rageTimeExtra
	{
		get { return _rageTimeExtra; }
		set { _rageTimeExtra = value; }
	}

	public bool isMegaPunchActive {
		// True only while raging and after SetMegaPunch has assigned mega punch data.
		get { return this._isRage && null != megaPunchData;}
	}

	public bool isFeelAnger
	{
		get { return _isFeelAnger; }
	}

	public float rageGauge
	{
		get { return _rageGauge; }
		set 
		{
			// While raging the gauge can only fall: the new value is min(current, clamped value),
			// so with the gauge at 1 a write of 1.3 keeps 1 and a write of 0.6 gives 0.6.
			float preGauge = _rageGauge;
			// Ignored entirely, GUI update included, after a mega punch has cleared _isFeelAnger.
			if (!_isFeelAnger)
				return ;
			
			if (isRage == true)
				_rageGauge = Mathf.Min(_rageGauge, Mathf.Clamp01(value));
			else
				_rageGauge = Mathf.Clamp01(value);
			// Entering rage stamps lastUpdateTimeRage so ConsumeRage counts drain from this
			// moment, not from an earlier call.
			if (isRage == false &&_rageGauge == 1.0f){
				isRage = true;
				lastUpdateTimeRage = GameManager.instance.elapsedMatchTime;
				
				//================================================
				///
				///	Events
				///
				//================================================				
				GameManager.instance.OnRage(this);
			}
			else if (_rageGauge == 0) {
				// Also runs when the gauge is 0 outside rage, which only repeats the GUI rage
				// update.
				isRage = false;
			}
			
			// The gauge GUI is redrawn only when the stored value actually changed.
			if (preGauge != _rageGauge)
			{
				// draw gui
				GUIEventHandler.instance.UpdateRageGauge(this);
			}
		}
	}
	
	public float rageConsume
	{
		get { return _rageConsume; }
		set {
			// Negative rates are stored as 0, so the gauge never grows through ConsumeRage.
			_rageConsume = Mathf.Max(0.0f, value);
		}
	}
	
	/// <summary>
	/// Consumption is frozen while the fighter is down. Time spent down is not charged later
	/// either, because the clock is moved on while he is down.
	/// </summary>
	public void ConsumeRage(float elapsedMatchTime)
	{
		if (down || isRage == false)
		{
			// Moving the clock here keeps the next call from charging for the time spent down or
			// out of rage.
			lastUpdateTimeRage = elapsedMatchTime;
			return ;		
		}
		
		float 				dt		=	elapsedMatchTime  - lastUpdateTimeRage;
		// GameEventHandler turns the elapsed match time and the rate into a gauge amount;
		// subtracting it through the setter lets the gauge hitting 0 end rage.
		float	 			consumed	= 	GameEventHandler.CalcRageGauge(dt , rageConsume);
		rageGauge	-=	consumed;
		lastUpdateTimeRage = elapsedMatchTime;
	}

	public float ragePoint
	{
		get 
		{
			return _ragePoint;
		}
		set
		{
			_ragePoint = Mathf.Clamp01(value);
		}
	}

	public float ragePower
	{
		get
		{
			return _ragePower;
		}
	}

	public float curAttackPower
	{
		get
		{
			return _curAttackPower;
		}
	}

	public int curAttackLevel
	{
		get
		{
			return _curAttackLevel;
		}
	}

	public bool megaPunch
	{
		get { return _MegaPunch; }
		set { _MegaPunch = value; }
	}

	public MegaPunchData megaPunchData
	{
		get { return _MegaPunchData; }
	}

	public int megaPunchLevel
	{
		get { return _MegaPunchLevel; }
	}

	public int revengeChance
	{
		get { return _revengeChance; }
		set { _revengeChance = Mathf.Max(0, value); }
	}
	
	//====================================================
	///
	///	Accointments
	///
	///================================================
	public StateID curState
	{
		// Casts the state machine's integer ID back to StateID; it needs a current state.
		get { return (StateID)_stateMachine.CurState.ID; }
	}
	public NewActionID	curAction
	{
		get { return _curAction; }
	}
	public AttackAttribute curAttack
	{
		get { return _curAttack; }
	}
		
	public String curAnimName
	{
		get { return _curAnimName; }
	}
	
	public int maxActionCount
	{
		get { return _maxActionCount; }
		set { _maxActionCount = value; }
	}
	
	public int reservedActionCount
	{
		get { return _commands.Count; }
	}
	
	public StatUpgradeInfo upgrades
	{
		get { return _upgrades; }
	}
	
	public CommonStats commonStats
	{
		get { return _commonStats; }
	}
	
	public MatchRecord record {
		get { return _record; }
	}
	
	public float maxHP
	{
		get { return _maxHP; }
		set 
		{
			// Also resets the orgHP ceiling and refills DP, but leaves curHP as it was.
			_maxHP = value;
			_orgHP = value;
			_curDP = value;
		}
	}	
	
	public float orgHP
	{
		get { return _orgHP; }
	}
	
	public float curHP
	{
		get { return _curHP; }
		// Clamped into 0..orgHP; with orgHP 80, writing 95 stores 80, and writing -5 stores 0.
		set { _curHP = Mathf.Max(0.0f, Mathf.Min(value, orgHP)); }
	}
	
	public bool perfect
	{
		get { return _curHP == _orgHP; }
	}
	
	public float curDP
	{
		get { return _curDP; }
		// Shares the orgHP ceiling with HP, and the clamp at 0 is what makes down become true
		// after large damage.
		set { _curDP = Mathf.Max(0.0f, Mathf.Min(value, orgHP)); }
	}	

	public int downCount
	{
		get { return record.down; }
	}
	
	public int groggyCount
	{
		get { return record.groggy; }
	}
	
	public float[] damages
	{
		get { return _damages; }
	}
	
	public bool down
	{
		get { return _curDP == 0.0f ? true : false; }
	}
	
	public float lastStaminRecoveredTime
	{
		get { return _LastStaminaRecoveredTime; }
	}
	
	public AttackAIStats aiStats
	{
		get { return _aiStats; }
	}

	public bool groggy
	{
		get
		{
			// Groggy(0) sets the end time to now, so this turns false at once.
			return Time.time < _groggyEndTime ? true : false;
		}
	}
	
	public bool feint
	{
		get { return _feint; }
	}
	
	public bool fastBlocking
	{
		get { return _fastBlocking; }
	}
	
	public bool superArmor
	{
		get { return _superArmor == null? false: _superArmor.enabled; }
	}

	//====================================================
	///
	///	Accessors
	///
	///================================================

	public void EnableAI(bool enable)
	{
		if (_ai == null)
			return ;
		
		_ai.enabled = enable;
	}
	
	public bool CheckState(StateID type)
	{
		// False when there is no state machine or no current state.
		if (_stateMachine == null || _stateMachine.CurState == null)
			return false;
		
		return (int)type == _stateMachine.CurState.ID ? true : false;
	}
	
	public static ActionType GetActionType(ActionID action)
	{
		// Clears bit 4: UPPERCUT_RIGHT is 3 | 16 = 19, and 19 & ~16 = 3, which is UPPERCUT.
		return (ActionType)((int)action & ~(1<<4));
	}
	
	public static SideType GetSideType(ActionID action)
	{
		// Only types 1 to 5 (jab, hook, uppercut, weaving, straight) carry a side; WEEVING_RIGHT =
		// 20 masks to 4, has bit 4 set and gives RIGHT, while GUARD and the others give LEFT.
		if ((int)GetActionType(action) > (int)(ActionID.IDLE) && (int)GetActionType(action) < 6)
			return (SideType)((action & (ActionID)(1<<4)) != 0 ? 1 << 4 : 0);
		else 
			return SideType.LEFT;
		
	}
	
	public float GetLeftTime()
	{
		// Returns 0 without a current state; otherwise it asks the current state, cast to
		// AthleteState, for its remaining time.
		if (_stateMachine == null || _stateMachine.CurState == null)
			return 0.0f;
		
		AthleteState state = _stateMachine.CurState as AthleteState;
		return state.GetLeftTime();
		
	}

	public float GetCancelTime()
	{
		// Returns 0 outside ATTACK; InitStates registers an AttackState under that ID, so the cast
		// matches there.
		if (!CheckState(StateID.ATTACK))
			return 0.0f;
		
		AttackState state = _stateMachine.CurState as AttackState;
		
		return state.cancelTime;
	}
	
	public float GetHitTime()
	{
		if (!CheckState(StateID.ATTACK))
			return 0.0f;
		
		AttackState state = _stateMachine.CurState as AttackState;
		
		return state.hitTime;
	}

    public float GetWeavingTime()
    {
        // The left weaving clip's length stands in for both sides; it is 0 when that clip is
        // missing.
        return GetAnimationClipLength("WeevingLeft");
    }

	public float GetAttackStatusPower(AttackAttribute.eCategory type)
	{
		return _statusPower[(int)type];
	}
	
	public float GetAttackLevelPower()
	{
		return this._curAttackPower;
	}
	
	public float GetAttackPower()
	{
		// Multiplies attack-level power, rage power while raging, and the category's status power:
		// 1.2 × 1.5 × 1.1 = 1.98. curAttack must already be set by Attack, since its category is
		// read.
		float power = this.curAttackPower;
		
		if (isRage == true) {
			power *= ragePower;
		}
				
		power *= this.GetAttackStatusPower(curAttack.category);
		
		return power;
	}
	
	public Transform GetHitTargetTransform()
	{
		return GetHitTargetTransform(curAttack);
	}

	public Transform GetHitTargetTransform(AttackAttribute attack)
	{
		// With a null attack, or one missing from the map, the hit originates at _TM.
		if (attack == null || !_hitTM.ContainsKey(attack))
			return _TM;
		
		return _hitTM[attack];
	}
	
	protected override void Start()
	{
		InitHitTargetTransforms();
	}
	
	protected void InitHitTargetTransforms()
	{
		// Cleared first so that rebuilding does not fail on duplicate keys in Add.
		_hitTM.Clear();
		
		Transform[] tms = this.gameObject.GetComponentsInChildren<Transform>();
		Dictionary<string, Transform> transformsByName = new Dictionary<string, Transform>();
		
		foreach (Transform tm in tms)
		{
			// When several transforms share a name, the first one found by GetComponentsInChildren
			// is kept.
			if (transformsByName.ContainsKey(tm.name))
				continue;
			
			transformsByName.Add(tm.name, tm);
		}
		
		// The dictionary indexer throws if these hand bones are absent, so the model must contain
		// both names.
		Transform l_hand = transformsByName["Bip001 L Hand"];
		Transform r_hand = transformsByName["Bip001 R Hand"];
		
		foreach (AttackAttribute attack in Constants.attacks._attacks)
		{
			string bone = attack.hitTargetName;
			
			// A bone named in the attack table takes priority; an empty or unmatched name falls
			// back to the hand on the attack's side.
			if (0 < bone.Length && transformsByName.ContainsKey(bone))
			{
				_hitTM.Add(attack, transformsByName[bone]);
				continue;
			}
			
			// GetSide reads the id's name suffix, so attacks without L or R, such as HEADBUTT, use
			// the left hand.
			if (GetSide(attack.id) == SideType.LEFT)
			{
				_hitTM.Add(attack, l_hand);
			}
			else
			{
				_hitTM.Add(attack, r_hand);
			}
		}
	}
	
	protected override void Awake()
	{
		// Runs before InitStates, which adds states to the inherited _stateMachine.
		base.Awake();
		
		_anim = this.gameObject.GetComponentInChildren<Animation>();
		
		if (null != _anim)
		{
			// Assumes the Animation component has a default clip whenever the component exists.
			_curAnimName = _anim.clip.name;
		}
		
		InitStates();
		InitDefaultAttacks();
		
		if (_type == Type.ENEMY)
		{
			// Enemies get their AI here but disabled; EnableAI or runAI switch it on later.
			_ai = new AttackAI();
			_ai.athlete = this;
			_ai.enabled = false;
		}

		_groggyEffect = this.gameObject.GetComponent<GroggyEffect>();
		_bruiseEffect = this.gameObject.GetComponent<BruiseEffect>();
		
		for (int i = 0; i < _attackSpeed.Length; i++)
		{
			_attackSpeed[i] = 1.0f;
		}
		
		_multiparts			= GetComponent<Multiparts>();	
	}
	
	protected void InitDefaultAttacks()
	{
		// Dictionary.Add throws on a repeated key, so this runs once, from Awake.
		_defaultAttacks.Add(NewActionID.DO_JAB_L, NewActionID.JAB_L);
		_defaultAttacks.Add(NewActionID.DO_JAB_R, NewActionID.JAB_R);
		_defaultAttacks.Add(NewActionID.DO_HOOK_L, NewActionID.HOOK_L);
		_defaultAttacks.Add(NewActionID.DO_HOOK_R, NewActionID.HOOK_R);
		_defaultAttacks.Add(NewActionID.DO_UPPERCUT_L, NewActionID.UPPER_L);
		_defaultAttacks.Add(NewActionID.DO_UPPERCUT_R, NewActionID.UPPER_R);
	}
	
	public void SetAttackSpeed(AttackAttribute.eCategory category, int level)
	{
		_attackSpeed[(int)category] = GameEventHandler.CalcAttackSpeed(level);
	}
	
	public void SetAttackSpeed(params int[] levels)
	{
		// Extra levels are ignored and missing ones leave their slots untouched: SetAttackSpeed(2)
		// changes only the first category.
		int length = Mathf.Min(levels.Length, _attackSpeed.Length);
		
		for (int i = 0; i < length; i++)
		{
			_attackSpeed[i] = GameEventHandler.CalcAttackSpeed(levels[i]);
		}
	}
	
	public void ResetAttackSpeed()
	{
		for (int i = 0; i < _attackSpeed.Length; i++)
		{
			_attackSpeed[i] = 1.0f;
		}
	}

	public void UpdateState()
	{
		// While paused the state machine is not advanced; Resume clears the flag.
		if (_paused == true)
			return ;
		
		_stateMachine.Update();
	}

	public void UpdateAnimPaused()
	{
		// Resumes only after a timed pause's deadline has passed; untimed or unpaused animations
		// are left alone.
		if (_animPaused == false ||
			_animPauseTime == 0.0f || 
			_animPauseTime > Time.time)
			return ;
		
		ResumeAnim();
	}

	public void UpdateAI()
	{
		if (_ai != null)
			_ai.Update();
	}

	public float GetStateEventTime()
	{
		// Returns float.MaxValue when the current state is not an AthleteState, so time
		// comparisons treat the event as never due.
		AthleteState state = stateMachine.CurState as AthleteState;
		if (null == state)
			return float.MaxValue;
		
		return state.GetEventTime();
	}

	public void Show(bool show)
	{
		// Showing the fighter clears bruises, and hides the groggy effect unless groggy time is
		// still running.
		gameObj.SetActiveRecursively(show);
		if (show)
		{
			if (null != _bruiseEffect)
				_bruiseEffect.Reset();
			
			if (!groggy && null != _groggyEffect)
				_groggyEffect.Show(false);
		}
	}
	
	private void OnEnable()
	{
		if (!groggy && null != _groggyEffect)
			_groggyEffect.Show(false);
	}

	private void Update()
	{
		// Order per frame: end an expired animation pause, tick skills, then run queued commands
		// that are due.
		UpdateAnimPaused();
		UpdateSkills();
		
		UpdateCommand();
	}
	
	public void UpdateSkills()
	{
		if (_skills.Count == 0)
			return ;
		
		foreach(SkillBase skill in _skills.Values)
		{
			skill.Update();
		}
	}
	
	public void FixedUpdate()
	{
		_stateMachine.FixedUpdate();
		
		// Velocity decays by 5% each fixed step: 10 becomes 9.5, then 9.025.
		_curVelocity *= 0.95f;
	}
	
	public void Reset()
	{	
		// Refills through the clamping setters, so after SetCondition lowered orgHP to 80 out of
		// 100, HP and DP return to 80, not 100.
		curHP = maxHP;
		curDP = maxHP;
		_curAction = NewActionID.IDLE;
		// Rage fields are written directly, bypassing the setters, so no GUI update or OnRage
		// event fires during a reset.
		_isRage = false;
		_isFeelAnger = true;
		_rageGauge = 0.0f;
		_revengeChance = 1;
		_MegaPunch = false;
		// Drain rate follows from rage duration; 5 s plus 1 s of extra time gives 1 / 6.
		rageConsume = 1.0f / (_rageTime + _rageTimeExtra);
				
		ResetReservedActions();
		if (null != _record)
			_record.Reset();
		
		// Forced, so the fighter returns to idle from any state, whatever the transition table
		// allows.
		StateInputForce(StateID.IDLE);
		
		for (int i = 0; i < _damages.Length; i++)
			_damages[i] = 0;
		
		foreach (SkillBase skill in _skills.Values)
		{
			skill.Activate(false);
		}
		
		// An empty name restores the default face texture.
		Expression(string.Empty, 0.0f);
		ResetBruise();
	}
	
	public GameObject Clone()
	{
		// Duplicates the fighter, then binds the copy's skinned mesh to the copy's own bones,
		// matched by name in the order of the original's bone list.
		GameObject copyGo = (GameObject)GameObject.Instantiate(this.gameObject);
		SkinnedMeshRenderer copyMesh = copyGo.GetComponentInChildren<SkinnedMeshRenderer>();
		SkinnedMeshRenderer origMesh = this.GetComponentInChildren<SkinnedMeshRenderer>();
		
		if (null == copyMesh)
			return copyGo;
		
		List<Transform> matchedBones = new List<Transform>();
		Transform[] bones = copyGo.GetComponentsInChildren<Transform>();
		foreach (Transform tm in origMesh.bones)
		{
			foreach (Transform bone in bones)
			{
				if (bone.name != tm.name)
					continue;
				
				matchedBones.Add(bone);
				break;
			}
		}
		
		copyMesh.bones = matchedBones.ToArray();
		// Mesh and texture pass to the copy, and the original's references to them are cleared
		// just after.
		copyMesh.sharedMesh = origMesh.sharedMesh;
		copyMesh.sharedMaterial.mainTexture = origMesh.sharedMaterial.mainTexture;
		
		origMesh.sharedMesh = null;
		origMesh.sharedMaterial.mainTexture = null;
		
		Athlete copyAthlete = copyGo.GetComponentInChildren<Athlete>();
		if (null == copyAthlete)
			return copyGo;
		
		// The copy starts the clip that the original was playing when it was cloned.
		copyAthlete.PlayAnim(curAnimName);
		
		return copyGo;
	}
	
	public void SetAttribute(EnemyAttribute attr)
	{
		// A null attribute leaves every stat unchanged.
		if (attr == null)
			return ;
		
		rankingPoint     = attr._RankingPoint;
		SetStats(attr._Common);
		SetStats(attr._AI);
	}
	
	public void SetStats(AttackAIStats stats)
	{
		_aiStats	 = stats;
		// The AI's update interval is copied from the stats only when this athlete has an AI.
		if (null != _ai)
			_ai.updateInterval  = _aiStats.aiUpdateTime;
	}
	
	public void SetMegaPunch(SkillAttribute skill, int level)
	{
		// Passing the current mega punch skill again only changes its level, keeping the existing
		// data and armor.
		if (null != skill && _MegaPunchSkill == skill.id)
		{
			if (null != _superArmor)
				_superArmor.SetLevel(level);
			
			_MegaPunchLevel = level;
			return ;
		}
		
		if (_skills.ContainsKey(_MegaPunchSkill))
		{
			// The skill slot is removed only if it holds this athlete's SuperArmor instance; the
			// armor reference is dropped either way.
			if (_superArmor == _skills[_MegaPunchSkill])
			{
				_skills.Remove(_MegaPunchSkill);
			}
			
			_superArmor = null;
		}
		
		if (null != skill)
		{
			_MegaPunchSkill = skill.id;
			_MegaPunchData  = Constants.instance.GetMegaPunchData(skill.megapunchID);
			_MegaPunchLevel = level;
		}
		else
		{
			_MegaPunchSkill = -1;
			_MegaPunchData  = null;
			_MegaPunchLevel = 0;
		}
			
		
		// Data is non-null only when skill is non-null, so skill.id below is safe to read here.
		if (_MegaPunchData != null && 
			_MegaPunchData.type == MegaPunchData.eMegaPunchType.SUPER_ARMOR)
		{
			if (_superArmor == null)
				_superArmor = new SuperArmor(this);
			
			if (null != _superArmor)
			{
				_superArmor.SetLevel(level);
				
				// Registering the armor in _skills lets UpdateSkills tick it and Reset deactivate
				// it.
				if (!_skills.ContainsKey(skill.id))
					_skills.Add(skill.id, _superArmor);
			}
		}
	}
	
	public void SetStats(StatUpgradeInfo upgrades)
	{	
		// Flags a change when no upgrades were set before, or when Compare reports a difference.
		if (_upgrades == null || !_upgrades.Compare(upgrades))
		{
			isStatusChanged = true;
		}
		_upgrades = upgrades;
				
		// Reads _commonStats._HP, so SetStats(CommonStats) must have run before this overload.
		_maxHP			= GameEventHandler.CalcStatHealth(_commonStats._HP, upgrades.health);
		_orgHP			= _maxHP;
		_ragePower      = GameEventHandler.CalcRagePower(upgrades.stamina);
		_rageTime       = GameEventHandler.CalcRageTime(upgrades.mental);
		
		int max = Constants.instance._statusPointMax;
		for (AttackAttribute.eCategory i = AttackAttribute.eCategory.JAB; (int)i < (int)AttackAttribute.eCategory.COUNT; i++)
		{
			// Fills one status multiplier per category, from JAB up to COUNT, capped through the
			// constant's maximum status points.
			_statusPower[(int)i] = GameEventHandler.CalcStatusPower(i, upgrades.GetValue(i), max);
		}
		
		// _orgHP was just reset to _maxHP, so these fill HP and DP completely.
		curHP			= maxHP;
		curDP			= maxHP;
	}
	
	public void SetStats(CommonStats stats)
	{
		_commonStats = stats;
	}
	
	public void SetCondition(int condition) 
	{ 
		// Lowers the HP ceiling from maxHP; SetStats resets _orgHP to _maxHP, so it must be called
		// after SetStats.
		_orgHP = GameEventHandler.CalcHealth(_maxHP, condition);
		_curHP = _orgHP;
		_curDP = _curHP;
	}
	
	//=================================================================
	//
	//	animation
	//
	//=================================================================
	public bool IsPlaying(string name)
	{
		if (null == _anim)
			return false;
		
		return _anim.IsPlaying(name);
		
	}
	
	public void PlayAnim(string anim)
	{
		PlayAnim(anim, 1.0f);
	}

	public void PlayAnim(string anim, float animSpeed)
	{
		PlayAnim(anim, animSpeed, 0.2f);			
	}

	public void PlayAnim(String name, float animSpeed, float fadeTime)	
	{
		if (_anim == null)
			return;

		// Rewinding restarts a clip that is already playing, instead of letting it continue.
		if (_anim.IsPlaying(name))
			_anim.Rewind(name);
				
		// The indexer yields null for an unknown clip name, so the clip must exist on the
		// Animation.
		_anim[name].speed = animSpeed;
		// A positive fade blends from the current clip; zero or less switches at once.
		if (fadeTime > 0) 
		{			
			_anim.CrossFade(name, fadeTime);	
		}
		else
		{
			_anim.Play(name);	
		}
		
		_curAnimName 	 = name;
		// Starting a clip discards any pending pause, so UpdateAnimPaused will not resume an old
		// one.
		_animPauseTime	 = 0.0f;
		_animPaused		 = false;
	}
	
	public void ResumeAnim()
	{
		if (_animPaused == false)
			return ;

		// Replays the clip, then restores the speed and normalized time saved by PauseAnim: paused
		// at 0.4 with speed 1.2, it resumes at 0.4 with speed 1.2.
		_anim.Play(_curAnimName);
		AnimationState state = _anim[_curAnimName];
		if (null != state)
		{
			state.speed = _animPauseSpeed;
			state.normalizedTime = _curAnimTime;
		}

		_animPauseTime = 0.0f;		
		_animPaused	   = false;
	}
	
	public void PauseAnim(float pauseTime)
	{
		// Freezes by setting the speed to 0 rather than stopping, so the pose holds;
		// UpdateAnimPaused resumes once Time.time reaches the deadline.
		if (pauseTime <= 0.0f)
			return ;

		AnimationState state = _anim[_curAnimName];
		if (null == state)
			return;

		_animPauseSpeed = state.speed;
		_animPauseTime  = Time.time + pauseTime;
		_animPaused		= true;
		_curAnimTime	= state.normalizedTime;
		state.speed		= 0.0f;
	}
	
	public void StopAnim()
	{
		if (null == _anim)
			return ;
		
		_anim.Stop();
		_animPauseTime	= 0;		
		_animPaused		= false;		
	}
	
	public void SetAnimSpeed(String anim, float animSpeed)
	{
		if (null == _anim)
			return ;
		
		AnimationState state = _anim[anim];
		
		if (null == state)
			return;		
		
		state.speed = animSpeed;
	}
	
	public void SetAnimTime(String anim, float time, bool normalized)
	{
		// No null checks here: _anim and the named clip must exist.
		AnimationState state = _anim[anim];

		if (normalized) {
			state.normalizedTime = time;
		} else {
			state.time = time;
		}
	}
	
	public float GetAnimationClipLength(String anim)
	{
		if (null == _anim)
			return 0.0f;
		
		AnimationClip clip = _anim.GetClip(anim);
		if (null == clip)
			return 0.0f;
		return clip.length;
	}
	

	//===================================================================
	//
	//	state
	//
	//===================================================================
	private void InitStates()
	{
		// Each state is registered under its StateID, the integer that StateInput, StateInputForce
		// and CheckState use.
		State idleState   	 = _stateMachine.AddState(new IdleState(this,     (int)StateID.IDLE));
		State guardState  	 = _stateMachine.AddState(new GuardState(this,    (int)StateID.GUARD));
		State guardOffState  = _stateMachine.AddState(new GuardOffState(this, (int)StateID.GUARD_OFF));
		State readyState	 = _stateMachine.AddState(new ReadyState(this,    (int)StateID.READY));
		State attackState    = _stateMachine.AddState(new AttackState(this,   (int)StateID.ATTACK));
		State weevingState   = _stateMachine.AddState(new WeevingState(this,  (int)StateID.WEEVING));
		State recoverState   = _stateMachine.AddState(new RecoverState(this,  (int)StateID.RECOVER));
		State downState      = _stateMachine.AddState(new DownState(this,     (int)StateID.DOWN));
		State hitState  	 = _stateMachine.AddState(new HitState(this,      (int)StateID.HIT));
		State groggyState    = _stateMachine.AddState(new GroggyState(this,   (int)StateID.GROGGY));
        State exhaustedState = _stateMachine.AddState(new ExhaustedState(this,(int)StateID.EXHAUSTED));
		State megaPunchState = _stateMachine.AddState(new MegaAttackState(this, (int)StateID.MEGAPUNCH));

		// Transition table: StateInput moves only along these pairs. In it DOWN leads only to
		// RECOVER, RECOVER and READY only to IDLE, and GROGGY is reached only from HIT.
		idleState.SetStateChangeByInput((int)StateID.IDLE,		idleState);
		idleState.SetStateChangeByInput((int)StateID.ATTACK, attackState);
		idleState.SetStateChangeByInput((int)StateID.MEGAPUNCH, megaPunchState);
		idleState.SetStateChangeByInput((int)StateID.WEEVING,	weevingState);
		idleState.SetStateChangeByInput((int)StateID.GUARD,		guardState);		
		idleState.SetStateChangeByInput((int)StateID.DOWN,		downState);		
		idleState.SetStateChangeByInput((int)StateID.HIT,		hitState);
		idleState.SetStateChangeByInput((int)StateID.READY,     readyState);
		
		// No pair leads into EXHAUSTED, so only the forced change in Exhaust enters it.
		exhaustedState.SetStateChangeByInput((int)StateID.IDLE,	idleState);
		
		guardState.SetStateChangeByInput((int)StateID.IDLE,		idleState);		
		guardState.SetStateChangeByInput((int)StateID.GUARD_OFF,guardOffState);		
		guardState.SetStateChangeByInput((int)StateID.DOWN,		downState);
		guardState.SetStateChangeByInput((int)StateID.HIT,		hitState);		
		
		guardOffState.SetStateChangeByInput((int)StateID.IDLE,    idleState);
		guardOffState.SetStateChangeByInput((int)StateID.WEEVING, weevingState);		
		guardOffState.SetStateChangeByInput((int)StateID.ATTACK,   attackState);
		guardOffState.SetStateChangeByInput((int)StateID.MEGAPUNCH,   megaPunchState);
		guardOffState.SetStateChangeByInput((int)StateID.GUARD,	  guardState);
		guardOffState.SetStateChangeByInput((int)StateID.DOWN, downState);
		guardOffState.SetStateChangeByInput((int)StateID.HIT,	 hitState);
		
		readyState.SetStateChangeByInput((int)StateID.IDLE,    idleState);
		
		attackState.SetStateChangeByInput((int)StateID.IDLE,    idleState);
		attackState.SetStateChangeByInput((int)StateID.ATTACK,   attackState);
		attackState.SetStateChangeByInput((int)StateID.WEEVING,  weevingState);
		attackState.SetStateChangeByInput((int)StateID.GUARD,    guardState);		
		attackState.SetStateChangeByInput((int)StateID.DOWN,     downState);
		attackState.SetStateChangeByInput((int)StateID.HIT,		 hitState);
		
		megaPunchState.SetStateChangeByInput((int)StateID.IDLE,    idleState);
		megaPunchState.SetStateChangeByInput((int)StateID.ATTACK,   attackState);
		megaPunchState.SetStateChangeByInput((int)StateID.WEEVING,   weevingState);
		megaPunchState.SetStateChangeByInput((int)StateID.GUARD,    guardState);		
		megaPunchState.SetStateChangeByInput((int)StateID.DOWN,     downState);
		megaPunchState.SetStateChangeByInput((int)StateID.HIT,     hitState);
		
		weevingState.SetStateChangeByInput((int)StateID.IDLE,    idleState);
		weevingState.SetStateChangeByInput((int)StateID.WEEVING, weevingState);
		weevingState.SetStateChangeByInput((int)StateID.ATTACK,   attackState);
		weevingState.SetStateChangeByInput((int)StateID.GUARD,    guardState);
		weevingState.SetStateChangeByInput((int)StateID.DOWN,     downState);		
		weevingState.SetStateChangeByInput((int)StateID.HIT,	 	hitState);
		weevingState.SetStateChangeByInput((int)StateID.MEGAPUNCH, megaPunchState);

		hitState.SetStateChangeByInput((int)StateID.IDLE,    idleState);
		hitState.SetStateChangeByInput((int)StateID.ATTACK,   attackState);
		hitState.SetStateChangeByInput((int)StateID.WEEVING,  weevingState);
		hitState.SetStateChangeByInput((int)StateID.GUARD,    guardState);
		hitState.SetStateChangeByInput((int)StateID.DOWN,     downState);
		hitState.SetStateChangeByInput((int)StateID.HIT,	  hitState);
		hitState.SetStateChangeByInput((int)StateID.GROGGY,  groggyState);		
		
		groggyState.SetStateChangeByInput((int)StateID.IDLE,    idleState);
		groggyState.SetStateChangeByInput((int)StateID.HIT,     hitState);
		groggyState.SetStateChangeByInput((int)StateID.DOWN,    downState);
		
		downState.SetStateChangeByInput((int)StateID.RECOVER, recoverState);
		
		recoverState.SetStateChangeByInput((int)StateID.IDLE, idleState);
		
		// The machine starts in idle, and the idle state's entry hook is run directly.
		_stateMachine.CurState = idleState;
		_stateMachine.CurState.OnEnterState();
	}
	
	public void StateInput(StateID stateID)
	{
		// Whether this changes state depends on the current state's entries in the table from
		// InitStates.
		_stateMachine.Input((int)stateID);
	}

	public void StateInputForce(StateID stateID)
	{
		// Skips the transition table; IDs never registered are ignored.
		State state = _stateMachine.GetState((int)stateID);
		if (null == state)
			return ;
		
		_stateMachine.ChangeState(state);
	}
	
	public void Exhaust()
	{
		StateInputForce(StateID.EXHAUSTED);
	}
	
	public bool ComboAttack()
	{
		// Combos chain only from the ATTACK state; a current attack whose combo is IDLE ends the
		// chain.
		if (!CheckState(StateID.ATTACK))
			return false;
		
		NewActionID combo = NewActionID.IDLE;
		if (null != curAttack)
			 combo = curAttack.GetComboAttack();
		
		if (combo == NewActionID.IDLE)
			return false;

		DoAction(combo);
		
		return true;
	}
	
	public void Recover()
	{
		// Clears the current action and queue before asking for RECOVER, which the table allows
		// only from DOWN.
		_curAction = NewActionID.IDLE;
		ResetReservedActions();
		
		StateInput(StateID.RECOVER);
	}
	
	public void Down()
	{
		DoAction (NewActionID.DOWN);
	}
	
	public void Down(NewActionID action)
	{
		_curAction = action;
		// Clearing the queue keeps actions reserved before the knockdown from firing after it.
		ResetReservedActions();

		StateInput(StateID.DOWN);
		
		if (null != _record)
			_record.OnDown();
		
		foreach (SkillBase skill in _skills.Values)
		{
			skill.OnDown();
		}
	}
	
	public void Groggy(float duration)
	{
		// A duration of 0 ends groggy at once, which is how Relax(true) clears it.
		_groggyEndTime = Time.time + duration;
		bool enable = duration > 0;
		
		// Counted only with a GroggyEffect present, its component disabled and a positive
		// duration; without the effect nothing is recorded.
		if (null != _groggyEffect && _groggyEffect.enabled == false && enable == true)
		{
			_record.OnGroggy();
		}
				
		if (null != _groggyEffect)
			_groggyEffect.Show(enable);
	}

	public void ShowGroggyEffect(bool enable)
	{
		if (null == _groggyEffect)
			return ;

		_groggyEffect.Show(enable);
	}

	public void Bruise()
	{
		if (null == _bruiseEffect)
			return ;
		
		_bruiseEffect.Bruise();
	}
	
	public void SelectBruise(string name)
	{
		if (null == _bruiseEffect)
			return ;
		
		_bruiseEffect.Select(name);
	}
	
	public void SelectBruise(int index)
	{
		if (null == _bruiseEffect)
			return ;
		
		_bruiseEffect.Select(index);
	}
	
	public void ResetBruise()
	{
		if (null == _bruiseEffect)
			return ;
		
		_bruiseEffect.Reset();
	}
			
	public void GetHit()
	{
		_curAction = NewActionID.IDLE;
		StateInput(StateID.HIT);
	}
	
	public void Ceremony(String name)
	{		
		// Ceremonies start only from IDLE and are skipped while that clip is already playing;
		// READY then holds until the table returns to IDLE.
		if (!CheckState(StateID.IDLE))
			return ;		
		
		if (IsPlaying(name))
			return ;
		
		PlayAnim(name, 1.0f, 0.3f);
		StateInput(StateID.READY);
	}
	
	public void Ceremony()
	{
		int index = CommonAction.RandomValue(0, 1);
		String name = "Ceremony" + index.ToString();		
		
		Ceremony(name);
	}
	
	public void Ceremony(int index)
	{
		String name = "Ceremony" + index.ToString();		
		
		Ceremony (name);
	}
	
	public void Provoke()
	{
		Ceremony("Provoke");
	}

	public void DoCommand(int commandID, ActionID action, bool force, float elapsedTime)
	{
		// Shifts the current state's timing by elapsedTime when that state is an AthleteState.
		AthleteState state = stateMachine.CurState as AthleteState;
		if (null != state)
			state.AdjustStateTime(elapsedTime);
	}
	
	public void LookAt(Vector3 targetPos)
	{	
		// Direction is flattened to the ground plane, and only yaw changes: a target straight
		// along +X gives a yaw of 90 degrees, with x and z kept.
		_vDir =  targetPos - TM.position;
		_vDir.y = 0;
		_vDir.Normalize();
		
		Quaternion rot = Quaternion.FromToRotation(Vector3.forward, _vDir);
        Vector3 oldAngles;
        oldAngles = TM.rotation.eulerAngles;
        TM.rotation = Quaternion.Euler(oldAngles.x, rot.eulerAngles.y, oldAngles.z);
	}
	
	public void OnDodge()
	{
		// Event hooks reach the AI only in the FIGHTING game state and only while the AI exists
		// and is enabled.
		if (GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING) == false)
			return ;
		
		if (null != _ai && _ai.enabled)
			_ai.OnDodge();
	}
	
	public void OnHit()
	{
		if (GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING) == false)
			return ;
		
		if (null != _ai && _ai.enabled)
			_ai.OnHit();
	}
	
	public void OnAttack()
	{
		if (GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING) == false)
			return ;
		
		if (null != _ai && _ai.enabled)
			_ai.OnAttack();
	}
	
	public void OnTargetAttack()
	{
		if (GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING) == false)
			return ;
		
		if (null != _ai && _ai.enabled)
			_ai.OnTargetAttack();
	}
	
	public void OnGetHit()
	{
		if (GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING) == false)
			return ;
		
		if (null != _ai && _ai.enabled)
			_ai.OnGetHit();
	}
	
	public void OnGuard()
	{
		if (GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING) == false)
			return ;
		
		if (null != _ai && _ai.enabled)
			_ai.OnGurad();
	}

	public void ProcHitDamage(float dp, float hp, GameManager.DamageType type)
	{
		// The setters clamp the pools, but _damages adds the full requested hp: with 5 HP left, a
		// 12 HP hit leaves 0 and records 12.
		curDP -= dp;
		curHP -= hp;
		_damages[(int)type] += hp;
	}

	public void ProcDownDamage()
	{
		// Books all remaining HP as down damage.
		_damages[(int)GameManager.DamageType.DOWN] += curHP;
	}

	public void ProcDownDamage(float startHP)
	{
		// Books the HP lost since startHP as down damage.
		_damages[(int)GameManager.DamageType.DOWN] += (startHP - curHP);
	}

	public float GetTotalDamagePoint()
	{
		// Sums every bucket as a fraction of orgHP: with orgHP 80 and damages 20, 10, 0 and 10,
		// the result is 0.25 + 0.125 + 0 + 0.125 = 0.5.
		float point = 0;
		foreach (float damage in _damages)
		{
			point += damage / _orgHP;
		}
		
		return point;
	}
		
	//=========================================================
	/// 
	/// expressions
	///
	///
	//===========================================================
	public void OnDressUp()
	{
		_expressions = null;
	}

	public void Expression(string name, float duration)
	{
		// Without a TextureChanger among the children, expressions are a no-op.
		if (null == _expressions)
		{
			_expressions = gameObj.GetComponentInChildren<TextureChanger>();
			if (null == _expressions)
				return ;
		}
		
		// An empty name or a zero duration restores the default face instead of playing one.
		if (name.Length == 0 || duration == 0.0f)
		{
			_expressions.Restore();
		}
		else
		{
			_expressions.Play(name, duration);
		}
	}
	
	public void Cry()
	{
		Cry (Constants.instance.expressionTime);
	}

	public void Cry(float duration)
	{
		// Random.Range with int bounds excludes the maximum, so this picks cry1, cry2 or cry3.
		Expression(string.Format("cry{0}", UnityEngine.Random.Range(1,4).ToString()), duration);
	}
		
	public void CreateBruiseTexture()
	{
		MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		// If the shader is not found, no renderer matches below, so nothing is created.
		Shader diffuseDetailShader = Shader.Find("Diffuse Detail");
		if (null == diffuseDetailShader)
		{
			Debug.Log("No Shader");
		}
		
		foreach (MeshRenderer renderer in meshRenderers)
		{
			if (null == renderer.material || 
				diffuseDetailShader != renderer.material.shader)
				continue;
			
			// Accessing renderer.material gives this renderer its own material instance, and a
			// missing Detail texture is filled with a new 64x64 ARGB32 texture with mipmaps.
			Texture tex = renderer.material.GetTexture("Detail");
			if (null == tex)
			{	
				tex = new Texture2D(64,64, TextureFormat.ARGB32, true);
				renderer.material.SetTexture("Detail", tex);				
			}
		}
	}
	
	public float GetAttackSpeed(AttackAttribute.eCategory category)
	{
		return _attackSpeed[(int)category];
	}
	
	public void DoAction(Athlete.NewActionID newAction)
	{
		// Concrete attack ids such as JAB_L or HEADBUTT fall through to Attack as well; an id with
		// no attack attribute is logged there and dropped.
		switch (newAction)
		{
        case NewActionID.DO_JAB_L:
        case NewActionID.DO_JAB_R:
        case NewActionID.DO_HOOK_L:
        case NewActionID.DO_HOOK_R:
        case NewActionID.DO_UPPERCUT_L:
        case NewActionID.DO_UPPERCUT_R:
			this.Attack (newAction);
			break;
		case NewActionID.WEAVING_L:
		case NewActionID.WEAVING_R:
			Weaving(newAction);
			break;
		case NewActionID.GUARD:
			Guard(newAction);
			break;
		case NewActionID.IDLE:
			Relax(true);
			break;
		case NewActionID.DOWN:
			Down(newAction);
			break;
		case NewActionID.MEGAPUNCH:
			MegaPunch();
			break;
		case NewActionID.SUPER_ARMOR:
			ActivateSuperArmor();
			break;
		default:
			Attack (newAction);
			break;
		}
	}
	
	public void EnableForceAction(bool enable)
	{
		_forceAction = enable;
	}
	
	public void Relax()
	{
		Relax (false);
	}
	
	public void Relax(bool force)
	{
		// A forced relax ends groggy first; even then a guarding fighter leaves through GUARD_OFF.
		if (force)
		{
			Groggy(0);
		}
		
		if (CheckState(StateID.GUARD))
		{			
			_curAction = NewActionID.IDLE;
			StateInput (StateID.GUARD_OFF);
			return ;
		}
		
		if (force == false)
		{
			// An unforced relax outside guard is queued with no start time, so it waits for
			// DoNextAction.
			ReserveAction(NewActionID.IDLE);
			return ;
		}
		
		_curAction = NewActionID.IDLE;
		StateInputForce(StateID.IDLE);
	}
	
	public void Attack(NewActionID newAction)
	{
		// No attack starts while any fighter is down.
		if (GameManager.instance.isSomeoneDown)
			return ;

		// True means the action was queued or dropped by the current state, so nothing starts now.
		if (TryReserveAction(newAction))
			return ;
		
		newAction = ExtraAttack(newAction);
		
		_curAttack = Constants.GetAttackAttribute(newAction);
		if (null == curAttack)
		{			
			Debug.LogError("No Attack : " + newAction.ToString());
			return ;
		}
				
		_curAction = newAction;
		// The mega punch flag, set by MegaPunch before this call, routes the attack into the
		// MEGAPUNCH state.
		StateInputForce(_MegaPunch ? StateID.MEGAPUNCH : StateID.ATTACK);

		// Only normal attacks are recorded, not those thrown in the mega punch game state or as
		// part of a mega punch.
		if (!GameManager.instance.CheckGameState(GameManager.GameStateID.MEGA_PUNCH) &&
			!_MegaPunch)
			_record.OnAttack(curAttack);
	}
	
	public void Weaving(bool left)
	{
		NewActionID newAction = left ? NewActionID.WEAVING_L : NewActionID.WEAVING_R;
		Weaving (newAction);
	}
	
	public void Weaving(NewActionID newAction)
	{
		if (TryReserveAction(newAction))
			return ;
				
		_curAction = newAction;
		// Not forced, so the current state's transitions decide whether weaving starts.
		StateInput (StateID.WEEVING);
	}
	
	public void Guard()
	{
		DoAction (NewActionID.GUARD);
	}
	
	protected void Guard(NewActionID newAction)
	{
		if (TryReserveAction(newAction))
			return ;
		
		_curAction = newAction;
		StateInput (StateID.GUARD);
	}
		
	public void MegaPunch()
	{		
		if (false == isMegaPunchActive)
			return ;

		if (GameManager.instance.isSomeoneDown)
			return ;
		
		if (TryReserveAction(NewActionID.MEGAPUNCH))
			return ;
		
		// Outside MEGA_READY this only asks GameManager to switch and returns; the punch itself
		// runs on a call made while MEGA_READY holds.
		if (false == GameManager.instance.CheckGameState(GameManager.GameStateID.MEGA_READY))
		{
			GameManager.instance.StateToMegaReady(this);
			return;
		}
		
		_MegaPunch = true;
		// The gauge is emptied before anger is switched off; in the opposite order the setter
		// would return early and rage would not end.
		rageGauge  = 0;
		_isFeelAnger = false;

		// Forces idle first, so the start attack is issued from a clean state.
		Relax(true);
		DoAction(this.megaPunchData.start);
		
		// If the start attack did not enter MEGAPUNCH, the flag is cleared so later attacks stay
		// normal.
		if (!CheckState(StateID.MEGAPUNCH))
		{
			_MegaPunch = false;
		}

		GameManager.eventHandler.OnTryMegaPunch(this);		
	}
	
	public void OnMegaPunchEnd()
	{
		_MegaPunch = false;
	}
	
	public void ActivateSuperArmor()
	{
		// The game returns to the fight state even when this athlete has no super armor.
		GameManager.instance.StateToFight();
		
		if (null == _superArmor)
			return;
		
		_superArmor.Activate(true);
	}
		
	protected NewActionID ExtraAttack(NewActionID command)
	{
		// Every attack starts at base power and level; only a winning extra attack changes them.
		_curAttackPower = 1.0f;
		_curAttackLevel = 1;
		
		if (_extraAttacks.ContainsKey(command))
		{
			List<ExtraAttackData> extraAttacks = _extraAttacks[command];
			
			foreach (ExtraAttackData extra in extraAttacks)
			{
				// Each entry rolls on its own and the first success wins: with chances 30 then 50,
				// the first fires 30% of the time, the second 0.7 × 0.5 = 35%, and the default the
				// remaining 35%.
				int roll = UnityEngine.Random.Range(0, MAX_CONDITION_VALUE);
				
				if (roll < extra.chance)
				{
					_curAttackPower = extra.power;
					_curAttackLevel = extra.level;
					return extra.id;
				}
			}
		}
		
		if (_defaultAttacks.ContainsKey(command))
			return _defaultAttacks[command];
		
		// Ids with no entry in either table, such as concrete attacks, pass through unchanged.
		return command;
	}
	
	public bool TryReserveAction(NewActionID newAction)
	{
		// False means run now: force mode, a finished state or a cancellable state. Otherwise the
		// action is queued if the state accepts reservations, or dropped, and true is returned.
		if (_forceAction)
			return false;
		
		AthleteState state = _stateMachine.CurState as AthleteState;
		
		if (state.IsFinished())
			return false;
		
		if (state.CanCancel((int)newAction))
			return false;
		
		if (state.CanReserve((int)newAction))
			ReserveAction(newAction);
		
		return true;
		
	}	
		
	/// <summary>
	/// Static field read by the FindExtraAttack predicate, so AddExtraAttack sets it just before
	/// FindIndex; it is shared by all athletes.
	/// </summary>
	protected static NewActionID	findExtraID;
	static bool FindExtraAttack(ExtraAttackData extra)
	{
		return extra.id == findExtraID;
	}
	
	public void AddExtraAttack(NewActionID id, int level, int chance)
	{
		NewActionID defaultID = NewActionID.IDLE;
		
		SideType side  = GetSide(id);
		AttackAttribute attack = Constants.GetAttackAttribute(id);
		if (null == attack)
		{
			Debug.LogError(string.Format("Can't find {0} in Attack Table", id.ToString()));
			return ;
		}
		
		// Groups the extra attack under the DO_ command of the same category and side; other
		// categories leave the key as IDLE.
		switch (attack.category)
		{
		case AttackAttribute.eCategory.JAB:
			defaultID = side == SideType.LEFT ? NewActionID.DO_JAB_L : NewActionID.DO_JAB_R;
			break;
		case AttackAttribute.eCategory.HOOK:
			defaultID = side == SideType.LEFT ? NewActionID.DO_HOOK_L : NewActionID.DO_HOOK_R;
			break;
		case AttackAttribute.eCategory.UPPERCUT:
			defaultID = side == SideType.LEFT ? NewActionID.DO_UPPERCUT_L : NewActionID.DO_UPPERCUT_R;
			break;
		}
		
		List<ExtraAttackData> extraAttacks = null;
		if (_extraAttacks.ContainsKey(defaultID))
		{
			extraAttacks = _extraAttacks[defaultID];
		}
		else
		{
			extraAttacks = new List<ExtraAttackData>();
			_extraAttacks.Add (defaultID, extraAttacks);
		}
		
		ExtraAttackData extra;
		extra.id = id;
		extra.chance = GameEventHandler.CalcExtraAttackChance(chance, level);
		// Power is copied now, so a later SetStats does not change entries already stored.
		extra.power  = _statusPower[(int)attack.category]; 
		extra.level  = level;
		
		findExtraID = id;
		// An existing entry with the same id is replaced in place, keeping its roll order.
		int idx = extraAttacks.FindIndex(FindExtraAttack);
		if (idx == -1)
		{
			extraAttacks.Add (extra);
		}
		else
		{
			extraAttacks[idx] = extra;
		}
	}
	
	public void ResetExtraAttacks()
	{
		_extraAttacks.Clear();
	}
	
	public void ResetActiveSkills()
	{
		_skills.Clear();
	}
	
	public void ResetSkills()
	{
		// Clearing the mega punch also unregisters its super armor before the skill table is
		// emptied.
		SetMegaPunch(null, 0);
		ResetExtraAttacks();
		ResetActiveSkills();
		
		this.ResetAttackSpeed();
		
		_feint       = false;
		_fastBlocking= false;
		_ragePoint   = (Constants.instance.revengePoint);
		// Extra rage time returns to 0; rageConsume picks this up at the next Reset.
		_rageTimeExtra = 0;
	}
	
	public void SetSkills(SkillData[] skills)
	{
		// Starts from a clean slate, then lets the skill manager apply each skill at its level.
		ResetSkills();
		SkillManager manager = GameManager.instance.skillManager;
		
		foreach (SkillData data in skills)
		{
			manager.Apply(this, data.id, data.level);
		}
	}
	
	public void EnableFeint(bool enable)
	{
		_feint = enable;
	}
	
	public void EnableFastBlocking(bool enable)
	{
		_fastBlocking = enable;
	}

	public void EnableUpdateSkill(SkillAttribute attr, int level)
	{
		SkillBase skill = null;
		// Each skill id gets one instance; later calls only change its level, and an attribute
		// that SkillBase.Create cannot build is ignored.
		if (false == _skills.ContainsKey(attr.id))
		{			
			skill = SkillBase.Create(attr, this);
			if (null == skill)
				return ;
			
			_skills.Add(attr.id, skill);
		}
		else
		{
			skill = _skills[attr.id];
		}
		
		if (null == skill)
			return;
		
		skill.SetLevel(level);
	}
	
	//============================================================
	/// 
	///	action
	///
	//===========================================================
	public void ReserveAction(NewActionID newAction)
	{
		// float.MaxValue keeps UpdateCommand from ever running this entry, and since it only looks
		// at the head, entries behind it wait too.
		ReserveAction(newAction, float.MaxValue);
	}
	
	public void ResetReservedActions()
	{
		_commands.Clear();
	}
	
	public void DoNextAction()
	{
		// With nothing queued, an unforced Relax runs, which outside guard queues IDLE for the
		// next call.
		if (_commands.Count == 0)
		{
			Relax();
			return ;
		}

		Command command = _commands.Dequeue();
		
		DoAction(command.action);
	}

	public void ReserveAction(NewActionID action, float timeBegin)
	{
		lock(_commands)
		{
			// When full, the oldest entry is dropped: with capacity 2 holding A and B, reserving C
			// leaves B and C.
			if (_commands.Count + 1 > _maxActionCount)
				_commands.Dequeue();
			
			Command command = new Command();
			command.action     =  action;
			command.timeBegin  =  timeBegin;
			_commands.Enqueue(command);
		}
	}
	
	public void UpdateCommand()
	{
		// Runs due commands in queue order and stops at the first head not yet due.
		while (0 < _commands.Count)
		{
			Command command = _commands.Peek();
			if (command.timeBegin > Time.time)
				break;
			
			DoAction(command.action);
			
			// DoAction can clear the queue (Down does), so the count is checked again before
			// removing the entry just run.
			if (0 < _commands.Count)
				_commands.Dequeue();
		}
	}
	
	public void Pause(float duration)
	{
		// Halts UpdateState and freezes the animation for the given time, then tells the state;
		// the animation restarts by itself when the time runs out, but the flag stays set until
		// Resume.
		_paused = true;
		PauseAnim(duration);
		
		AthleteState state = (AthleteState)stateMachine.CurState;
		state.OnPaused(duration);
	}
	
	public void Resume()
	{
		_paused = false;
		ResumeAnim();
	}
	
	public static void InitActionSideTable()
	{
		if (_sideActions != null)
			return;
		
		_sideActions = new Dictionary<NewActionID, SideType>();
		
		// Sides come from enum name suffixes, so a new member ending in L or R joins the table
		// automatically if it lies below COUNT.
		for	(NewActionID i = NewActionID.IDLE; i != NewActionID.COUNT;	++i)
		{
			string name = i.ToString();
			if (name.EndsWith("_L"))
				_sideActions.Add(i, SideType.LEFT);
			else if (name.EndsWith("_R"))
				_sideActions.Add(i, SideType.RIGHT);				
		}
	}
	
	public static SideType GetSide(NewActionID action)
	{
		// Actions without a side entry are treated as LEFT; the table is built on first use.
		SideType result = SideType.LEFT;
		
		if (null == _sideActions)
			InitActionSideTable();
				
		if (_sideActions.ContainsKey(action))
			result = _sideActions[action];
		
		return result;
	}
}
