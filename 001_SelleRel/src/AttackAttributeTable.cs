/*
 * Keeps every AttackAttribute and the hit-effect prefabs on one MonoBehaviour. Awake prepares each
 * attack and fills two dictionaries: attack ID to attribute, and action ID to an extra effect set.
 * The lookups return null when nothing is registered. GetHitEffects pairs the shared effect for a
 * result with the extra effect for that attack.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackAttributeTable : MonoBehaviour
{
	[System.Serializable]
	public class	AttackEventEffect
	{
		public GameObject[]	_Hit;
		public GameObject[]	_Counter;
		public GameObject[]	_Guard;
		public GameObject[]	_Down;

		public GameObject GetHitEffect(int level)
		{
			return GetItem(_Hit, level);
		}

		public GameObject GetHitEffect(NewAttackResult result, int level)
		{
			// The order sets the priority: down, then blocked, then counter, then hit. A result
			// flagged both down and counter gets the down effect. If none of the flags is set, the
			// result is null.
			if (result.down)
			{
				return GetDownEffect(level);
			}
			else if (result.blocked)
			{
				return GetGuardEffect(level);
			}
			else if (result.counter)
			{
				return GetCounterEffect(level);
			}
			else if (result.hit)
			{
				return GetHitEffect(level);
			}

			return null;
		}

		public GameObject GetDownEffect(int level)
		{
			return GetItem(_Down, level);
		}

		public GameObject GetCounterEffect(int level)
		{
			return GetItem(_Counter, level);
		}

		public GameObject GetGuardEffect(int level)
		{
			return GetItem(_Guard, level);
		}

		public GameObject GetItem(GameObject[] items, int level)
		{
			if (items == null || 0 == items.Length)
			{
				return null;
			}

			// Level 1 maps to index 0. Level 0 or a negative level also gives index 0. Level 5
			// with three prefabs clamps to index 2.
			int index = Mathf.Clamp(level-1, 0, items.Length-1);

			return items[index];
		}

	};

	[System.Serializable]
	public class		AttackEventEffectSet
	{
		public string	_Name;
		public string	_Comment;

		public Athlete.NewActionID[]	_Cases;

		public AttackEventEffect		_Effects;
	};


	public AttackAttribute[] _attacks;
	public AttackEventEffect _HitEffect;

	public AttackEventEffectSet[] _ExtraEffect;

	protected Dictionary<Athlete.NewActionID, AttackAttribute> _search = new Dictionary<Athlete.NewActionID, AttackAttribute>();

	protected Dictionary<Athlete.NewActionID, AttackEventEffect>	_searchEffect = new	Dictionary<Athlete.NewActionID, AttackEventEffect>();


	void Awake()
	{
		foreach (AttackAttribute attack in _attacks)
		{
			attack.Awake();
			// Dictionary.Add throws on a repeated key, so each attack ID may appear only once in
			// _attacks.
			_search.Add(attack.id, attack);
		}

		foreach (AttackEventEffectSet set in _ExtraEffect)
		{
			foreach (Athlete.NewActionID key in set._Cases)
			{
				// The same holds here: an action ID may be listed in only one case across all
				// effect sets.
				_searchEffect.Add(key, set._Effects);
			}
		}
	}


	void Update()
	{

	}

	public AttackAttribute	GetAttribute(Athlete.NewActionID attackID)
	{
		if (!_search.ContainsKey(attackID))
		{
			return null;
		}

		return _search[attackID];
	}

	public GameObject[]	GetHitEffects(Athlete.NewActionID attack, int level, NewAttackResult result)
	{
		// Slot 0 holds the shared effect for the result and level, and slot 1 the attack's extra
		// effect. Either slot can be null.
		GameObject[]	effs = new GameObject[2];
		effs[0] = GetHitEffect(result, level);
		effs[1] = GetExtraEffect(attack, result);

		return effs;

	}

	public GameObject	GetExtraEffect(Athlete.NewActionID attack, NewAttackResult	result)
	{
		if (!_searchEffect.ContainsKey(attack))
		{
			return null;
		}

		// Level 0 clamps to the first prefab of the matching array. The counter variant below
		// passes the caller's level instead.
		return _searchEffect[attack].GetHitEffect(result, 0);
	}

	public GameObject GetExtraEffectCounter(Athlete.NewActionID attack, int level)
	{
		if (!_searchEffect.ContainsKey(attack))
		{
			return null;
		}

		return _searchEffect[attack].GetCounterEffect(level);
	}

	public GameObject	GetHitEffect(NewAttackResult result, int level)
	{
		return _HitEffect.GetHitEffect(result, level);
	}

	public GameObject	GetHitEffect(int level)
	{
		return _HitEffect.GetHitEffect(level);
	}
}
