/*
 * Plays GuardOff. After the clip length has passed, Update asks for the next action on every frame
 * until the state changes, and it faces the opponent while look-at is active. Any action may
 * cancel it.
 */
using UnityEngine;

public class GuardOffState : AthleteState
{
  protected float _enterTime;
  protected float _leaveTime;

  public GuardOffState (Athlete athlete, int ID) : base (athlete, ID) { }

  public override float GetEventTime() { return _leaveTime; }

  public override void OnEnterState()
  {
    string animName = "GuardOff";
    _enterTime = Time.time;
    _leaveTime = Time.time + _athlete.GetAnimationClipLength(animName);

    _athlete.PlayAnim(animName, 1.0f);
  }

  public override void Update()
  {
    if(Time.time > _leaveTime)
    {
      _athlete.DoNextAction();
    }

    if(_athlete.activeLookAt)
    {
      Athlete opponent = GameManager.instance.GetOpponent(_athlete);
      _athlete.LookAt(opponent.TM.position);
    }
  }

  public override bool CanCancel(int cancelActionID) { return true; }
}
