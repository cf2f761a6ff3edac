using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill table (_skills, filled in the inspector): puts skills on athletes, plays shop previews
/// and queues skills whose stat requirements the player has newly met.
/// </summary>
public class SkillManager : MonoBehaviour
{
	public SkillAttribute[] _skills;

	protected Queue<SkillAttribute> _unlocked = new Queue<SkillAttribute>();

	public SkillAttribute[] megapunches
	{
		get
		{
			List<SkillAttribute> list = new List<SkillAttribute>();
			foreach (SkillAttribute skill in _skills)
			{
				if (eSkillType.MEGAPUNCH == skill.type)
				{
					list.Add(skill);
				}
			}
			return list.ToArray();
		}
	}

	/// <summary>
	/// Sum of the saved levels of all skills.
	/// </summary>
	public int totalLevel
	{
		get
		{
			int total = 0;
			foreach (SkillAttribute skill in _skills)
			{
				total += SaveData.GetSkillLevel(skill.id);
			}
			return total;
		}
	}

	/// <summary>
	/// Null for an unknown ID, -1 included.
	/// </summary>
	public SkillAttribute GetSkillAttribute(int skillID)
	{
		foreach (SkillAttribute skill in _skills)
		{
			if (skill.id == skillID)
			{
				return skill;
			}
		}
		return null;
	}

	/// <summary>
	/// Gives the athlete the skill at level; level 0 (not learned) gives nothing. Every mega punch
	/// applied replaces the one before, so only the chosen one should be passed.
	/// </summary>
	public void Apply(Athlete athlete, int skillID, int level)
	{
		SkillAttribute skill = GetSkillAttribute(skillID);
		if (null == skill || level <= 0)
		{
			return;
		}

		switch (skill.type)
		{
		case eSkillType.PASSIVE:
			switch (skill._PassiveType)
			{
			case ePassiveSkillType.EARLY_RAGE:
				athlete.ragePoint += GameEventHandler.CalcEarlyRagePoint(level);
				athlete.rageTimeExtra = GameEventHandler.CalcRageTime(level, skill.maxLevel);
				break;
			case ePassiveSkillType.REGENERATION:
				athlete.EnableUpdateSkill(skill, level);
				break;
			case ePassiveSkillType.SPEED_JAB:
				athlete.SetAttackSpeed(AttackAttribute.eCategory.JAB, level);
				break;
			case ePassiveSkillType.SPEED_HOOK:
				athlete.SetAttackSpeed(AttackAttribute.eCategory.HOOK, level);
				break;
			case ePassiveSkillType.SPEED_UPPERCUT:
				athlete.SetAttackSpeed(AttackAttribute.eCategory.UPPERCUT, level);
				break;
			}
			break;
		case eSkillType.ACTIVE:
			athlete.AddExtraAttack(skill._ExtraAttack, level, skill._Chance);
			break;
		case eSkillType.BASICS:
			if (eBasicSkillType.FEINTING == skill._BasicType)
			{
				athlete.EnableFeint(true);
			}
			else
			{
				athlete.EnableFastBlocking(true);
			}
			break;
		case eSkillType.MEGAPUNCH:
			athlete.SetMegaPunch(skill, level);
			break;
		}
	}

	/// <summary>
	/// Makes the skill the saved mega punch and arms the athlete with it at its saved level.
	/// </summary>
	public void Select(Athlete athlete, int skillID)
	{
		SkillAttribute skill = GetSkillAttribute(skillID);
		if (null == skill)
		{
			return;
		}
		SaveData.SetMegaPunchSkill(skillID);
		athlete.SetMegaPunch(skill, SaveData.GetSkillLevel(skillID));
	}

	/// <summary>
	/// The player acts out the skill's _PreviewActions one after another; the shop panel stops it.
	/// </summary>
	public void Preview(SkillAttribute skill)
	{
		if (null == skill || !skill.preview)
		{
			return;
		}
		Athlete player = GameManager.instance.player;
		player.ResetReservedActions();
		player.EnableForceAction(true);
		player.maxActionCount = skill._PreviewActions.Length;
		foreach (Athlete.NewActionID action in skill._PreviewActions)
		{
			player.ReserveAction(action);
		}
		player.DoNextAction();
	}

	/// <summary>
	/// [0] what the skill does at level, [1] at the next level.
	/// </summary>
	public string[] GetUpgradeEffectString(SkillAttribute skill, int level)
	{
		return new string[] { GetEffectString(skill, level), GetEffectString(skill, level + 1) };
	}

	protected string GetEffectString(SkillAttribute skill, int level)
	{
		switch (skill.type)
		{
		case eSkillType.PASSIVE:
			switch (skill._PassiveType)
			{
			case ePassiveSkillType.EARLY_RAGE:
				return string.Format("Rage +{0:0.#}s", GameEventHandler.CalcRageTime(level, skill.maxLevel));
			case ePassiveSkillType.REGENERATION:
				return string.Format("HP +{0:0.#} / {1:0.#}s", GameEventHandler.CalcRegenerationPoint(level), GameEventHandler.CalcRegenerationTerm(level));
			default:
				return string.Format("Speed x{0:0.00}", GameEventHandler.CalcAttackSpeed(level));
			}
		case eSkillType.ACTIVE:
			return string.Format("Chance {0}%", GameEventHandler.CalcExtraAttackChance(skill._Chance, level));
		case eSkillType.MEGAPUNCH:
			return string.Format("Power x{0:0.00}", GameEventHandler.CalcLevelPower(level));
		}
		return skill.desc;
	}

	/// <summary>
	/// After the player's stats change: every unlearned skill with stat requirements that are now
	/// met, and that was not announced before, is queued for the unlock popup and marks the skill
	/// shop new.
	/// </summary>
	public void OnStatusChanged()
	{
		StatUpgradeInfo upgrades = GameManager.instance.player.upgrades;
		foreach (SkillAttribute skill in _skills)
		{
			StatUpgradeInfo require = skill.GetRequireStatus(0);
			if (skill.hide || null == require || 0 == require.GetTotalPoint())
			{
				continue;
			}
			if (0 < SaveData.GetSkillLevel(skill.id) || SaveData.IsSkillNoticed(skill.id) || skill.IsLocked(upgrades))
			{
				continue;
			}
			SaveData.SetSkillNoticed(skill.id, true);
			SaveData.SetNoticeNew("Skill", true);
			_unlocked.Enqueue(skill);
		}
	}

	/// <summary>
	/// The next skill to announce, or null.
	/// </summary>
	public SkillAttribute DequeueUnlocked()
	{
		return (0 < _unlocked.Count) ? _unlocked.Dequeue() : null;
	}
}
