/*
 * Describes one attack as serialized data: the frame window in which it can hit, the action it
 * performs, enemy actions it can hit or is weak to, and its own actions that may cancel it. The
 * three lookups scan their arrays, so order and duplicates don't matter. GetRandomCombo picks from
 * a combo list that Start empties.
 */
using System.Collections.Generic;

[System.Serializable]
public class AttackStats
{
    public float hitTime
    {
        get
        {
            // Frames become seconds at 30 per second, so a begin frame of 15 gives 0.5.
            return _HitBeginFrame / 30.0f;
        }
    }

    public float cancelTime
    {
        get
        {
            return _HitEndFrame / 30.0f;
        }
    }

    public Athlete.ActionID attackType
    {
        get
        {
            return _Type;
        }
    }

    public void Start()
    {
        _Combos.Clear();
    }

    public bool CanHit(Athlete.ActionID enemyAction)
    {
        for (int i = 0; i < _Hitables.Length; i++)
        {
            if (_Hitables[i] == enemyAction)
            {
                return true;
            }
        }
        return false;
    }

    public bool CanCancel(Athlete.ActionID myAction)
    {
        for (int i = 0; i < _Cancels.Length; i++)
        {
            if (_Cancels[i] == myAction)
            {
                return true;
            }
        }
        return false;
    }

    public Athlete.ActionID GetRandomCombo()
    {
        // With no combos the caller gets IDLE; with exactly one, no random draw is made.
        if (_Combos.Count == 0)
        {
            return Athlete.ActionID.IDLE;
        }

        if (_Combos.Count == 1)
        {
            return _Combos[0];
        }

        int index = CommonAction.RandomValue(0, _Combos.Count - 1);
        return _Combos[index];
    }

    public bool IsWeak(Athlete.ActionID enemyAction)
    {
        for (int i = 0; i < _Weaks.Length; i++)
        {
            if (_Weaks[i] == enemyAction)
            {
                return true;
            }
        }
        return false;
    }

    public int                      _HitBeginFrame;
    public int                      _HitEndFrame;
    public Athlete.ActionID         _Type;
    public Athlete.ActionID[]       _Hitables = null;
    public Athlete.ActionID[]       _Cancels = null;
    public Athlete.ActionID[]       _Weaks = null;
    protected List<Athlete.ActionID> _Combos = new List<Athlete.ActionID>();
}
