/*
 * Idle stance that moves the athlete while the game is fighting and the opponent is idle or
 * guarding. It keeps the squared distance between 0.02 and 0.03: it backs off when too close and
 * steps in when too far. Otherwise it picks a random direction every 3 seconds, always at a random
 * speed up to _maxSpeed. A step that would leave the ring is dropped.
 */
using UnityEngine;

public class IdleState : AthleteState
{
  public enum SubState
  {
    STOP,
    MOVE_FRONT,
    MOVE_BACK,
    MOVE_RANDOM
  }

  protected IdleState.SubState _curSubState;
  protected Vector3 _moveDir = Vector3.zero;
  protected float _moveSpeed = 0.0f;
  protected float _moveDirChangeInterval = 3.0f;
  /// <summary>
  /// Far in the past, so the first random direction is picked at once.
  /// </summary>
  protected float _lastMoveDirChangeTime = -10000.0f;
  protected float _maxSpeed = 0.1f;

  protected float _sqrMinDist = 0.02f;
  protected float _sqrMaxDist = 0.03f;

  protected float _minX = -0.28f;
  protected float _maxX = 0.28f;

  protected float _minZ = -0.28f;
  protected float _maxZ = 0.28f;

  public IdleState (Athlete athlete, int ID) : base (athlete, ID) { }

  public override void OnEnterState()
  {
    string animName = "Idle";
    _athlete.PlayAnim(animName);
		// Starts the idle loop at a random normalized time.
		_athlete.SetAnimTime(animName, Random.Range(0.0f, 1.0f), true);
  }

  protected void UpdateMovement(Athlete enemy)
  {
    if(false == GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING))
    {
      return;
    }

    // The parameter is replaced by a fresh opponent lookup.
    enemy = GameManager.instance.GetOpponent(_athlete);

    if(!enemy.CheckState(Athlete.StateID.IDLE) && !enemy.CheckState(Athlete.StateID.GUARD))
    {
      return;
    }

    Vector3 enemyPos = enemy.TM.position;
    Vector3 pos = _athlete.TM.position;

    Vector3 distVec = enemyPos - pos;
    float sqrDist = distVec.sqrMagnitude;

    if(sqrDist < _sqrMinDist)//too close
    {
      // Direction and speed are chosen once when the sub-state is entered and kept while it lasts.
      if(_curSubState != SubState.MOVE_BACK)
      {
        _moveDir = -distVec.normalized;
        _moveSpeed = Random.value * _maxSpeed;
        _curSubState = SubState.MOVE_BACK;
      }
    }
    else if(sqrDist > _sqrMaxDist)
    {
      if(_curSubState != SubState.MOVE_FRONT)
      {
        _moveDir = distVec.normalized;
        _moveSpeed = Random.value * _maxSpeed;
        _curSubState = SubState.MOVE_FRONT;
      }
    }
    else if(Time.time - _lastMoveDirChangeTime > _moveDirChangeInterval)
    {
      _curSubState = SubState.MOVE_RANDOM;
      // x and z each fall in -1..1 and are not normalized, so the actual speed also varies with
      // direction.
      _moveDir.x = Random.value*2.0f - 1.0f;
      _moveDir.z = Random.value*2.0f - 1.0f;
      _moveSpeed = Random.value * _maxSpeed;
      _lastMoveDirChangeTime = Time.time;
    }

    // Height is restored after the step, so only horizontal movement happens.
    float y = pos.y;
    pos += _moveDir * _moveSpeed * Time.deltaTime;
    pos.y = y;

    // A step outside the ring is dropped and the athlete stays in place.
    if(GameManager.instance.boundRing.Contains(pos))
    {
      _athlete.TM.position = pos;
    }
  }

  public override void Update()
  {
    Athlete enemy = GameManager.instance.GetOpponent(_athlete);    
    UpdateMovement(enemy);

    if(_athlete.activeLookAt)
    {
      _athlete.LookAt(enemy.TM.position);
    }
  }

  public override bool CanCancel(int cancelActionID) { return true; }
}
