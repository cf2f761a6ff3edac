/*
 * Holds five upgrade levels, health, stamina, jab, hook and uppercut, and exposes them by name, by
 * Type or by attack category. MENTAL and the mental property map to the stamina field, so the type
 * list and the fields line up one to one. Values are saved to and loaded from PlayerPrefsX as one
 * int array in Type order. Clone, Add and the + operator combine two sets field by field.
 */
using UnityEngine;

[System.Serializable]
public class StatUpgradeInfo
{
    public enum Type
    {
        HEALTH,
        MENTAL,
        JAB,
        HOOK,
        UPPERCUT,
        /// <summary>
        /// Counts the stats rather than naming one; loops over Type values rely on it being last.
        /// </summary>
        TOTAL_COUNT
    }

    public StatUpgradeInfo()
    {
        _Health     = 0;
        _Stamina    = 0;
        _Jab        = 0;
        _Hook       = 0;
        _Uppercut   = 0;
    }

    public StatUpgradeInfo(int health, int stamina, int jab, int hook, int uppercut)
    {
        _Health     = health;
        _Stamina    = stamina;
        _Jab        = jab;
        _Hook       = hook;
        _Uppercut   = uppercut;
    }

    public int jab
    {
        set
        {
            _Jab = value;
        }
        get
        {
            return _Jab;
        }
    }

    public int hook
    {
        set
        {
            _Hook = value;
        }
        get
        {
            return _Hook;
        }
    }

    public int uppercut
    {
        set
        {
            _Uppercut = value;
        }
        get
        {
            return _Uppercut;
        }
    }

    public int stamina
    {
        set
        {
            _Stamina = value;
        }
        get
        {
            return _Stamina;
        }
    }

    /// <summary>
    /// Reads and writes _Stamina, the same value as stamina.
    /// </summary>
    public int mental
    {
        set
        {
            _Stamina = value;
        }
        get
        {
            return _Stamina;
        }
    }

    public int health
    {
        set
        {
            _Health = value;
        }
        get
        {
            return _Health;
        }
    }

    public void RandomValues()
    {
        // Each stat is drawn separately from CommonAction.RandomValue between 0 and 100.
        health = CommonAction.RandomValue(0, 100);
        stamina = CommonAction.RandomValue(0, 100);
        jab = CommonAction.RandomValue(0, 100);
        hook = CommonAction.RandomValue(0, 100);
        uppercut = CommonAction.RandomValue(0, 100);
    }

    public static StatUpgradeInfo Random(int min, int max)
    {
        int health = CommonAction.RandomValue(min, max);
        int stamina = CommonAction.RandomValue(min, max);
        int jab = CommonAction.RandomValue(min, max);
        int hook = CommonAction.RandomValue(min, max);
        int upper = CommonAction.RandomValue(min, max);
        return new StatUpgradeInfo(health, stamina, jab, hook, upper);
    }

    public int GetValue(Type t)
    {
        switch (t)
        {
            case Type.HEALTH:
                return health;

            case Type.MENTAL:
                return stamina;

            case Type.JAB:
                return jab;

            case Type.HOOK:
                return hook;

            case Type.UPPERCUT:
                return uppercut;
        }
        // TOTAL_COUNT or any value outside the enum reads as 0.
        return 0;
    }

    public int GetValue(AttackAttribute.eCategory type)
    {
        switch (type)
        {
            case AttackAttribute.eCategory.JAB:
                return jab;

            case AttackAttribute.eCategory.HOOK:
                return hook;

            case AttackAttribute.eCategory.UPPERCUT:
                return uppercut;
        }
        // Categories other than the three punches read as 0.
        return 0;
    }

    /// <summary>
    /// Values outside the five types are ignored.
    /// </summary>
    public void SetValue(Type t, int v)
    {
        switch (t)
        {
            case Type.HEALTH:
                health = v;
                break;

            case Type.MENTAL:
                stamina = v;
                break;

            case Type.JAB:
                jab = v;
                break;

            case Type.HOOK:
                hook = v;
                break;

            case Type.UPPERCUT:
                uppercut = v;
                break;
        }
    }

    public int GetTotalPoint()
    {
        // Sums all five: 10, 20, 30, 40 and 50 give 150.
        int count = (int)Type.TOTAL_COUNT;
        int total = 0;
        for (int i = 0; i < count; i++)
        {
            total += GetValue((Type)i);
        }
        return total;
    }

    protected int[] ToIntArray()
    {
        // Array order is HEALTH, MENTAL, JAB, HOOK, UPPERCUT: health 10, stamina 20, jab 30, hook
        // 40, uppercut 50 become [10, 20, 30, 40, 50].
        int count = (int)Type.TOTAL_COUNT;
        int[] values = new int[count];
        for (int i = 0; i < count; i++)
        {
            values[i] = GetValue((Type)i);
        }
        return values;
    }

    public void Save(string keyRoot)
    {
        int[] upgrades = ToIntArray();
        // A keyRoot of "Player" writes key "Player/Upgrades"; Delete and Load build the same key.
        PlayerPrefsX.SetIntArray(keyRoot + "/" + keyValues, upgrades);
    }

    public static void Delete(string keyRoot)
    {
        PlayerPrefsX.DeleteKey(string.Format("{0}/{1}", keyRoot, keyValues));
    }

    public void Load(string keyRoot)
    {
        int[] upgrades = PlayerPrefsX.GetIntArray(keyRoot + "/" + keyValues);

        // Values are applied by position; a shorter array leaves later stats as they were, and
        // entries past the fifth match no type and are dropped.
        for (int i = 0; i < upgrades.Length; i++)
        {
            SetValue((Type)i, upgrades[i]);
        }
    }

    public StatUpgradeInfo Clone()
    {
        // All fields are ints, so the shallow copy is fully independent of this object.
        return (StatUpgradeInfo)this.MemberwiseClone();
    }

    public override string ToString()
    {
        return string.Format("[StatUpgradeInfo: jab={0}, hook={1}, uppercut={2}, stamina={3}, health={4}]", jab, hook, uppercut, stamina, health);
    }

    /// <summary>
    /// Field-by-field equality; Equals and == are not overridden here, so they still compare
    /// references.
    /// </summary>
    public bool Compare(StatUpgradeInfo info)
    {
        if (info.jab != jab)
        {
            return false;
        }
        if (info.hook != hook)
        {
            return false;
        }
        if (info.uppercut != uppercut)
        {
            return false;
        }
        if (info.health != health)
        {
            return false;
        }
        if (info.stamina != stamina)
        {
            return false;
        }
        return true;
    }

    public void Add(StatUpgradeInfo add)
    {
        jab += add.jab;
        hook += add.hook;
        uppercut += add.uppercut;
        health += add.health;
        // mental maps to stamina, so this adds the other set's stamina.
        mental += add.mental;
    }

    public static StatUpgradeInfo operator +(StatUpgradeInfo c1, StatUpgradeInfo c2)
    {
        // Cloning first leaves c1 unchanged: health 1 plus health 2 gives a new set with health 3.
        StatUpgradeInfo result = c1.Clone();
        result.Add(c2);
        return result;
    }

    protected static string     keyValues = "Upgrades";

    public int                  _Jab;
    public int                  _Hook;
    public int                  _Uppercut;
    public int                  _Stamina;
    public int                  _Health;
}
