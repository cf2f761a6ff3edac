/*
 * A mega punch skill that gives the athlete armor for a limited time. Activate(true) starts it for
 * the duration set by SetLevel, relaxes the athlete and clears its mega punch flag;
 * Activate(float) starts it for a given time without touching the athlete. Update counts down in
 * match time and switches it off at zero, and going down ends it at once.
 */
using UnityEngine;

public class SuperArmor : SkillBase
{
    protected float                        _duration;
    protected float                        _leftTime;
    protected bool                         _enabled;
    protected float                        lastUpdateTime;

    public SuperArmor(Athlete athlete) : base (athlete)
    {
        _leftTime = 0.0f;
    }

    public override bool enabled
    {
        get
        {
            return _enabled;
        }
    }

    public override void Activate(bool activate)
    {
        if (activate == true)
        {
            _enabled = true;
            _athlete.Relax(true);
            _leftTime = _duration;
            _athlete.megaPunch = false;
        }
        else
        {
            _enabled = false;
            _leftTime = 0.0f;
        }

        // Restarting the clock here makes Update's first step measure from this call, not from an
        // older reading.
        lastUpdateTime = GameManager.instance.elapsedMatchTime;
        GUIEventHandler.instance.ShowSuperArmorGauge(_athlete, _enabled);
    }

    public void Activate(float duration)
    {
        _leftTime = duration;
        // A duration of zero or less switches the armor off.
        _enabled = duration > 0.0f;

        lastUpdateTime = GameManager.instance.elapsedMatchTime;
        GUIEventHandler.instance.ShowSuperArmorGauge(_athlete, _enabled);
    }

    public override void Update()
    {
        if (enabled == false)
        {
            return;
        }

        float currentTime = GameManager.instance.elapsedMatchTime;
        float deltaTime = currentTime - lastUpdateTime;

        _leftTime = Mathf.Max(0.0f, _leftTime - deltaTime);
        if (_leftTime <= 0.0f)
        {
            Activate(false);
        }

        lastUpdateTime = currentTime;
    }

    public override void OnDown()
    {
        Activate(false);
    }

    public override void SetLevel(int level)
    {
        _duration = GameEventHandler.CalcSuperArmorTime(level);
    }
}
