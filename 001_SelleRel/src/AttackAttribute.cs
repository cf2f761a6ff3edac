/*
 * Holds one attack's tuning data as set in the Unity inspector: animation clips, the hit window in
 * frames, damage tables, the opponent actions that make it miss and the actions that may be queued
 * after it. Awake must run before the timing getters, IsMiss, CanReserve or GetComboAttack are
 * used. It copies the _Miss and _Reserve arrays into hash sets, builds the combo list and turns
 * frame counts into seconds. AttackAttributeTable calls it once for each entry at startup.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Attack attribute
 */
[System.Serializable]
public class AttackAttribute
{
	public string	_Name	=	"New Attack";

	/// <summary>
	/// COUNT is the number of real categories, not a category of its own.
	/// </summary>
	public enum	eCategory
	{
		JAB = 0,
		HOOK,
		UPPERCUT,

		COUNT
	};


	[System.Serializable]
	public class	AttackPower
	{
		public float	_Hit;
		public float	_Counter;
		public float	_Guard;

		public float	GetDamage(NewAttackResult.eResult result)
		{
			switch (result)
			{
				case NewAttackResult.eResult.HIT:		return _Hit;
				case NewAttackResult.eResult.COUNTER:	return _Counter;
				case NewAttackResult.eResult.GUARD:		return _Guard;
			}

			return 0.0f;
		}
	};

	public eCategory _Category;

	public Athlete.NewActionID	_ID = Athlete.NewActionID.JAB_L;
	public AnimationClip		_Anim;
	public float				_AnimTimeScale = 1.0f;

	public string				_HitTargetName;

	/// <summary>
	/// Frame numbers at 30 frames per second. Awake scales them by _AnimTimeScale to get hitTime
	/// and cancelTime.
	/// </summary>
	public int					_HitBeginFrame;
	public int					_HitEndFrame = 1;

	public AnimationClip		_HitAnim;
	public float				_HitAnimTimeScale = 1.0f;

	public AnimationClip		_DownAnim;
	public AnimationClip		_UpAnim;

	public AnimationClip		_BlowAnim;
	public float				_BlowAngle;



	public bool					_Blockable = true;
	/// <summary>
	/// Opponent actions against which this attack misses. Awake copies them into _setMiss, which
	/// IsMiss reads.
	/// </summary>
	public Athlete.NewActionID[]	_Miss;

	/// <summary>
	/// Actions that may be queued while this attack plays. Awake copies them into _setReserve and
	/// also uses them to build _combo.
	/// </summary>
	public Athlete.NewActionID[]	_Reserve;
	public bool						_Counter = false;

	public AttackPower				_DamageDP;
	public AttackPower				_DamageHP;

	protected float				_hitTime;
	protected float				_cancelTime;
	protected float				_totalTime;

	protected float			_hitAnimSpeed = 1;
	protected float			_hitAnimTime = 1;

	protected string		_DisplayName;

	protected HashSet<Athlete.NewActionID>		_setMiss = new HashSet<Athlete.NewActionID>();
	protected HashSet<Athlete.NewActionID>		_setReserve = new HashSet<Athlete.NewActionID>();
	/// <summary>
	/// _Reserve without the weaving and guard IDs, so GetComboAttack picks only from what is left.
	/// </summary>
	protected List<Athlete.NewActionID>			_combo = new List<Athlete.NewActionID>();

	public string		displayName
	{
		get
		{
			// Computed on first read and then cached. Every "Left" and "Right" is removed from
			// name, so "JabLeft" becomes "Jab".
			if (_DisplayName == null)
			{
				_DisplayName = name.Replace("Left", string.Empty);
				_DisplayName = _DisplayName.Replace("Right", string.Empty);
			}
			return _DisplayName;
		}
	}

	public Athlete.NewActionID	id	{	get { return _ID;}	}

	public AttackPower damageDP	{	get {return _DamageDP;}	}
	public AttackPower damageHP	{	get {return _DamageHP;}	}

	public string		downAnimName	{	get	{ return (null != _DownAnim)?_DownAnim.name:string.Empty;}	}
	public string		blowAnimName	{	get	{ return (null != _BlowAnim)?_BlowAnim.name:string.Empty;}	}
	public float		blowAngle		{	get	{ return _BlowAngle;	}	}

	public eCategory		category	{	get	{ return _Category;	}	}

	public string		name	{	get { return _Name;}		}
	public float totalTime	{	get { return _totalTime;	}	}


	public float		hitTime		{	get	{ return _hitTime;		}	}
	public float		cancelTime	{	get { return _cancelTime;	}	}

	public float		hitAnimTimeScale	{	get	{ return _HitAnimTimeScale;	}	}

	public string	hitTargetName	{	get	{ return _HitTargetName == null ? string.Empty : _HitTargetName;	}	}


	public float		hitAnimSpeed	{	get	{ return _hitAnimSpeed;	}	}
	public float		hitAnimTime		{	get	{ return _hitAnimTime;	}	}

	public bool			counter		{	get	{ return _Counter;		}	}
	public bool			blockable	{	get	{ return _Blockable;	}	}


	public void Awake()
	{
		MakeArrayToHashSet(_Miss, _setMiss);
		MakeArrayToHashSet(_Reserve, _setReserve);

		foreach (Athlete.NewActionID action in _Reserve)
		{
			_combo.Add(action);
		}
		// List.Remove drops only the first match of each ID.
		_combo.Remove(Athlete.NewActionID.WEAVING_L);
		_combo.Remove(Athlete.NewActionID.WEAVING_R);
		_combo.Remove(Athlete.NewActionID.GUARD);


		// Example: _HitBeginFrame 6 with _AnimTimeScale 1.5 gives 6 / 30 * 1.5 = 0.3 s. The
		// default _HitEndFrame of 1 at scale 1 gives a cancelTime of about 0.033 s.
		_hitTime = (float)_HitBeginFrame / 30.0f * _AnimTimeScale;
		_cancelTime = (float)_HitEndFrame / 30.0f * _AnimTimeScale;
		_totalTime = _Anim.length * _AnimTimeScale;


		_hitAnimTime = _HitAnim.length * hitAnimTimeScale;
		// The speed is the reciprocal of the time scale. A scale of 2 makes the hit clip last
		// twice as long and play at speed 0.5.
		_hitAnimSpeed = 1.0f/hitAnimTimeScale;
	}

	protected void	MakeArrayToHashSet(Athlete.NewActionID[] actions, HashSet<Athlete.NewActionID>	set)
	{
		// Clearing first means a repeated Awake starts from the array alone. Duplicate IDs in the
		// array collapse to one entry.
		set.Clear();

		foreach (Athlete.NewActionID action in actions)
		{
			set.Add(action);
		}
	}


	public Athlete.NewActionID	GetComboAttack()
	{
		// An empty combo list yields IDLE, which callers can treat as "no follow-up".
		if (_combo != null && 0 < _combo.Count)
		{
			// The upper bound passed is the last valid index of _combo.
			int	i = CommonAction.RandomValue(0, _combo.Count-1);
			return _combo[i];
		}

		return Athlete.NewActionID.IDLE;
	}


	/// <summary>
	/// Constant-time lookup. Before Awake the set is empty, so this returns false.
	/// </summary>
	public bool IsMiss(Athlete.NewActionID opponentAction)
	{
		return _setMiss.Contains(opponentAction);
	}

	public bool CanReserve(Athlete.NewActionID newAction)
	{
		return _setReserve.Contains(newAction);
	}
}
