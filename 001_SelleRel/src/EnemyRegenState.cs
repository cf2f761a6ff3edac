/*
 * Swaps a defeated enemy for a new one. On entry the old enemy is kept as the dead body and the
 * new enemy is spawned at the old enemy's spot, facing the player, set to READY and shown getting
 * up. Player input is turned off. Each Update slides the body along a blow path, and when the
 * regen time ends, control goes back to the fight state with AI and input turned on again. On
 * leaving, the body is hidden.
 */
using UnityEngine;

public class EnemyRegenState : GameState
{
    public	override	bool		pausable	{ get { return true; } }

	protected	float	RegenTime	=	0.5f;
	protected	float	BlowTime	=	1.0f;

	protected	int		BlowTweenType;

	/// <summary>
	/// These start at float.MaxValue so that the leave check in Update cannot fire before
	/// OnEnterState has set real times.
	/// </summary>
	protected	float	_beginTime	=	float.MaxValue;
	protected	float	_regenTime	=	float.MaxValue;
	protected	float	_leaveTime	=	float.MaxValue;
	
	protected	Vector3	_startPos;
	protected	Vector3	_endPos;
	
	protected	Vector3	_blowStart;
	protected	Vector3	_blowDelta;
	
	protected	Athlete	enemy;
	protected	Athlete	player;
	/// <summary>
	/// The enemy that was replaced. It stays in the scene only as the sliding body until
	/// OnLeaveState deactivates it.
	/// </summary>
	protected	Athlete	dead;

	public EnemyRegenState( int ID ) : base( ID )
	{
	}
	
	public	override	void	OnEnterState()
	{
		base.OnEnterState();
        
        RegenParameter	param = Constants.instance._regenParams;
        RegenTime = param.RegenTime;
        BlowTime = param.RegenTime;
        BlowTweenType = param.BlowTweenType;

		_beginTime	= Time.time;
		_leaveTime	= _beginTime + RegenTime;
		
		dead   = GameManager.instance.enemy;
		player = GameManager.instance.player;
		player.ResetReservedActions();

		_blowStart = dead.TM.position;
		// Total displacement of the body: a direction based on the player's facing, times the
		// configured blow speed, times the blow duration.
		_blowDelta = GetRandomDir( player ) * Constants.instance._regenParams.BlowSpeed * BlowTime;
		
		_startPos = dead.TM.position;
		_endPos   = _startPos;
		
		dead.runAI = false;
		dead.activeLookAt = false;
		GameCamera.instance.followToPlayer = true;
		// GameManager.instance.enemy is read before this call as the old enemy and after it as the
		// new one, so this ordering must be kept.
		GameManager.instance.RegenEnemy();

		enemy = GameManager.instance.enemy;
		enemy.TM.position = _endPos;
		enemy.LookAt( player.TM.position );
		enemy.activeLookAt = true;
		
		InputManager.instance.inputEnabled = false;
		// The blow animation is placed at its end before the get-up animation plays.
		enemy.PlayAnim( "BlowStraight", 1.0f, 0.0f );
		enemy.SetAnimTime( "BlowStraight", 1.0f, true );
		enemy.PlayAnim( "UpFront", 1.0f );
		enemy.StateInputForce( Athlete.StateID.READY );
    }

	/// <summary>
	/// Returns the hitter's facing direction, turned about the vertical axis by a random angle
	/// between zero and the current attack's blowAngle, with the same sign. For example, a
	/// blowAngle of -30 gives a turn somewhere in [-30, 0] degrees. With no current attack, or an
	/// angle of zero, the facing is returned unchanged.
	/// </summary>
	private	Vector3 GetRandomDir( Athlete hitter )
	{
		if (hitter.curAttack == null) {
			return hitter.vDir;
		}

		float blowAngle = hitter.curAttack.blowAngle;
		if (blowAngle == 0.0f)
		{
			return hitter.vDir;
		}
		
		if (blowAngle > 0.0f)
		{
			blowAngle = Random.Range(0.0f, blowAngle);
		}
		else
		{
			blowAngle = Random.Range(blowAngle, 0.0f);
		}

		if ( blowAngle == 0.0f ) {
			return hitter.vDir;
		}
		
		return Quaternion.Euler(0.0f, blowAngle, 0.0f) * hitter.vDir;
	}

	/// <summary>
	/// Chooses a spot near the player. It starts 0.14 to 0.17 times the player's facing vector
	/// away, with x and z clamped into the ring bounds. That offset is then turned by a random
	/// angle both ways, and each result is clamped into the ring.
	/// </summary>
	private	Vector3	GetRandomPos()
	{
		Bounds	ringBounds = GameManager.instance.boundRing;
		
		Vector3	vOppDir	  = player.vDir * Random.Range( 0.14f, 0.17f );
		Vector3	vPlayerPos = player.TM.position;
		Vector3	vTargetPos = vPlayerPos + vOppDir;
		if ( ringBounds.Contains(vTargetPos) == false ) {
			vTargetPos.x = Mathf.Clamp( vTargetPos.x, ringBounds.min.x, ringBounds.max.x );
			vTargetPos.z = Mathf.Clamp( vTargetPos.z, ringBounds.min.z, ringBounds.max.z );
			vOppDir      = (vTargetPos - vPlayerPos);
		}
		
		float	rotMinRad = (Mathf.Deg2Rad * Constants.instance._regenParams.RotMin);
		float	rotMaxRad = (Mathf.Deg2Rad * Constants.instance._regenParams.RotMax);
		float	rotRad = Random.Range( rotMinRad, rotMaxRad );
		
		Quaternion	qPlusRot  = Quaternion.Euler( new Vector3( 0.0f,  rotRad, 0.0f ) );
		Quaternion	qMinusRot = Quaternion.Euler( new Vector3( 0.0f, -rotRad, 0.0f ) );
		
		Vector3	newPlusPos  = vPlayerPos + qPlusRot * vOppDir;
		Vector3	newMinusPos = vPlayerPos + qMinusRot * vOppDir;
		
		bool	isAvailablePlus  = ringBounds.Contains( newPlusPos );
		bool	isAvailableMinus = ringBounds.Contains( newMinusPos );
		
		if ( isAvailablePlus == false ) {
			newPlusPos.x = Mathf.Clamp( newPlusPos.x, ringBounds.min.x, ringBounds.max.x );
			newPlusPos.z = Mathf.Clamp( newPlusPos.z, ringBounds.min.z, ringBounds.max.z );
		}
		
		if ( isAvailableMinus == false ) {
			newMinusPos.x = Mathf.Clamp( newMinusPos.x, ringBounds.min.x, ringBounds.max.x );
			newMinusPos.z = Mathf.Clamp( newMinusPos.z, ringBounds.min.z, ringBounds.max.z );
		}

		// If both turned spots were inside the ring, one is picked with equal odds. Otherwise the
		// one farther from the player is chosen.
		if ( isAvailablePlus && isAvailableMinus ) {
			return ( Random.Range( 0, 100 ) < 50 ) ? newPlusPos : newMinusPos;
		}
		
		return ( Vector3.Distance( vPlayerPos, newPlusPos ) > Vector3.Distance( vPlayerPos, newMinusPos ) ) ? newPlusPos : newMinusPos;
	}

	public	override	void	Update()
	{
		if ( null != dead ) {
			// t is the elapsed fraction of the blow time, held in [0, 1], so after the blow
			// finishes the body stays at the end of the path.
			float	t = Mathf.Clamp01( (Time.time - _beginTime) / BlowTime );
			
			Vector3	pos;
			pos.x = MotionTweener.TweenMotion( BlowTweenType, t, _blowStart.x, _blowDelta.x, 1.0f );
			pos.y = MotionTweener.TweenMotion( BlowTweenType, t, _blowStart.y, _blowDelta.y, 1.0f );
			pos.z = MotionTweener.TweenMotion( BlowTweenType, t, _blowStart.z, _blowDelta.z, 1.0f );
			dead.TM.position = pos;
		}
		
		if ( Time.time >= _leaveTime ) {
			// The state change is made through StateToFight, which turns input and AI back on.
			StateToFight();
			return ;
		}
	}

	protected	void	StateToFight()
	{
		// The fight state is entered first, and only then is the new enemy relaxed and its AI
		// turned on.
		GameManager.instance.StateToFight();

        enemy.Relax( true ) ;
		enemy.runAI = true;
		
		GameCamera.instance.followToPlayer = true;
		InputManager.instance.inputEnabled = true;
	}
	
	public	override	void	OnLeaveState()
	{
		base.OnLeaveState();
		
		if ( null != dead ) {
			dead.gameObject.SetActiveRecursively( false );
		}
	}
}
