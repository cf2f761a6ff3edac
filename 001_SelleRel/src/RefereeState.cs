/*
 * Runs the break after a recovery: the fighter in RECOVER is the loser, whose DP bar fills toward
 * curDP/maxHP over recoveryTime. When recoveryTime ends, the bar snaps to the final value and
 * OnResumeFight fires once; after a further fightReadyTime, the state returns to FIGHTING on the
 * first frame both fighters are idle.
 */
using UnityEngine;

public class RefereeState : GameState {
	
	protected float _enterTime = 0.0f;
	protected float _resumeTime = 0.0f;
	protected float _leaveTime = 0.0f;
	
	protected float _deltaValue = 0.0f;
	protected float _finalValue = 0.0f;
	
	protected Athlete _winner = null;
	protected Athlete _loser = null;
	protected UIProgressBar _targetBar = null;
	
	public RefereeState(int ID) : base(ID) {}
	
	public override bool pausable
	{ get { return true; } }
	
	public override void Update()
	{
		if (Time.time >= _leaveTime)
		{
			if (_winner.CheckState(Athlete.StateID.IDLE) &&
				_loser.CheckState(Athlete.StateID.IDLE))
			{
				GameManager.instance.StateInput(GameManager.GameStateID.FIGHTING);
			}
		}
		
		// Zeroing _resumeTime marks the resume as done, so the event fires only once per entry.
		if (Time.time >= _resumeTime && _resumeTime != 0.0f)
		{
			GameManager.eventHandler.OnResumeFight();
			
			_targetBar.Value = _finalValue;
			_resumeTime = 0.0f;
		}
		else
		{
			_targetBar.Value = Mathf.Min(_targetBar.Value + _deltaValue*Time.deltaTime, _finalValue);
		}
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		float recoveryTime = Constants.instance._GameStateTimeTable.recoveryTime;
		
		_enterTime = Time.time;
		_resumeTime = _enterTime + recoveryTime;
		_leaveTime = _resumeTime + Constants.instance._GameStateTimeTable.fightReadyTime;
		
		_loser = GameManager.instance.player.CheckState(Athlete.StateID.RECOVER) ? GameManager.instance.player : GameManager.instance.enemy;
		_winner = GameManager.instance.GetOpponent(_loser);
		
		// RECOVERY DP
		_finalValue = _loser.curDP/_loser.maxHP;
		// Fill rate per second; example: curDP 30, maxHP 100 and recoveryTime 2 give a final value
		// of 0.3 and 0.15 per second, capped at the final value.
		_deltaValue = _finalValue/recoveryTime;
		_targetBar = GameManager.instance.IsPlayer(_loser) ?
				GUIEventHandler.instance._InGameVS.dp1P : GUIEventHandler.instance._InGameVS.dp2P;
		
		_winner.Relax();
		GameCamera.instance.followToPlayer = true;
		
		EffectByState effectByState = Constants.instance.GetEffectByState(GameManager.GameStateID.REFEREE);
		if (null != effectByState)
		{
			CommonAction.CreateGameObjectAutoAttach(effectByState.enter);
		}
	}
	
	public override void OnLeaveState()
	{
		EffectByState effectByState = Constants.instance.GetEffectByState(GameManager.GameStateID.REFEREE);
		if (null != effectByState)
		{
			CommonAction.CreateGameObjectAutoAttach(effectByState.leave);
		}
	}
}
