/*
 * Sets a tired stance from the saved condition, scaled to 0..1. It picks the first ExhaustStep
 * whose threshold is above it, once for the body animation and once for the facial expression, and
 * clears the expression when the state ends.
 */
using UnityEngine;

[System.Serializable]
public class ExhaustStep
{
	public float condition;
	public string animation;
}

public class ExhaustedState : AthleteState
{
  public ExhaustedState (Athlete athlete, int ID) : base (athlete, ID) { }

  public override void OnEnterState()
  {
		float cond = SaveData.GetCondition()/100.0f;
		string animation = "Idle";
		foreach(ExhaustStep step in Constants.instance.exhaustAnimation)
		{
			// List order matters: with cond 0.3 and steps at 0.2 then 0.5, the 0.5 step is used.
			if(cond < step.condition)
			{
				animation = step.animation;
				break;
			}
		}
		if(animation.Length > 0 && !_athlete.IsPlaying(animation))
		{
    _athlete.PlayAnim(animation);
		}
	
		animation = string.Empty;
		foreach(ExhaustStep step in Constants.instance.exhaustExpression)
		{
			if(cond < step.condition)
			{
				animation = step.animation;
				break;
			}
		}
		_athlete.Expression(animation, (animation.Length>0) ? float.MaxValue : 0.0f);
  }

  public override void OnLeaveState()
  {
    _athlete.Expression(string.Empty, 0.0f);
  }
}
