/*
 * Handles a knockdown: plays the down animation chosen by the game mode, slides the athlete a
 * short way back from the opponent, and asks the GameManager for a countdown once that animation
 * ends. Both the slide and the countdown request run in Update against Time.time.
 */
using UnityEngine;

public class DownState : AthleteState
{
  protected float _enterTime;
  protected float _countDownStartTime;

  protected bool _updatePos;
  protected Vector3 _startPos;
  protected Vector3 _endPos;
  protected float _distance = 0.15f;
  protected float _duration = 0.1f;

  public DownState (Athlete athlete, int ID) : base (athlete, ID) { }

  public override void OnEnterState()
  {
    Athlete opponent = GameManager.instance.GetOpponent(_athlete);

		string animName = GameManager.instance.curGameMode.GetDownAnimName(opponent);

		float downAnimTime = _athlete.GetAnimationClipLength(animName);
    _enterTime = Time.time;
    // The countdown is due when the down clip ends; Update later sets this to 0 to mark the
    // request as made.
    _countDownStartTime = _enterTime + downAnimTime;

    _athlete.Groggy(0.0f);
    _athlete.ShowGroggyEffect(false);

		_athlete.PlayAnim(animName, 1.0f);
    _athlete.Cry(float.MaxValue);

    AdjustPosition();

    GameManager.instance.OnDown(_athlete);
  }

  public override void Update()
  {
    // The zero check makes sure TryToCountdown is called only once per knockdown.
    if(Time.time > _countDownStartTime && _countDownStartTime != 0.0f)
    {
      GameManager.instance.TryToCountdown(_athlete);
      _countDownStartTime = 0.0f;
    }

    UpdatePosition();
  }

  protected void AdjustPosition()
  {
    Athlete opponent = GameManager.instance.GetOpponent(_athlete);
    Vector3 opPos = opponent.TM.position;
    _startPos = _athlete.TM.position;
    Vector3 dir = _startPos - opPos;
    dir.Normalize();
    // The target is _distance (0.15) from the opponent along the line from the opponent to the
    // athlete.
    _endPos = opPos + dir * _distance;

    // If that point is outside the ring, the target is recomputed from the hit distance t of a ray
    // from the opponent.
    if(!GameManager.instance.boundRing.Contains(_endPos))
    { 
      float t = 0.0f;
      GameManager.instance.boundRing.IntersectRay(new Ray(opPos, dir), out t);
      _endPos = opPos - dir * t;
    }

    _updatePos = true;
  }

  protected void UpdatePosition()
  {
    if(!_updatePos)
    {
      return;
    }

    // 0.05 s after entering, with _duration 0.1, t is 0.5, so the athlete is halfway; once t
    // reaches 1 the slide stops.
    float t = Mathf.Clamp01((Time.time - _enterTime) / _duration);  
    _athlete.TM.position = Vector3.Lerp(_startPos, _endPos, t);
    if(1.0 <= t)
    {   
      _updatePos = false;    
    }
  } 

  public override bool CanReserve(int actionID) { return false; }
}
