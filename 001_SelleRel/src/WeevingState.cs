/*
 * Athlete state for a sideways weave whose length is the left or right weave clip length. During
 * that time it moves the athlete sideways around the opponent each frame, within the ring and near
 * the opponent. It also reports remaining time and shifts its deadline for pauses or time
 * adjustments. On expiry it hands control to DoNextAction.
 */
using UnityEngine;

public class WeevingState : AthleteState {
	protected float _enterTime;
	protected float _leaveTime;
	protected float _totalTime;
	
	protected float _moveRot;
	protected float _sqrMaxDist = 0.035f;
	protected float _moveSpeed = 0.01f;

	protected Athlete _enemy;

	protected string _animName;

	public WeevingState( Athlete athlete, int ID ) : base( athlete, ID ){
	}
	
	public override float GetEventTime() {
		return _leaveTime;
	}
	
	public override void OnEnterState() {
		Athlete.SideType side = Athlete.GetSide(_athlete.curAction);
		_animName = string.Format("Weeving{0}", side == Athlete.SideType.RIGHT ? "Right" : "Left");

		float animSpeed = 1.0f;
		_enterTime = Time.time;
		_totalTime = _athlete.GetAnimationClipLength(_animName) * animSpeed;
		_leaveTime = _enterTime + _totalTime;
		_athlete.PlayAnim( _animName, 1.0f/animSpeed );

		_enemy = GameManager.instance.GetOpponent(_athlete);

		// Rotating the direction toward the enemy by 90 degrees makes the step sideways; the sign
		// picks the side.
		_moveRot = 90.0f;
		if( side == Athlete.SideType.RIGHT )
			_moveRot = -_moveRot;

		_moveSpeed = Constants.instance._weevingMoveSpeed;
	}
	
	public override void OnLeaveState() {
	}
	
	public override void Update() {
		if( IsFinished() ) {
			_athlete.DoNextAction();
			return;
		}

		UpdateMovement();
	}

	protected void UpdateMovement() {
		Vector3 athletePos = _athlete.transform.position;
		Vector3 enemyPos = _enemy.transform.position;

		Vector3 toEnemy = enemyPos - athletePos;

		Quaternion q = Quaternion.Euler( 0.0f, _moveRot, 0.0f );
		Vector3 moveDir = q * toEnemy.normalized;

		// Step size: with deltaTime 0.02 and _moveSpeed 0.5 the athlete moves 0.01 units this
		// frame.
		float moveDist = Time.deltaTime * _moveSpeed;

		Vector3 pos = athletePos + (moveDir * moveDist);
		// The step is kept only if it stays in the ring and the squared distance to the enemy is
		// below _sqrMaxDist (0.035 by default, about 0.187 units); otherwise the athlete stays put
		// this frame.
		if( GameManager.instance.boundRing.Contains( pos ) )
		{
			Vector3 dir = enemyPos - pos;
			if(dir.sqrMagnitude < this._sqrMaxDist)
			{
				_athlete.TM.position = pos;
			}
		}
		
		if( _athlete.activeLookAt )
			_athlete.LookAt(_enemy.TM.position);
	}

	public override bool IsFinished() {
		return Time.time > _leaveTime;
	}
	
	/// <summary>
	/// Guard may cancel only with fast blocking. A weave may cancel into a weave only when feinting
	/// and only into the other direction. Any other action may cancel unless it repeats the current
	/// one.
	/// </summary>
	public override bool CanCancel( int cancelActionID ) {
		Athlete.NewActionID id = (Athlete.NewActionID)cancelActionID;
		if( id == Athlete.NewActionID.GUARD ) {
			return _athlete.fastBlocking;
		} else if( id == Athlete.NewActionID.WEAVING_L || id == Athlete.NewActionID.WEAVING_R ) {
			if( _athlete.feint )
				return !(_athlete.curAction == id);
			
			return false;
		}
		return !(_athlete.curAction == id);
	}
	
	public override float GetLeftTime() {
		return Mathf.Max(0.0f, _leaveTime - Time.time);
	}
	
	/// <summary>
	/// Both times move back, then the clip seeks to the new progress: enter 10, leave 11, now 10.2,
	/// elapsed 0.3 gives t = (10.2-9.7)/1 = 0.5.
	/// </summary>
	public override void AdjustStateTime( float elapsed ) {
		_enterTime -= elapsed;
		_leaveTime -= elapsed;
		
		float t = (Time.time - _enterTime)/(_leaveTime - _enterTime);
		_athlete.SetAnimTime( _animName, t, true );
	}

	/// <summary>
	/// Only an unfinished weave is extended; _enterTime stays unchanged.
	/// </summary>
	public override void OnPaused(float duration) {
		if (_leaveTime > Time.time)
			_leaveTime += duration;
	}
}
