/// <summary>
/// Base state for a fighter; defaults allow no cancel, allow reserving actions, and report no
/// pending event.
/// </summary>
public class AthleteState : State
{
	protected Athlete _athlete;

	public AthleteState (Athlete athlete, int ID) : base (athlete.stateMachine, ID) 
	{ 
    _athlete = athlete; 
  }

  public virtual bool IsFinished() { return false; }
  public virtual bool CanCancel(int cancelActionID) { return false; }  
  public virtual bool CanReserve(int actionID) { return true; }
  public virtual float GetLeftTime() { return 0.0f; }
  public virtual float GetEventTime() { return float.MaxValue; }
  public virtual void AdjustStateTime(float elapsed) { }
  public virtual void OnPaused(float duration) { }
}
