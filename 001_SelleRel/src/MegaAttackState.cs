/*
 * Attack variant that tells the athlete when the mega punch ends and cannot be cancelled by
 * weaving to either side or by guarding; all other actions follow AttackState.
 */
using UnityEngine;

public class MegaAttackState : AttackState
{
  public MegaAttackState (Athlete athlete, int ID) : base (athlete, ID) { }

  public override void OnLeaveState()
  {
    base.OnLeaveState();

    _athlete.OnMegaPunchEnd();
  }

  public override bool CanCancel(int cancelActionID)
  {
    switch((Athlete.NewActionID)cancelActionID)
    {
      case Athlete.NewActionID.WEAVING_L:
      case Athlete.NewActionID.WEAVING_R:
      case Athlete.NewActionID.GUARD:
        return false;
    }
    
    return base.CanCancel(cancelActionID);
  }
}
