/*
 * Counts a match or league record up on screen, or shows a grade string for the rank record types.
 * Start reads the value chosen by _type, works out an animation length and a begin time after
 * _delayTime, and shows the starting text. Update waits for that begin time and interpolates the
 * shown number each frame. Once the end time passes, it stops the sound, calls the named
 * GUIEventHandler method and disables the component. Every SpriteText among the children, gathered
 * in Awake, gets the same text.
 */
using UnityEngine;

public class LeagueRecordTextMesh : MonoBehaviour
{
	public enum eRecordType
	{
		TOTAL_EARNED_MONEY,
		OFFENSE_MONEY,
		OFFENSE_RANK,
		DEFENSE_MONEY,
		DEFENSE_RANK,
		BONUS_MONEY,
		BONUS_RANK,
		CAREER_PRIZE_MONEY,
		MISSION_MONEY,
		ONLINE_RANK_POINT
	}

	public enum eAnimationType
	{
		BY_VALUE,
		BY_TIME
	}

	public eRecordType _type;

	public eAnimationType _animType;

	public float _animParam;

	public float _maxDuration = 1f;

	public float _delayTime;

	public int _soundIndex = -1;

	public int _soundChannel;

	public bool _soundLoop = true;

	public string _bringPanel = string.Empty;

	public string methodToInvoke;

	/// <summary>
	/// Both times stay at float.MaxValue until Start sets them, so Update does nothing before Start
	/// has run.
	/// </summary>
	protected float _beginTime = float.MaxValue;

	protected float _endTime = float.MaxValue;

	protected SpriteText[] _texts;

	protected float _duration;

	protected bool _initialized;

	protected bool _started;

	protected int _startValue;

	protected int _deltaValue;

	private void Awake()
	{
		if (null != gameObject)
		{
			_texts = gameObject.GetComponentsInChildren<SpriteText>();
		}
	}

	private void Start()
	{
		string text = string.Empty;
		if (_initialized)
		{
			return;
		}
		switch (_type)
		{
		case eRecordType.TOTAL_EARNED_MONEY:
			_deltaValue = GameManager.leagueManager.GetTotalEarnedMoney();
			break;
		case eRecordType.CAREER_PRIZE_MONEY:
			_deltaValue = GameManager.leagueManager.CalcPrizeMoney();
			break;
		case eRecordType.OFFENSE_MONEY:
			_deltaValue = GameManager.instance.curGameMode.GetRewardValue(eRewardType.OFFENSE, true);
			break;
		// Rank cases set the grade text; their delta stays zero, so the text below is kept.
		case eRecordType.OFFENSE_RANK:
			text = GameEventHandler.GetGradeString(GameManager.instance.curGameMode.GetRewardGrade(eRewardType.OFFENSE));
			break;
		case eRecordType.DEFENSE_MONEY:
			_deltaValue = GameManager.instance.curGameMode.GetRewardValue(eRewardType.DEFENSE, true);
			break;
		case eRecordType.DEFENSE_RANK:
			text = GameEventHandler.GetGradeString(GameManager.instance.curGameMode.GetRewardGrade(eRewardType.DEFENSE));
			break;
		case eRecordType.BONUS_MONEY:
			_deltaValue = GameManager.instance.curGameMode.GetRewardValue(eRewardType.BONUS, true);
			break;
		case eRecordType.BONUS_RANK:
			text = GameEventHandler.GetGradeString(GameManager.instance.curGameMode.GetRewardGrade(eRewardType.BONUS));
			break;
		case eRecordType.MISSION_MONEY:
			_deltaValue = GameManager.instance.matchMission.reward;
			break;
		}
		// A zero delta, as for the rank types and types with no case above, gets no animation:
		// begin and end time coincide.
		if (_deltaValue == 0)
		{
			_duration = 0f;
		}
		else
		{
			switch (_animType)
			{
			case eAnimationType.BY_TIME:
				_duration = Mathf.Min(_animParam, _maxDuration);
				break;
			case eAnimationType.BY_VALUE:
				// Counts at _animParam units per second, capped: a delta of 500 at 1000 per second
				// takes 0.5 s, while 3000 would take 3 s and is cut to _maxDuration, 1 s by
				// default.
				_duration = Mathf.Min(Mathf.Abs(_deltaValue) / _animParam, _maxDuration);
				break;
			}
		}
		_beginTime = Time.time + _delayTime;
		_endTime = _beginTime + _duration;
		_initialized = true;
		if (!string.IsNullOrEmpty(text))
		{
			SetMeshText(text);
		}
		else
		{
			// Shows the start value with its unit until the animation begins.
			SetMeshText(GetValueString(_startValue));
		}
	}

	private void SetMeshText(string text)
	{
		foreach (SpriteText spriteText in _texts)
		{
			spriteText.Text = text;
		}
	}

	private void UpdateMeshText()
	{
		if (_deltaValue != 0)
		{
			// Elapsed share of the animation, held to 0..1 so the number stops exactly at start
			// plus delta; 0.3 s into a 1 s animation of a 500 delta shows 150.
			float t = Mathf.Clamp01((Time.time - _beginTime) / (_endTime - _beginTime));
			int v = _startValue + (int)((float)_deltaValue * t);
			string text = GetValueString(v);
			SetMeshText(text);
		}
	}

	private void Update()
	{
		// OnStart needs time strictly past the begin time, so on a frame exactly at it the text
		// updates but the sound starts a frame later.
		if (!(Time.time < _beginTime))
		{
			if (!_started && Time.time > _beginTime)
			{
				OnStart();
			}
			UpdateMeshText();
			if (Time.time > _endTime)
			{
				OnFinish();
			}
		}
	}

	private void OnStart()
	{
		// Plays the sound only when there is something to count, while OnFinish stops the channel
		// whenever a sound index is set.
		if (_soundIndex != -1 && _deltaValue != 0)
		{
			SoundManager.instance.PlaySound(_soundChannel, _soundIndex, _soundLoop);
		}
		_started = true;
	}

	private void OnFinish()
	{
		if (_soundIndex != -1)
		{
			SoundManager.instance.StopSound(_soundChannel);
		}
		InvokeScriptMethod();
		enabled = false;
	}

	/// <summary>
	/// Money types get a unit suffix; every other type, ONLINE_RANK_POINT included, shows the bare
	/// number.
	/// </summary>
	private string GetValueString(int v)
	{
		switch (_type)
		{
		case eRecordType.TOTAL_EARNED_MONEY:
			return $"{v} PTS";
		case eRecordType.CAREER_PRIZE_MONEY:
			return $"{v} Gold";
		case eRecordType.OFFENSE_MONEY:
		case eRecordType.DEFENSE_MONEY:
		case eRecordType.BONUS_MONEY:
		case eRecordType.MISSION_MONEY:
			return $"{v} Gold";
		default:
			return $"{v}";
		}
	}

	protected void InvokeScriptMethod()
	{
		// Calls the method by name with no delay; skipped when no name is set or no handler
		// exists.
		if (null != GUIEventHandler.instance && methodToInvoke != null && methodToInvoke.Length != 0)
		{
			GUIEventHandler.instance.Invoke(methodToInvoke, 0f);
		}
	}
}
