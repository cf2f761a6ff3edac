/*
 * Keeps one match's statistics for a boxer: attacks thrown per category, results per category and
 * result type, counts of downs and groggy states, the longest combo and the result that put the
 * target down. Reset zeroes everything between matches, and the On methods are fed as events
 * happen. SaveMatchRecord adds this match's landed hits to the running totals kept in SaveData.
 */
using UnityEngine;

public class MatchRecord
{
    /// <summary>
    /// Array sizes come from the COUNT and END enum markers, so new enum values before them
    /// widen the records automatically.
    /// </summary>
    static readonly int NUM_ATTACK_TYPE = (int)AttackAttribute.eCategory.COUNT;
    static readonly int NUM_ATTACK_RESULT_TYPE = (int)NewAttackResult.eResult.END;
    static readonly int NUM_ACTION_TYPE = (int)Athlete.NewActionID.COUNT;

    public int down
    {
        get
        {
            return _actions[(int)Athlete.NewActionID.DOWN];
        }
    }

    public int groggy
    {
        get
        {
            return _actions[(int)Athlete.NewActionID.GROGGY];
        }
    }

    public int combo
    {
        get
        {
            return _combo;
        }
    }

    public NewAttackResult finish
    {
        get
        {
            return _finish;
        }
    }

    public void Reset()
    {
        // Reset hits
        for (int i = 0; i < NUM_ATTACK_TYPE; i++)
        {
            for (int j = 0; j < NUM_ATTACK_RESULT_TYPE; j++)
            {
                _hits[i, j] = 0;
            }
            // Throw counts share the category loop since both arrays have NUM_ATTACK_TYPE rows.
            _attacks[i] = 0;
        }

        // Reset actions
        for (int i = 0; i < NUM_ACTION_TYPE; i++)
        {
            _actions[i] = 0;
        }

        _combo = 0;
        // No finishing result until one is recorded.
        _finish = null;
    }

    public void OnAttack(AttackAttribute attack)
    {
        if (attack == null)
        {
            return;
        }

        int category = (int)attack.category;
        // Unlike OnAttackResult, the category is used as an index without a range check.
        _attacks[category]++;
    }

    protected void IncreaseActionCount(Athlete.NewActionID action)
    {
        _actions[(int)action]++;
    }

    public void OnAttackResult(NewAttackResult result)
    {
        int category = (int)result.attack.category;
        int type = (int)result.result;

        if (category < 0 || type < 0 || category >= NUM_ATTACK_TYPE || type >= NUM_ATTACK_RESULT_TYPE)
        {
            return;
        }

        _hits[category, type]++;

        // Each result that leaves the target down replaces the earlier one, so the last such
        // result is kept as the finish.
        if (result.target.down)
        {
            _finish = result;
        }
    }

    public void OnDown()
    {
        IncreaseActionCount(Athlete.NewActionID.DOWN);
    }

    public void OnGroggy()
    {
        IncreaseActionCount(Athlete.NewActionID.GROGGY);
    }

    public void OnCombo(int count)
    {
        // Keeps the longest streak: reports of 3, 5 and 2 leave 5.
        _combo = Mathf.Max(_combo, count);
    }

    public int GetActionCount(Athlete.NewActionID action)
    {
        return _actions[(int)action];
    }

    public int GetAttackCount(int type)
    {
        return _attacks[type];
    }

    public void SaveMatchRecord()
    {
        for (AttackAttribute.eCategory i = AttackAttribute.eCategory.JAB; i < AttackAttribute.eCategory.COUNT; i++)
        {
            // Totals are keyed by the category's enum name, such as JAB; a saved 40 plus 7 landed
            // this match stores 47.
            int totalRecord = SaveData.GetHitCount(i.ToString());
            totalRecord += GetHitCount(i);
            SaveData.SetHitCount(i.ToString(), totalRecord);
        }
    }

    /// <summary>
    /// Only HIT and COUNTER (the power hit) count as landed; every other result type is left out.
    /// </summary>
    public int GetHitCount(AttackAttribute.eCategory type)
    {
        int index = (int)type;
        if (_hits == null || index >= _hits.Length)
        {
            return 0;
        }

        int hit = 0;
        const int HIT             = (int)NewAttackResult.eResult.HIT;
        const int POWER_HIT        = (int)NewAttackResult.eResult.COUNTER;

        // Example: 4 HIT and 2 COUNTER jabs give 6; MISS entries don't count.
        hit += _hits[index, HIT];
        hit += _hits[index, POWER_HIT];

        return hit;
    }

    public override string ToString()
    {
        string records = string.Empty;
        // One line per result type, starting at MISS, with jab, hook and uppercut counts.
        for (NewAttackResult.eResult i = NewAttackResult.eResult.MISS; (int)i < NUM_ATTACK_RESULT_TYPE; i++)
        {
            records += string.Format("{0} : Jab({1}), Hook({2}), Uppercut({3})\n", i, _hits[(int)AttackAttribute.eCategory.JAB, (int)i], _hits[(int)AttackAttribute.eCategory.HOOK, (int)i], _hits[(int)AttackAttribute.eCategory.UPPERCUT, (int)i]);
        }
        return records;
    }

    protected NewAttackResult               _finish;
    protected int                           _combo;
    /// <summary>
    /// Indexed by attack category, then result type.
    /// </summary>
    protected int[,]                        _hits = new int[NUM_ATTACK_TYPE, NUM_ATTACK_RESULT_TYPE];

    protected int[]                         _attacks = new int[NUM_ATTACK_TYPE];
    /// <summary>
    /// Indexed by Athlete.NewActionID; only DOWN and GROGGY are counted here.
    /// </summary>
    protected int[]                         _actions = new int[NUM_ACTION_TYPE];
}
