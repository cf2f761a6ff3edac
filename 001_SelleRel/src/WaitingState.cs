/*
 * Counts over a downed fighter: its recovery count, capped at ten, sets the wait, and the health
 * curve sets the HP it keeps; zero kept HP forces the full count. When the wait ends, a full count
 * or zero HP is a knockout ending the game for the other side, else the downer tries to stand. On
 * leave, the downer's HP becomes the computed value and down damage applies against the starting
 * HP.
 */
using UnityEngine;

public class WaitingState : GameState {
	
	private static readonly float COUNT_TIME = 10.0f;
	
	protected float _enterTime = 0.0f;
	protected float _leaveTime = 0.0f;
	protected float _lastUpdatedTime = 0.0f;	
	protected GameObject _countEffect = null;
	protected Athlete _downer;

	protected float _startHP = 0.0f;	
	protected float _destHP = 0.0f;
	protected int _count = 1;
	
	public WaitingState(int ID) : base(ID) {}
	
	public override void Update()
	{
		if (Time.time >= _leaveTime)
		{
			if (_leaveTime - _enterTime >= COUNT_TIME || _downer.curHP == 0.0f)
			{
				GameManager.instance.OnKnockOut(_downer);
				if (GameManager.instance.IsPlayer(_downer))
				{
					GameManager.instance.StateInput(GameManager.GameStateID.GAME_OVER);
				}
				else
				{
					GameManager.instance.StateInput(GameManager.GameStateID.GAME_WIN);
				}
			}
			else
			{
				StandUp();
			}
			return;
		}
		
		GameManager.instance.ProcCountDown(_downer, Time.time - _enterTime, _startHP);
		UpdateDownCount();
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		InputManager.instance.inputEnabled = true;
		_downer = GameManager.instance.GetDowner();		
		float downTime = Mathf.Min(GameManager.instance.curGameMode.GetRecoveryCount(_downer), COUNT_TIME);

		AnimationCurve healthCurve = Constants.instance._DownSystem._HealthCurve;		
		_startHP = _downer.curHP;
		// Example: curHP 200 and recovery count 4 read the curve at 0.4; a value of 0.75 keeps 150
		// HP, a negative value keeps 0.
		_destHP = _downer.curHP*Mathf.Max(0.0f, healthCurve.Evaluate(downTime/COUNT_TIME));
		
		if (_destHP == 0.0f)
		{ /// knock-out caused by loss of HP
			downTime = COUNT_TIME;
		}
		
		_enterTime = Time.time;
		_leaveTime = _enterTime + downTime;
		
		_lastUpdatedTime = 0.0f;
		_count = 1;
		UpdateDownCount();
		
		GameManager.instance.GetOpponent(_downer).PlayAnim("Waiting");
		GameManager.instance.enemy.EnableAI(false);
	}
	
	protected void StandUp()
	{
		GameManager.instance.GetOpponent(_downer).Relax(true);
		_downer.EnableAI(false);
		
		GameManager.instance.TryToStandUp(_downer);
	}
	
	public override void OnLeaveState()
	{
		_downer.curHP  = _destHP;
		_downer.ProcDownDamage(_startHP);		
		CommonAction.SafeDestroy(_countEffect);
		_countEffect = null;
	}
	
	/// <summary>
	/// Vibration fires when the advanced count is 4, 7, 9 or 10, so on the ticks showing 3, 6, 8
	/// and 9, and every tick after while it stays at 10.
	/// </summary>
	protected bool UpdateDownCount()
	{
		if (Time.time - _lastUpdatedTime < 1.0f)
		{
			return false;
		}
		
		CreateCountEffect();
		
		_lastUpdatedTime = Time.time;
		_count = Mathf.Clamp(_count + 1, 1, 10);
		
		switch (_count)
		{
			case 4:
			case 7:
			case 9:
			case 10:
				CommonAction.Vibrate();
				break;
		}
		
		return true;
	}
	
	protected void CreateCountEffect()
	{
		GameObject prefab = Constants.instance._EffectInGame._CountDown;
		if (null == prefab)
		{
			return;
		}
		
		_countEffect = CommonAction.CreateGameObjectAndAttach(prefab, Constants.instance.guiCamera);
		if (null == _countEffect)
		{
			return;
		}
		
		string countText = _count.ToString();		
        foreach (SpriteText text in _countEffect.GetComponentsInChildren<SpriteText>())
			text.Text = countText;
	}
}
