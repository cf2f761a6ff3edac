/// <summary>
/// Base class for athlete skills, with do-nothing virtual hooks for level, activation, per-frame
/// update and going down. Create maps a skill attribute to a class: REGENERATION passives become
/// Regeneration and SUPER_ARMOR mega punches become SuperArmor.
/// </summary>
public class SkillBase
{
    public SkillBase(Athlete athlete)
    {
        _athlete = athlete;
    }

    public virtual bool enabled
    {
        set;
        get;
    }

    public virtual void SetLevel(int level)
    {}

    public virtual void Activate(bool activate)
    {}

    public virtual void Update()
    {}

    public static SkillBase Create(SkillAttribute attr, Athlete athlete)
    {
        if (attr.type == eSkillType.PASSIVE)
        {
            switch (attr._PassiveType)
            {
                case ePassiveSkillType.REGENERATION:
                    return new Regeneration(athlete);
            }
        }
        else if (attr.type == eSkillType.MEGAPUNCH)
        {
            MegaPunchData data = Constants.instance.GetMegaPunchData(attr.megapunchID);
            if (data == null)
            {
                return null;
            }

            switch (data.type)
            {
                case MegaPunchData.eMegaPunchType.SUPER_ARMOR:
                    return new SuperArmor(athlete);
            }
        }
        // Other passive or mega punch types, and unknown mega punch ids, yield null.
        return null;
    }

    public virtual void OnDown()
    {}

    protected Athlete     _athlete;
}
