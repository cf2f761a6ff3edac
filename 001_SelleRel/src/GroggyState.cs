/*
 * Plays the groggy animation and effect; once the athlete is no longer groggy, it forces Idle and
 * resumes the next action.
 */
using UnityEngine;

public class GroggyState : AthleteState
{
  public GroggyState (Athlete athlete, int ID) : base (athlete, ID) { }

  public override void OnEnterState()
  {
    _athlete.PlayAnim("Groggy");
    _athlete.ShowGroggyEffect(true);
  }

  
  public override void Update()
  {
    if(_athlete.groggy)
    {
      return;
    }
    
    _athlete.StateInputForce(Athlete.StateID.IDLE);
    _athlete.DoNextAction();
  }
}
