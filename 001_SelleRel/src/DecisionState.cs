/*
 * Relaxes both fighters for the configured decision time. Once that time has passed, it sends the
 * game manager to GAME_WIN if the player won the game, or to GAME_OVER if not.
 */
using UnityEngine;

public class DecisionState : GameState
{
	protected	float	_enterTime;
	protected	float	_leaveTime;
	
	/* constructors */
	public	DecisionState( int ID ) : base( ID )
	{
	}
	
	/* methods */
	
	public	override	void	Update()
	{
		// Each Update call from the deadline onward sends the result input.
		if ( Time.time < _leaveTime ) {
			return ;
		}

		GameManager instance = GameManager.instance;
		if ( instance.DidWinTheGame( instance.player ) ) {
			instance.StateInput( GameManager.GameStateID.GAME_WIN );
		}
		else {
			instance.StateInput( GameManager.GameStateID.GAME_OVER );
		}
	}
	
	public	override	void	OnEnterState()
	{
		base.OnEnterState();

		float	decisionTimeLimit = Constants.instance._GameStateTimeTable.decisionTime;
		
		_enterTime = Time.time;
		_leaveTime = _enterTime + decisionTimeLimit;
		
		Athlete	player = GameManager.instance.player;
		Athlete	enemy  = GameManager.instance.enemy;

		player.Relax( true );
		enemy.Relax( true );
	}

	public	override	void	OnLeaveState()
	{
	}
}
