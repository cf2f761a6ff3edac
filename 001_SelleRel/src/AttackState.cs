/*
 * Runs one attack of an athlete on a timer. On entry it turns the current attack's hit, cancel and
 * total times, divided by the attack speed, into absolute timestamps. Update then compares
 * Time.time against them: it tries the hit once, starts a queued action once after cancel time,
 * and moves to the next action after leave time. Pauses and time adjustments shift these stored
 * timestamps.
 */
using UnityEngine;

public class AttackState : AthleteState
{
    protected bool _tryHit;
    protected bool _tryCancel;
    protected float _enterTime;
    protected float _hitTime;
    protected float _cancelTime;
    protected float _leaveTime;
    protected AttackStats _curAttack;
    protected string _animName;
    protected AttackAttribute curAttack;
    public AttackState(Athlete athlete, int ID) : base(athlete, ID) { }
    public float cancelTime { get { return _cancelTime; } }
    public float hitTime { get { return _hitTime; } }

    // Pause!
    public override void OnPaused(float duration)
    {
        // Only timestamps still in the future are pushed back by the pause length; ones already
        // passed stay in the past.
        if (_hitTime > Time.time)
            _hitTime +=duration;
        if (_cancelTime > Time.time)
            _cancelTime += duration;
        if (_leaveTime > Time.time)
            _leaveTime += duration;
    }

    public override float GetEventTime()
    {
        // Before the hit is tried the next event is the hit; after it, the end of the attack.
        if (_tryHit)
            return _leaveTime;
        return _hitTime;
    }

    public override void AdjustStateTime(float elapsed)
    {
        _enterTime -= elapsed;
        _hitTime -= elapsed;
        _cancelTime -= elapsed;
        _leaveTime -= elapsed;

        // Normalized progress, e.g. entered 0.2 s ago with 0.8 s in total gives 0.25 for the
        // animation.
        float t = (Time.time - _enterTime) / (_leaveTime - _enterTime);
        _athlete.SetAnimTime(_animName, t, true);
    }

    public override void OnEnterState()
    {
        _tryHit = false;
        _tryCancel = false;
        curAttack = _athlete.curAttack;
        float speed = 1f;
        // During the MEGA_PUNCH game state the speed stays at 1.
        if (!GameManager.instance.CheckGameState(GameManager.GameStateID.MEGA_PUNCH))
            speed = _athlete.GetAttackSpeed(curAttack._Category);
        // Example: speed 2 with an animation time scale of 0.5 plays the animation at 4.
        float animSpeed = speed / curAttack._AnimTimeScale;
        _animName = curAttack._Anim.name;
        _enterTime = Time.time;
        // A hit time of 0.3 at speed 1.5 lands 0.2 s after entry.
        _hitTime = _enterTime + curAttack.hitTime / speed;
        _cancelTime = _enterTime + curAttack.cancelTime / speed;
        _leaveTime = _enterTime + curAttack.totalTime / speed;
        _athlete.PlayAnim(_animName,animSpeed);
        GameManager.instance.curGameMode.OnAttackBegin(_athlete);
    }

    public override void OnLeaveState()
    {
        GameManager.instance.OnLeaveAttackState(_athlete);
    }

    public override void Update()
    {
        // The end is checked first, so an expired attack returns before any hit or cancel check
        // that frame.
        if (Time.time > _leaveTime)
        {
            GameManager.instance.OnAttackEnd(_athlete);
            _athlete.DoNextAction();
            _athlete.ResumeAnim();
            return;
        }

        if (!_tryHit)
        {
            if (Time.time > _hitTime)
            {
                _tryHit = true;
                GameManager.instance.curGameMode.TryToHit(_athlete);
            }
        }

        if (!_tryCancel)
        {
            if (Time.time > _cancelTime)
            {
                _tryCancel = true;
                // The attack is cut short only when an action is queued.
                if (_athlete.reservedActionCount !=0)
                    _athlete.DoNextAction();
            }
        }
    }

    public override bool IsFinished()
    {
        return Time.time >= _leaveTime;
    }

    public override bool CanCancel(int cancelActionID)
    {
        Athlete.NewActionID id = (Athlete.NewActionID)cancelActionID;
        switch(id){
        case Athlete.NewActionID.WEAVING_L:
        case Athlete.NewActionID.WEAVING_R:
            return true;
        case Athlete.NewActionID.GUARD:
            return _athlete.fastBlocking;
        case Athlete.NewActionID.MEGAPUNCH:
            return true;
        default:
            // Other actions are allowed only after cancel time, and only if the attack lets them
            // be reserved.
            if (Time.time > _cancelTime)
            {
                return curAttack.CanReserve(id);
            }
            return false;
        }

    }

    public override bool CanReserve(int actionID)
    {
        Athlete.NewActionID id = (Athlete.NewActionID)actionID;
        return curAttack.CanReserve(id);
    }

    public override float GetLeftTime()
    {
        // Clamped so the value is zero once the attack has ended.
        return Mathf.Max(0f, _leaveTime - Time.time);
    }
}
