/*
 * Runs the pause between rounds. On entry it stops any queued actions, relaxes both fighters,
 * turns off the enemy AI, sets each fighter's DP to its current HP and calls the round-end event.
 * Until the corner time runs out, Update then raises the two on-screen DP bars toward each
 * fighter's DP-to-max-HP ratio.
 */
using UnityEngine;

public class CornerState : GameState
{
	protected	float	_enterTime;
	protected	float	_leaveTime;
	
	protected	float	_deltaValue1;
	protected	float	_finalValue1;
	
	protected	float	_deltaValue2;
	protected	float	_finalValue2;
	
	protected	UIProgressBar	_targetBar1;
	protected	UIProgressBar	_targetBar2;
	
	public	override	bool		pausable	{ get { return true; } }

	/* constructors */
	public	CornerState( int ID ) : base( ID )
	{
	}
	
	/* methods */
	public	override	void	Update()
	{
		// After the corner time ends the bars are left where they are.
		if ( Time.time >= _leaveTime ) {
			return ;
		}
		
		// Each bar rises at a fixed rate per second and is capped at its target. A bar that is
		// already above its target is set straight to it.
		_targetBar1.Value = Mathf.Min( _targetBar1.Value + _deltaValue1 * Time.deltaTime, _finalValue1 );
		_targetBar2.Value = Mathf.Min( _targetBar2.Value + _deltaValue2 * Time.deltaTime, _finalValue2 );
	}
	
	public	override	void	OnEnterState()
	{
		base.OnEnterState();
		
		float	cornerTimeLimit = Constants.instance._GameStateTimeTable.cornerTime;
		
		_enterTime = Time.time;
		_leaveTime = _enterTime + cornerTimeLimit;
		
		Athlete	player = GameManager.instance.player;
		Athlete	enemy  = GameManager.instance.enemy;

		player.ResetReservedActions();
		player.Relax( true );

		enemy.ResetReservedActions();
		enemy.Relax( true );
		enemy.EnableAI( false );
		
		player.curDP = player.curHP;
		_finalValue1 = player.curDP / player.maxHP;
		// The rate is the target spread over the corner time, so a bar that starts at zero reaches
		// the target just as the time runs out. For example, a target of 0.6 with a 3 s corner
		// time gives 0.2 per second.
		_deltaValue1 = _finalValue1 / cornerTimeLimit;
		
		enemy.curDP = enemy.curHP;
		_finalValue2 = enemy.curDP / enemy.maxHP;
		_deltaValue2 = _finalValue2 / cornerTimeLimit;
		
		_targetBar1 = GUIEventHandler.instance._InGameVS.dp1P;
		_targetBar2 = GUIEventHandler.instance._InGameVS.dp2P;

		GameManager.eventHandler.OnRoundEnd();
	}

	public override	void	OnLeaveState()
	{
	}
}
