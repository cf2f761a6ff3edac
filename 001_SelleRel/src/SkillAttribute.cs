using System;
using UnityEngine;

/// <summary>
/// One skill of the skill shop (SkillManager._skills). Texts come from the string table entries
/// Item_Skill_&lt;name&gt;_Name, _Des and _UpDes; levels are kept in SaveData "Skills/&lt;id&gt;".
/// </summary>
[Serializable]
public class SkillAttribute : IComparable
{
	public int					_ID;
	public string				_Name = string.Empty;
	public eSkillType			_Type;
	public ePassiveSkillType	_PassiveType;
	public eBasicSkillType		_BasicType;
	/// <summary>
	/// ACTIVE: the attack that may replace a plain punch of its category, with _Chance percent at
	/// level 1.
	/// </summary>
	public Athlete.NewActionID	_ExtraAttack;
	public int					_Chance;
	/// <summary>
	/// MEGAPUNCH: index into Constants._megaPunches.
	/// </summary>
	public int					_MegaPunchID;
	public int					_MaxLevel = 1;
	public int					_Cost;
	public bool					_Coco;
	/// <summary>
	/// Stats needed to buy the next level, indexed by the current level; the last entry also
	/// covers higher levels.
	/// </summary>
	public StatUpgradeInfo[]	_Requires = new StatUpgradeInfo[0];
	public bool					_Hide;
	public string				_IconFileName = string.Empty;
	/// <summary>
	/// Actions the player shows in the shop when the skill is previewed; none means no preview.
	/// </summary>
	public Athlete.NewActionID[]	_PreviewActions = new Athlete.NewActionID[0];

	public int id { get { return _ID; } }
	public string name { get { return _Name; } }
	public eSkillType type { get { return _Type; } }
	public int megapunchID { get { return _MegaPunchID; } }
	public int maxLevel { get { return _MaxLevel; } }
	public bool coco { get { return _Coco; } }
	public bool hide { get { return _Hide; } }
	public bool preview { get { return 0 < _PreviewActions.Length; } }

	public string displayName
	{
		get
		{
			string text = GetText("Name");
			return (0 < text.Length) ? text : _Name;
		}
	}

	public string desc { get { return GetText("Des"); } }
	public string upgradeDesc { get { return GetText("UpDes"); } }

	/// <summary>
	/// The entry Item_Skill_&lt;name&gt;_&lt;suffix&gt;, or empty when the table has none.
	/// </summary>
	protected string GetText(string suffix)
	{
		StringTable.StringId sid = StringTable.StringId.Null;
		if (StringTable.Parse(ref sid, string.Format("Item_Skill_{0}_{1}", _Name, suffix)))
		{
			return StringTable.instance.GetItem(sid);
		}
		return string.Empty;
	}

	/// <summary>
	/// Price of the level after level.
	/// </summary>
	public int GetCost(int level)
	{
		return GameEventHandler.CalcSkillPrice(_Type, _Coco, _Cost, level);
	}

	public GameObject GetIconPrefab()
	{
		return Resources.Load(_IconFileName, typeof(GameObject)) as GameObject;
	}

	/// <summary>
	/// Null when the skill needs no stats.
	/// </summary>
	public StatUpgradeInfo GetRequireStatus(int level)
	{
		if (0 == _Requires.Length)
		{
			return null;
		}
		return _Requires[Mathf.Min(level, _Requires.Length - 1)];
	}

	/// <summary>
	/// What the next level needs (unless the skill is at its top level), what the skill does and,
	/// once learned, what an upgrade adds.
	/// </summary>
	public string GetSkillDescString(int level)
	{
		string str = string.Empty;
		StatUpgradeInfo require = GetRequireStatus(level);
		if (null != require && level < _MaxLevel)
		{
			str += GameEventHandler.GetSkillRequireString(require);
		}
		str += GameEventHandler.GetSkillEffectString(this);
		if (0 < level && level < _MaxLevel)
		{
			str += GameEventHandler.GetSkillUpgradeString(this);
		}
		return str;
	}

	/// <summary>
	/// Locked while any stat in upgrades is below what the next level needs.
	/// </summary>
	public bool IsLocked(StatUpgradeInfo upgrades)
	{
		StatUpgradeInfo require = GetRequireStatus(SaveData.GetSkillLevel(_ID));
		if (null == require)
		{
			return false;
		}
		for (StatUpgradeInfo.Type t = StatUpgradeInfo.Type.HEALTH; t < StatUpgradeInfo.Type.TOTAL_COUNT; ++t)
		{
			if (upgrades.GetValue(t) < require.GetValue(t))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Skills sort by ID.
	/// </summary>
	public int CompareTo(object other)
	{
		return _ID.CompareTo(((SkillAttribute)other)._ID);
	}
}
