/*
 * Reacts to the opponent's current attack. It plays the hit animation scaled by this athlete's
 * attack speed for that attack's category and, when the time runs out, moves to Groggy or to a
 * forced Idle with the next action.
 */
using UnityEngine;

public class HitState : AthleteState
{
  protected float _enterTime;
  protected float _leaveTime;

  public HitState (Athlete athlete, int ID) : base (athlete, ID) { }

  public override float GetEventTime() { return _leaveTime; }

  public override void OnEnterState()
  {
    Athlete attacker = GameManager.instance.GetOpponent(_athlete);
    AttackAttribute attack = attacker.curAttack;
    string hitAnimName = attack._HitAnim.name;
		float attackSpeed = _athlete.GetAttackSpeed(attack._Category);
		// With attackSpeed 2 and hitAnimTime 0.6, the reaction lasts 0.3 s and its animation runs
		// twice as fast.
		float animSpeed = attack.hitAnimSpeed * attackSpeed;
		float animTime = attack.hitAnimTime / attackSpeed;
		
    _enterTime = Time.time;
    _leaveTime = _enterTime + animTime;
    _athlete.PlayAnim(hitAnimName, animSpeed);

    _athlete.Cry(animTime);

    _athlete.OnGetHit();
    attacker.OnHit();
  }

  public override void Update()
  {
    if(Time.time < _leaveTime)
    {
      return;
    }

    if(_athlete.groggy)
    {
      _athlete.StateInput(Athlete.StateID.GROGGY);
    }
    else
    {
      _athlete.StateInputForce(Athlete.StateID.IDLE);
      _athlete.DoNextAction();
    }
  }

  /// <summary>
  /// A new hit may restart the reaction unless the athlete is groggy.
  /// </summary>
  public override bool CanCancel(int cancelActionID) { return (cancelActionID == (int)Athlete.NewActionID.HIT && !_athlete.groggy); }
  public override float GetLeftTime() { return Mathf.Max(0.0f, _leaveTime - Time.time); }

  public override void OnPaused(float duration)
  {
    // Only a pending end time is pushed back, so the remaining reaction time survives a pause.
    if(_leaveTime > Time.time)
    {
      _leaveTime += duration;
    }
  }
}
