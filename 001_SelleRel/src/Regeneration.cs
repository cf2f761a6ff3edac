/*
 * A passive skill that periodically restores an athlete's DP during fights. Update counts down a
 * level-based interval in round time; when it runs out, it adds a fixed amount capped at current
 * HP and restarts the interval. Going down restarts it too.
 */
using UnityEngine;

public class Regeneration : SkillBase
{
    public Regeneration(Athlete athlete) : base (athlete)
    {}

    public override void SetLevel(int level)
    {
        _point = GameEventHandler.CalcRegenerationPoint(level);
        _timeTerm = GameEventHandler.CalcRegenerationTerm(level);
    }

    public override void Update()
    {
        if (GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING) == false)
        {
            return;
        }

        float currentTime = GameManager.instance.elapsedRoundTime;

        // Round time lower than the last reading means a new round; resync and restart the
        // interval without healing.
        if (_lastUpdatedTime > currentTime)
        {
            _lastUpdatedTime = currentTime;
            Reset();
            return;
        }

        float deltaTime = currentTime - _lastUpdatedTime;
        _leftTime -= deltaTime;

        _lastUpdatedTime = currentTime;
        if (_leftTime > 0.0f)
        {
            return;
        }

        Recover();
        // Any overshoot past zero is dropped: with 0.1 s left, a 0.2 s step heals once and
        // restarts at the full term.
        Reset();
    }

    protected void Reset()
    {
        _leftTime = _timeTerm;
    }

    protected void Recover()
    {
        _athlete.curDP = Mathf.Clamp(_athlete.curDP + _point, 0.0f, _athlete.curHP);
        GUIEventHandler.instance.UpdateHealthGauge(_athlete);
    }

    public override void OnDown()
    {
        Reset();
    }

    protected float     _lastUpdatedTime;
    protected float     _leftTime;
    protected float     _point = 1.0f;          // + hit point per interval
    protected float     _timeTerm = 5.0f;       // interval time
}
