/*
 * Holds the GuardOn animation and faces the opponent while look-at is active; only a new guard
 * action can cancel it.
 */
using UnityEngine;

public class GuardState : AthleteState
{
  public GuardState (Athlete athlete, int ID) : base (athlete, ID) { }

  public override void OnEnterState()
  {
    _athlete.PlayAnim("GuardOn", 1.0f);
  }

  public override void Update()
  {
    if(_athlete.activeLookAt)
    {
      Athlete opponent = GameManager.instance.GetOpponent(_athlete);
      _athlete.LookAt(opponent.TM.position);
    }
  }

  public override bool CanCancel(int cancelActionID) { return (cancelActionID == (int)Athlete.NewActionID.GUARD); }
}
