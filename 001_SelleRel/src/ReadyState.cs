/*
 * Waits for the length of the current animation clip, then calls Relax(true) on every frame until
 * the state changes.
 */
using UnityEngine;

public class ReadyState : AthleteState
{
  protected float _leaveTime;
  public ReadyState (Athlete athlete, int ID) : base (athlete, ID) { }

  public override void OnEnterState()
  {
    float readyAnimTime = _athlete.GetAnimationClipLength(_athlete.curAnimName);
    _leaveTime = Time.time + readyAnimTime;
  }

  // force idle state until ready anim end
  public override void Update()
  {
    if(Time.time > _leaveTime)
    {
      _athlete.Relax(true);
    }
  }
}
