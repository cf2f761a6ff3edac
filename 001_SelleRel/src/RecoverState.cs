/*
 * Athlete state for getting up and recovering. It works in two timed steps, each lasting one
 * animation clip length.
 */
using UnityEngine;

public class RecoverState : AthleteState {
	public enum SubState
	{
		UP,
		RECOVER,
	}
	protected SubState _curSubState;
	protected float _UpdateTime;
	
	public RecoverState( Athlete athlete, int ID ) : base( athlete, ID ){
	}

	public override void OnEnterState() {
		string upAnimName = "UpFront";
		// The get-up clip comes from the opponent's current attack when it defines one, otherwise
		// "UpFront".
		Athlete opp = GameManager.instance.GetOpponent(_athlete);
		if( null != opp.curAttack && null != opp.curAttack._UpAnim )
			upAnimName = opp.curAttack._UpAnim.name;
		
		_curSubState = SubState.UP;
		_athlete.PlayAnim( upAnimName );
		// Timer deadline: for a 1.2 s clip entered at t=10, the step ends after t=11.2.
		_UpdateTime = Time.time + _athlete.GetAnimationClipLength(upAnimName);

		Athlete oppo = GameManager.instance.GetOpponent(_athlete);
		_athlete.LookAt(oppo.TM.position);

		_athlete.Expression( string.Empty, 0.0f );
	}

	public override void Update() {
		Athlete oppo = GameManager.instance.GetOpponent(_athlete);
		_athlete.LookAt(oppo.TM.position);

		if( Time.time > _UpdateTime ) {
			switch( _curSubState ) {
			case SubState.UP:
				_athlete.PlayAnim( "Recover" );
				_UpdateTime = Time.time + _athlete.GetAnimationClipLength("Recover");
				oppo.PlayAnim( "Idle" );
				_curSubState = SubState.RECOVER;
				break;
			case SubState.RECOVER:
				// Nothing resets the timer here, so Relax(true) runs on every Update once the
				// recover clip has ended.
				_athlete.Relax( true );
				break;
			}
		}
	}
}
