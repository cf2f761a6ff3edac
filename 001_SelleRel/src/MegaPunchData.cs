/*
 * Inspector data for one special punch: its type, stamina cost, DP and HP damage, a sequence
 * object and the command list of action IDs. start and finish return the first and last command.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MegaPunchData
{
	public enum eMegaPunchType
	{
		INVALID = 0,
		BEATING,
		SUPER_ARMOR,
	}

	public string	_Name;
	public eMegaPunchType _Type = eMegaPunchType.INVALID;
	public float _Stamina;
	public float _DamageDP;
	public float _DamageHP;
	public GameObject _Sequence = null;
	public Athlete.NewActionID[] _commands;  // 코맨드 입력
	public float _ExtraGroggyTime;

	public string name
	{
		get
		{
			return _Name;
		}
	}
	public float stamina
	{
		get
		{
			return _Stamina;
		}
	}
	public float damageDP
	{
		get
		{
			return _DamageDP;
		}
	}
	public float damageHP
	{
		get
		{
			return _DamageHP;
		}
	}
	public GameObject sequence
	{
		get
		{
			return _Sequence;
		}
	}
	public Athlete.NewActionID[] commands
	{
		get
		{
			return _commands;
		}
	}
	public Athlete.NewActionID start
	{
		get
		{
			// commands must not be null. An empty array gives IDLE for both start and finish.
			return commands.Length > 0 ? commands[0] : Athlete.NewActionID.IDLE;
		}
	}
	public Athlete.NewActionID finish
	{
		get
		{
			return commands.Length > 0 ? commands[commands.Length-1] : Athlete.NewActionID.IDLE;
		}
	}

	public float extraGroggyTime
	{
		get
		{
			return _ExtraGroggyTime;
		}
	}

	public MegaPunchData.eMegaPunchType type
	{
		get
		{
			return _Type;
		}
	}
}
