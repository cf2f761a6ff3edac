/*
 * Collects the game's tunable formulas, its display-string builders and its reactions to gameplay
 * events in one class. The static Calc and Check methods turn levels, upgrades and attack outcomes
 * into prices, damage, timers and random results. Some of them read the Constants or SaveData
 * singletons or roll CommonAction.RandomValue. Skill and training prices are dispatched through
 * delegate tables indexed by an enum's ordinal. The instance On... methods react to events by
 * spawning effect prefabs, mostly attached to the GUI camera, and by playing sounds or vibrating.
 * NewAttackResult and CalcAttackResultParam carry an attack's outcome and its inputs.
 */
using UnityEngine;
using System.Collections;

public class GameEventHandler {

	/// <summary>
	/// Static, so it is shared by every handler instance: OnCommandNotice destroys whatever this
	/// holds before showing a new notice, which keeps at most one notice alive at a time.
	/// </summary>
	protected static GameObject lastCommandNotice;
	
	#region VARIABLE

	/// <summary>
	/// Maps a caller-chosen key to the name of the object last created for it, so that
	/// CreateGuiEffect can skip spawning while an object with that name is still found in the
	/// scene.
	/// </summary>
	protected Hashtable _uniqueObjectName = new Hashtable();

	#endregion

	#region FUNCTION

	public GameEventHandler() {
		
	}
	
	#region CALC
	
	/// <summary>
	/// Grows linearly with level, for example level 3 gives 3.
	/// </summary>
	public static float CalcRegenerationPoint(int level) {
		return 1f * level;
	}
	
	public static float CalcRegenerationTerm(int level) {
		return 3f;
	}
	
	/// <summary>
	/// Levels 0 and 1 both give 5 seconds, and each level above 1 adds one second, so level 3 gives
	/// 7.
	/// </summary>
	public static float CalcSuperArmorTime(int level) {
		return 5f + 1f * Mathf.Max(0, level - 1);
	}
	
	public static float CalcEarlyRagePoint(int level) {
		return 0.25f;
	}

	/// <summary>
	/// Picks the formula by the enum's ordinal position in _skillPriceFuncs (passive, active,
	/// basic, mega punch). An ordinal outside the array's range throws instead of falling back to
	/// cost.
	/// </summary>
	public static int CalcSkillPrice(eSkillType type, bool cash, int cost, int level) {
		FuncSkillPrice func = _skillPriceFuncs[(int)type];
		if (func == null) {
			return cost;
		}
		return func(cash, cost, level);
	}

	protected delegate int FuncSkillPrice(bool cash, int cost, int level);

	protected static FuncSkillPrice[] _skillPriceFuncs = {
		new FuncSkillPrice(CalcSkillPricePassive),
		new FuncSkillPrice(CalcSkillPriceActive),
		new FuncSkillPrice(CalcSkillPriceBasic),
		new FuncSkillPrice(CalcSkillPriceMegaPunch)
	};
	
	/// <summary>
	/// Level 0 always costs the base price. With cash, cost 100 at level 2 gives 50 * 4 = 200; with
	/// coins, it gives 100 * 3 = 300. The integer halving drops odd remainders, so cost 101 with
	/// cash is treated as 50.
	/// </summary>
	public static int CalcSkillPricePassive(bool cash, int cost, int level) {
		if (level == 0) {
			return cost;
		}
		if (cash) {
			return (cost / 2) * (level + 2);
		} else {
			return cost * (level + 1);
		}
	}
	
	public static int CalcSkillPriceActive(bool cash, int cost, int level) {
		if (level == 0) {
			return cost;
		}
		if (cash) {
			// (level - 1) / 3 is integer division, so levels 1 to 3 give multiplier 1 and levels 4
			// to 6 give 2. For example, cost 1000 at level 5 costs 10 * 2 = 20.
			return (cost / 100) * (Mathf.CeilToInt((float)((level - 1) / 3)) + 1);
		} else {
			// The coin price rises linearly: cost 1000 at level 5 gives 50 * 5 = 250.
			return (cost / 20) * (level);
		}
	}
	
	public static int CalcSkillPriceBasic(bool cash, int cost, int level) {
		return cost;
	}

	public static int CalcSkillPriceMegaPunch(bool cash, int cost, int level) {
		if (level == 0) {
			return cost;
		}
		if (cash) {
			return (cost / 100) * (Mathf.CeilToInt((float)((level - 1) / 3)) + 1);
		} else {
			// Same shape as the active-skill coin price, but in steps of cost / 40, so cost 1000
			// at level 5 gives 125.
			return (cost / 40) * (level);
		}
	}
	
	/// <summary>
	/// Adds 2% per level: level 10 gives 1.2.
	/// </summary>
	public static float CalcAttackSpeed(int level) {
		return 1f + 0.02f * level;
	}

	public static float CalcLevelPower(int level) {
		// Make value into 0.01 * level form to express level up
		// effect better in GUI.
		return 1.0f + 0.01f * level;
	}
	
	public static int CalcExtraAttackChance(int chance, int level) {
		// Each level above 1 adds one percentage point, so chance 30 at level 5 gives 34, and the
		// clamp keeps the result within 0 to 100.
		int result = chance + Mathf.Max(0, level - 1) * 1;

		return Mathf.Clamp(result, 0, 100);
	}
	
	// Calculate physical and mental damage during attack.
	public static void CalcAttackDamage(ref float dp, ref float hp, Athlete hitter, Athlete target, NewAttackResult.eResult result) {
		
        // The outcome-specific damage comes from the hitter's current attack, and target is not
        // read; the raw values are scaled by the hitter's attack power.
        AttackAttribute attack = hitter.curAttack;

		float power = hitter.GetAttackPower();
		
		// Calculate damage by attack power and hit/dodge existence.
		dp = attack.damageDP.GetDamage(result) * power;
		hp = attack.damageHP.GetDamage(result) * power;
	}

	public static void CalcMegaPunchDamage(ref float dp, ref float hp, Athlete hitter, Athlete target) {
		// Level scaling goes through CalcLevelPower, so megaPunchLevel 20 multiplies the base
		// damage by 1.2.
		float power = CalcLevelPower(hitter.megaPunchLevel);
		
		dp = hitter.megaPunchData.damageDP * power;
		hp = hitter.megaPunchData.damageHP * power;
	}
	
	public static float CalcRageTime(int mental) {
		// 5f * mental is already a float, so the division keeps fractions: mental 0 gives 5
		// seconds and mental equal to _statusPointMax gives 10.
		return 5f + 5f * mental / Constants.instance._statusPointMax;
	}
	
	public static float CalcRageTime(int level, int max) {
		// With max 0 the float division yields infinity, or NaN when level is also 0, rather than
		// throwing.
		return 5f * (float)level / (float)max;
	}
	
	public static float CalcRageGauge(float deltaTime, float consume) {
		return deltaTime * consume;
	}

	public static float CalcRageGauge(Athlete hitter) {
		return 0.03f;
	}

	public static float CalcRageGauge(Athlete target, float dp, float hp) {
        // Only dp feeds the gauge: dp 20 against orgHP 200 adds 0.15. The hp argument is not read.
        return (dp / target.orgHP) * 1.5f;
	}
	
	public static float CalcRagePower(int upgrade) {
		// Each upgrade point adds 0.007 to the base revenge power, so upgrade 10 adds 0.07.
		return Constants.instance.revengePower + ((float)upgrade * 0.01f) * 0.7f;
	}
	
	public static float CalcStatusPower(AttackAttribute.eCategory type, int upgrade, int maxStatus) {
		// The category is not read. upgrade 50 of maxStatus 100 gives 1.5, and maxStatus 0 yields
		// infinity or NaN.
		return 1f + (float)upgrade / (float)maxStatus;
	}
	
	public static float CalcStatHealth(float baseValue, int upgrade) {
		return baseValue + upgrade;
	}
	
	public static float CalcHealth(float maxHP, int condition) {
        // The rate never drops below 10%, so condition 50 halves maxHP while condition 5 still
        // leaves a tenth of it.
        float rate = Mathf.Max(0.1f, (float)condition / 100f);
		return maxHP * rate;
	}
	
	public static int CalcLeagueConsumeCondition(float damageRatio) {
		// Damage ratios at or above 0.5 cost the full 30 condition, ratio 0.25 costs 15, and
		// negative ratios are floored to 0 by the Max below.
		int delta = (int)(30f * (Mathf.Min(damageRatio, 0.5f) / 0.5f));
		return Mathf.Max(0, delta);
	}
	
	/// <summary>
	/// Reads the turn table of info directly, and power is not used. Turns past the end of the
	/// table get length 1 and difficulty 0, while a negative turn throws.
	/// </summary>
	public static void CalcTrainingTurnDifficulty(TrainingInfo info, int power, int turn, out int length, out int difficulty) {
		if (turn < info.turns.Length) {
			length = info.turns[turn].length;
			difficulty = info.turns[turn].difficulty;
		} else {
			// No More
			length = 1;
			difficulty = 0;
		}
	}
	
	public static int CalcRankingPoints(int ko, int tko, int lose) {
		// A KO counts double, so 3 KOs and 2 TKOs give 8; losses do not subtract.
		return ko * 2 + tko;
	}

	public static void CalcMatchResult(ref bool win, ref bool ko, int rp1, int rp2, int pt1, int pt2) {
		int roll = 0;
		
		// 1. RP
		int sum = rp1 + rp2;
		// Both rolls share the range 0 to rp1 + rp2, so the first fighter's win chance grows with
		// its share of the total.
		roll = CommonAction.RandomValue(0, sum);
		win = roll < rp1 ? true : false;
		
		// 2. KO
		roll = CommonAction.RandomValue(0, sum);
		// The second roll is compared against the winner's points, so a winner holding most of the
		// total is also likely to win by KO.
		ko = roll < (win ? rp1 : rp2) ? true : false;
	}
	
	public static int CalcMissionChance(int matches, int init, bool complete, int losingStreaks) {
		int result = 0;
		
		// init + matches * 25 : ex) 0, 25, 50, 75, 100, 100, 100, 100
		result = Mathf.Clamp(init + matches * 25, 0, 100);
		
		return result;
	}
	
	public static int CalcRewardXp(int prevLV, int prevXP, int rewardXP) {
		// Truncates to a multiple of ten, so 137 becomes 130; the previous level and XP are not
		// used.
		return rewardXP - (rewardXP % 10);
	}
	
	public static int CalcRewardChance(int kills) {
		int cycleLength = 5;
		// The chance cycles every five kills: kills 0 to 4 give 20, 21, 28, 47 and 84, and kill 5
		// starts over at 20.
		int chance = Mathf.FloorToInt(Mathf.Pow((float)(kills % cycleLength), 3)) + 20;
		return Mathf.Clamp(chance, 0, 100);
	}

	public static int CalcRewardValue(float time, int rewardMin, int rewardMax) {
		// Increase reward slowly first, rapidly after time exceed a ratio
		float requireTime = 2f;
		// rewardMax / (requireTime * 10) is float division. With time 1 and rewardMax 100 the base
		// is 5, which squares to 25 and rounds down to 20 below. With time 2 the value reaches
		// 100.
		int value = Mathf.FloorToInt(Mathf.Pow(time * (rewardMax / (requireTime * 10)), 2));
		value -= (value % 10);
		return Mathf.Clamp(value, rewardMin, rewardMax);
	}
	
	public static string GetGradeString(int grade) {
		string[] grades = new string[] { "S", "A", "B", "C", "D" };
		// Out-of-range grades are clamped rather than rejected: negatives show "S" and anything
		// above 4 shows "D".
		int index = Mathf.Clamp(grade, 0, grades.Length - 1);
		return grades[index];
	}

	/// <summary>
	/// Returns an index for GetGradeString, where 0 is S. Types not listed also fall through to 0.
	/// </summary>
	public static int CalcRewardGrade(eRewardType type, float point) {
		switch (type) {
		case eRewardType.OFFENSE:
			// S, A, B, C, D
			if (point > 0.9f) {
				return 0;
			} else if (point > 0.7f) {
				return 1;
			} else if (point > 0.5f) {
				return 2;
			} else if (point > 0.3f) {
				return 3;
			} else {
				return 4;
			}
		case eRewardType.DEFENSE:
			// S, A, B, C, D
			if (point > 0.9f) {
				return 0;
			} else if (point > 0.7f) {
				return 1;
			} else if (point > 0.5f) {
				return 2;
			} else if (point > 0.3f) {
				return 3;
			} else {
				return 4;
			}
		case eRewardType.BONUS:
			// S, A, B, C, D
			if (point >= 0.3f) {
				return 0;
			} else if (point >= 0.25f) {
				return 1;
			} else if (point >= 0.15f) {
				return 2;
			} else if (point >= 0.1f) {
				return 3;
			} else {
				return 4;
			}
		}
		
		return 0;
	}
	
	public static int CalcBoostValue(eBoosterType type, int v) {
		switch (type) {
		case eBoosterType.COIN:
			// COIN and XP both double the value, for example 15 becomes 30; other booster types
			// return v unchanged.
			return Mathf.FloorToInt(v * 2f);
		case eBoosterType.XP:
			return Mathf.FloorToInt(v * 2f);
		}
		
		return v;
	}
	
	/// <summary>
	/// Each call with a remaining boost doubles the value once and also consumes one saved charge,
	/// so calling it twice for the same reward spends two charges.
	/// </summary>
	public static int ApplyBooster(eBoosterType boosterType, int v) {
		int count = SaveData.GetBoostCount(boosterType);
		if (0 < count) {
			v = CalcBoostValue(boosterType, v);
			SaveData.SetBoostCount(boosterType, count - 1);
		}
		return v;
	}
	
	public static bool CheckGroggy(Athlete hitter, Athlete target) {
        AttackAttribute attack = hitter.curAttack;
		int mental = target.upgrades.mental;
		float chance = 0f;

		if (attack != null) {
			// Sets the base groggy percent from the hitter's move: jab 0, hook 5, uppercut 30.
			// Other categories keep 0.
			switch (attack.category) {
				case AttackAttribute.eCategory.JAB: chance = 0f; break;
				case AttackAttribute.eCategory.HOOK: chance = 5f; break;
				case AttackAttribute.eCategory.UPPERCUT: chance = 30f; break;
			}
		}
		
		// The target is only vulnerable while it is itself attacking: hook multiplies the chance
		// by 1.5, uppercut by 3, and a jab, a null attack or not attacking zeroes it.
		if (target.CheckState(Athlete.StateID.ATTACK)) {
			AttackAttribute attacking = target.curAttack;
			if (attacking == null) {
				chance *= 0f;
			} else {
				switch (attacking.category) {
					case AttackAttribute.eCategory.JAB: chance *= .0f; break;
					case AttackAttribute.eCategory.HOOK: chance *= 1.5f; break;
					case AttackAttribute.eCategory.UPPERCUT: chance *= 3f; break;
				}
			}
		} else {
			chance *= 0f;
		}
		
		int result = CommonAction.RandomValue(0, 100);
		
		// chance is cast to int before the mental reduction, and each mental point removes 0.5%.
		// For example, uppercut 30 into a hooking target gives 45, and mental 20 gives 45 * 0.9 =
		// 40.5. Mental 200 or more makes groggy impossible.
		return ((int)chance * (1.0 - mental * 0.005)) > result;
	}
	
	/// <summary>
	/// mental is not read. The base duration is 1 second, or 2 for a hook and 4 for an uppercut. A
	/// hooking target multiplies it by 1.5 and an uppercutting target by 1.2, so uppercut against
	/// hook gives 6.
	/// </summary>
	public static float CalcGroggyTime(Athlete.ActionType hitterAction, Athlete.ActionType targetAction, int mental) {
		float result = 1f;
		
		switch (hitterAction) {
			case Athlete.ActionType.HOOK: result = 2f; break;
			case Athlete.ActionType.UPPERCUT: result = 4f; break;
		}
		
		switch (targetAction) {
			case Athlete.ActionType.HOOK: result *= 1.5f; break;
			case Athlete.ActionType.UPPERCUT: result *= 1.2f; break;
		}
				
		return result;
	}
	
	public static float CalcGroggyTime(Athlete hitter, Athlete target) {
		float result = 1f;
		
        AttackAttribute attack = hitter.curAttack;

		if (attack != null) {
			switch (attack.category) {
				case AttackAttribute.eCategory.HOOK: result = 2f; break;
				case AttackAttribute.eCategory.UPPERCUT: result = 4f; break;
			}
		}
		
		// Unlike the ActionType overload, the target's multiplier applies only while the target is
		// in the ATTACK state with a current attack.
		if (target.CheckState(Athlete.StateID.ATTACK)) {
			AttackAttribute attacking = target.curAttack;
			
			if (attacking != null) {
				switch (attacking.category) {
					case AttackAttribute.eCategory.HOOK: result *= 1.5f; break;
					case AttackAttribute.eCategory.UPPERCUT: result *= 1.2f; break;
				}
			}
		}
		
		return result;
	}
	
	public static bool CheckBruise(Athlete target, float deltaDP, float deltaHP) {
		// Both checks divide by maxHP, not by a DP maximum. With maxHP 200 and curDP 80 the
		// percent is 0.4, which passes, and deltaDP 10 reaches the 5% bar, so a bruise is
		// reported; deltaHP is not read.
		float percent = (target.curDP / target.maxHP);
		if (percent > 0.5f) {
			return false;
		}
		
		float ratioDP = deltaDP / target.maxHP;
		if (ratioDP < 0.05f) {
			return false;
		}
		
		return true;
	}
	
	public static float CalcRecoveryIncrease(AnimationCurve curve, float curHP, float maxHP, int stamina) {
		float ratio = curHP / maxHP;
		
		// At or below 5% of maxHP the increase is pinned to 0.002, and the curve is not used
		// anywhere in this method.
		if (ratio <= 0.05f) {
			float min = 2 / 1000.0f;
			return min;
		}

		float hp1 = 30;
		float hp2 = 450;

		float staminaBonus = (float)stamina * 0.01f;

		// Rises with curHP toward 0.1 times the stamina bonus. For example, curHP 120 and stamina
		// 20 give 150 / 570 * 0.1 * 1.2 ≈ 0.032.
		float increase = (curHP + hp1) / (curHP + hp2) * 0.1f * (1 + staminaBonus);
		return increase;
	}
	
	public static float CalcRecoveryCount(AnimationCurve curve, float curHP, float maxHP, int stamina) {
		// A missing curve or zero HP returns the worst count, 10, without rolling.
		if (curve == null || curHP == 0f) {
			return 10f;
		}
		
		float ratio = curHP / maxHP;
		
		// The curve maps the HP ratio to a per-try success chance in percent, truncated to an int.
		int chance = (int)(curve.Evaluate(ratio) * 100f);
		int counter = 8;
		
		// Up to eight rolls are made, and the first success returns 10 - i: success on the first
		// roll gives 2 and on the eighth gives 9. If every roll fails, the loop falls through to
		// 10.
		for (int i = counter; i > 0; i--) {
			int rand = CommonAction.RandomValue(0, 100);
			if (rand >= chance) {
				continue;
			} else {
				return 10 - i;
			}
		} 
		
		return 10f;
	}

	#endregion
	
	#region STRING
	
	public static int GetLeftStatusPoint() {
		// The extra - 1 leaves no point at level 1 with nothing spent, and level 5 with 3 points
		// spent leaves 1.
		return SaveData.GetLevel() - SaveData.GetLevelStatus().GetTotalPoint() - 1;
	}
	
	public static string GetRegistrationFeeString(int fee) {
        // The third format section handles zero, which "#,#" alone would render empty. 12500 shows
        // as "12,500" using the current culture's group separator.
        return "REGISTRATION FEE : $" + fee.ToString("#,#;-#,#;0");
	}
	
	public static string GetRecordString(int ko, int tko, int lose) {
		// The loss count is printed right after "L" with no space, for example "KO 3. TKO 1. L2".
		return string.Format("KO {0}. TKO {1}. L{2}",
			ko.ToString(), tko.ToString(), lose.ToString());	
	}
	
	public static string GetRankingString(int ranking) {
		// Converts a zero-based ranking to display form, so 0 shows "RANK 1.".
		ranking += 1;
		return "RANK " + ranking.ToString() + ".";
	}
	
	public static string GetGradeDeltaString(int deltaGrade) {
		if (deltaGrade > 0) {
			return "Level Up";
		} else if (deltaGrade < 0) {
			return "Level Down";
		} else {
			return string.Empty;
		}
	}
	
	public static string GetOnlinePlayerLvString(int level) {
		return string.Format("{0}LV", level);
	}
	
	public static string GetOnlinePlayerRankString(uint ranking) {
		switch (ranking) {
		case 0:
			return "???";
		case 1:
			return "1st";
		case 2:
			return "2nd";
		case 3:
			return "3rd";
		default:
			// Any number whose tens digit is 1 (11, 12, 13, 111) takes "th"; otherwise the last
			// digit picks the suffix, so 22 gives "22nd" and 101 gives "101st".
			if (ranking % 100 / 10 != 1) {
				if (ranking % 10 == 1) return string.Format("{0}st", ranking);
				if (ranking % 10 == 2) return string.Format("{0}nd", ranking);
				if (ranking % 10 == 3) return string.Format("{0}rd", ranking);
			}
			return string.Format("{0}th", ranking);
		}
	}
	
	public static string GetOnlineMatchReadyRankString(int grade, int score, uint ranking) {
		// ranking is not included in the text.
		return string.Format("{0} lv {1} pts", grade, score);
	}
	
	public static string GetRecoveryPercentString(int percent) {
		return string.Format("Tap to Recovery\n{0}%", percent);
	}

	public static string GetItemEffectValue(int before, int after) {
		string ret = before.ToString();
		
		int delta = after - before;
		if (delta != 0) {
			// A negative delta already carries its minus sign, so before 10 and after 7 give "10
			// -3", after 15 gives "10 +5", and no change gives just "10".
			ret += (delta > 0) ? " +" : " ";
			ret += delta.ToString();
		}
		
		return ret;
	}
	
	public static string GetSkillNameString(string name, int level, int maxLevel) {
		string color = "[#FFFFFF]";
		// Only the name with a white color markup prefix is returned; level and maxLevel are not
		// used.
		return string.Format("{0}{1}", color, name);
	}
	
	public static string GetSkillLevelString(int level) {
		return string.Format("LV{0}", level);
	}
	
	public static string[] SelectLeagueEntries(int numEntries, int rpMin, int rpMax) {
		BoxerAssociation association = GameManager.theAssociation;
		if (association == null) {
			return new string[0];
		}
		
		string[] ret = new string[numEntries];
		int index = 0;
		
		// rpMax 0 means no upper bound on ranking points.
		if (rpMax == 0) {
			rpMax = 999999999;
		}
		
		ArrayList candidates = new ArrayList();
		foreach (string key in association.boxers.Keys) {
			BoxerData bd = association.boxers[key];
			
			// The ranking-point range is inclusive at both ends, and deleted boxers are skipped.
			if (rpMin > bd.attribute.rankingPoint || rpMax < bd.attribute.rankingPoint || bd.deleted) {
				continue;
			}
			
			// A non-empty realName is preferred over the attribute name.
			if (0 < bd.realName.Length) {
				candidates.Add(bd.realName);
			} else {
				candidates.Add(bd.attribute.name);
			}
		}
		
		// With more candidates than slots, names are drawn at random and removed after each pick,
		// so no name repeats. With an exact match they are copied in dictionary order. With too
		// few, every slot stays null.
		if (numEntries < candidates.Count) {
			while (index < numEntries) {
				int rnd = CommonAction.RandomValue(0, candidates.Count - 1);
				ret[index++] = (string)candidates[rnd];
				candidates.RemoveAt(rnd);
			}
		} else if (numEntries == candidates.Count) {
			foreach (string name in candidates) {
				ret[index++] = name;
			}
		}
		
		return ret;
	}
	
	public static string GetItemDiscountString(float percent) {
		return string.Format("{0}%", Mathf.RoundToInt(percent));
	}
	
	public static string GetItemRequireString(ShopItemInfo item) {
		string str = string.Empty;
		string format = StringTable.instance.GetItem(StringTable.StringId.Item_Require);
		
		// Items with level 0 have no requirement text and return an empty string.
		if (0 < item.level) {
			str = string.Format(format, item.level);
		}
		
		return str;
	}
	
	public static string GetStatusString(StatUpgradeInfo.Type type) {
		// Offsets from Status_Health by the stat type's ordinal, so the string ids must sit in the
		// same order as StatUpgradeInfo.Type.
		StringTable.StringId id = StringTable.StringId.Status_Health + (int)type;
		return StringTable.instance.GetItem(id);
	}
	
	public static string GetItemEffectString(ItemEffect ie) {
		// The signed format shows 5 as "+5", -3 as "-3" and 0 as "0", appended directly after the
		// stat name. A range adds "~" and the max, as in "+2~+5".
		string str = string.Format("{0}{1}", GetStatusString(ie._type), ie._min.ToString("+#;-#;0"));
		
		if (ie._min != ie._max) {
			str += string.Format("~{0}", ie._max.ToString("+#;-#;0"));
		}
		
		return str;
	}
	
	public static string GetItemEffectString(ItemEffect[] effects) {
		string str = string.Empty;
		
		int count = 0;
		foreach (ItemEffect ie in effects) {
			if (0 < count) {
				str += ", ";
			}
			// Entries are joined with ", ", and a non-empty result is wrapped in the pink color
			// markup plus a trailing newline; an empty array yields an empty string.
			str += ie.GetString();
			count++;
		}
		
		if (0 < str.Length) {
			str = string.Format("[#D7005F]{0}\n", str);
		}
		
		return str;
	}
	
	public static string GetSkillRequireString(StatUpgradeInfo require) {
		string str = string.Empty;
		string format = StringTable.instance.GetItem(StringTable.StringId.Skill_Require);
		string formatAll = StringTable.instance.GetItem(StringTable.StringId.Skill_RequireAll);

		int requiredTypes = 0;
		int value = 0;
		// Only types with a positive requirement are listed. The first one carries the format
		// prefix, and later ones are appended after a comma.
		for (StatUpgradeInfo.Type type = StatUpgradeInfo.Type.HEALTH; type < StatUpgradeInfo.Type.TOTAL_COUNT; type++) {
			value = require.GetValue(type);
			string name = GetStatusString(type);
			if (0 < value) {
				if (str.Length == 0) {
					str += string.Format("{0}{1} {2}", format, name, value);
				} else {
					str += string.Format(", {0} {1}", name, value);
				}
				requiredTypes++;
			}
		}
		
		// When every type is required, the list is replaced by the "all" text using value, which
		// at this point still holds the last type's requirement from the loop.
		if (requiredTypes == (int)StatUpgradeInfo.Type.TOTAL_COUNT) {
			str = string.Format("{0} {1}", formatAll, value);
		}
		
		if (0 < str.Length) {
			str = string.Format("[#005F8F]{0}\n", str);
		}
		
		return str;
	}
	
	public static string GetSkillEffectString(SkillAttribute skill) {
		string str = skill.desc;
		
		if (0 < str.Length) {
			str = string.Format("[#FFFFFF]{0}\n", str);
		}
		
		return str;
	}
	
	public static string GetSkillUpgradeString(SkillAttribute skill) {
		string str = skill.upgradeDesc;
		
		if (0 < str.Length) {
			str = string.Format("[#17FF00]{0}\n", str);
		}
		
		return str;
	}

	public static string GetItemCoinString(ShopItemInfo sii) {
		// The negative section has no minus sign, so -1500 also shows as "1,500".
		return sii.coin.ToString("#,#;#,#;0");
	}
	
	/// <summary>
	/// Looks up the formula by the stat type's ordinal in _trainingPriceFuncs (health, mental, jab,
	/// hook, upper). A null entry makes the price int.MaxValue.
	/// </summary>
	public static int CalcTrainingPrice(StatUpgradeInfo.Type type, int cur, bool cash) {
		FuncTrainingPrice func = _trainingPriceFuncs[(int)type];
		if (func == null) {
			return int.MaxValue;
		}
		
		return func(cur, cash);
	}
	
	protected delegate int FuncTrainingPrice(int cur, bool cash);
	
	protected static FuncTrainingPrice[] _trainingPriceFuncs = {
		new FuncTrainingPrice(CalcTrainingPriceHealth),
		new FuncTrainingPrice(CalcTrainingPriceMental),
		new FuncTrainingPrice(CalcTrainingPriceJab),
		new FuncTrainingPrice(CalcTrainingPriceHook),
		new FuncTrainingPrice(CalcTrainingPriceUpper)
	};
	
	public static int CalcTrainingPriceJab(int cur, bool cash) {
		if (cash) {
			// The floor of cur^1.3 plus 1: cur 10 gives 19 + 1 = 20 with cash or 2000 in coins.
			// From cur 59 on, the caps of 200 and 20000 apply.
			return Mathf.Min((int)Mathf.Pow(cur, 1.3f) + 1, 200);
		} else {
			return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
		}
	}
	
	public static int CalcTrainingPriceHook(int cur, bool cash) {
		if (cash) {
			return Mathf.Min((int)Mathf.Pow(cur, 1.3f) + 1, 200);
		} else {
			return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
		}
	}
	
	public static int CalcTrainingPriceUpper(int cur, bool cash) {
		if (cash) {
			return Mathf.Min((int)Mathf.Pow(cur, 1.3f) + 1, 200);
		} else {
			return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
		}
	}
	
	public static int CalcTrainingPriceHealth(int cur, bool cash) {
		if (cash) {
			return Mathf.Min((int)Mathf.Pow(cur, 1.3f) + 1, 200);
		} else {
			return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
		}
	}
	
	public static int CalcTrainingPriceMental(int cur, bool cash) {
		if (cash) {
			return Mathf.Min((int)Mathf.Pow(cur, 1.3f) + 1, 200);
		} else {
			return Mathf.Min(((int)Mathf.Pow(cur, 1.3f) + 1) * 100, 20000);
		}
	}
	
	public static string GetTrainingPointString(StatUpgradeInfo upgrade, int total) {
		int cur = upgrade.GetTotalPoint();
		
		return string.Format("{0} / {1}", cur, total);
	}
	
	public static string GetTrainingResultString(StatUpgradeInfo.Type type, int point) {
		// The format puts a space before signed values but not before zero, so a type of HEALTH
		// with point 3 gives "HEALTH +3", and point 0 gives "HEALTH0".
		return string.Format("{0}{1}", type.ToString(), point.ToString(" +#; -#;0"));
	}
	
	#endregion

	#region FX
	
	protected GameObject CreateGuiEffect(GameObject effect) {
		if (null == effect) {
			return null;
		}
		
		return CommonAction.CreateGameObjectAndAttach(effect, Constants.instance.guiCamera);
	}
	
	/// <summary>
	/// Refuses to spawn while an active object with the name recorded for uniqueName is still
	/// found. GameObject.Find matches any active object with that name, not just the one created
	/// here.
	/// </summary>
	protected GameObject CreateGuiEffect(GameObject effect, string uniqueName) {
		if (null == effect) {
			return null;
		}
		
		if (_uniqueObjectName.ContainsKey(uniqueName) && 
			GameObject.Find((string)_uniqueObjectName[uniqueName]) != null) {
			
			return null;
		}

		GameObject ret = CommonAction.CreateGameObjectAndAttach(effect, Constants.instance.guiCamera);
		
		// Records the new object's name, so the next call with the same key is blocked until that
		// object is gone or inactive.
		_uniqueObjectName[uniqueName] = ret.name;

		return ret;
	}
	
	public void CreateEffect(GameObject prefab, Vector3 position) {
		if (null == prefab) {
			return;
		}
		
		GameObject go = CommonAction.CreateGameObject(prefab);
		if (null == go) {
			return;
		}
		
		// The prefab is instantiated first and then moved to the world position.
		go.transform.position = position;
	}
	
	public void OnGameSelect() {
		// Every game-flow effect is chosen from the prefab set for the current game mode, and
		// nothing is spawned if that mode has none.
		EffectPrefabs2 ep = Constants.instance.GetEffectByMode(GameManager.instance.curGameMode);
		
		if (ep != null) {
			CommonAction.CreateGameObject(ep.gameSelect);
		}
	}
	
	public void OnGameStart() {
		EffectPrefabs2 ep = Constants.instance.GetEffectByMode(GameManager.instance.curGameMode);
		
		if (ep != null) {
			CommonAction.CreateGameObject(ep.gameStart);
		}
	}
	
	public void OnGameWin() {
		EffectPrefabs2 ep = Constants.instance.GetEffectByMode(GameManager.instance.curGameMode);
		if (ep != null) {
			CommonAction.CreateGameObject(ep.gameWin);
		}
	}
	
	public void OnGameOver() {
		EffectPrefabs2 ep = Constants.instance.GetEffectByMode(GameManager.instance.curGameMode);
		if (ep != null) {
			CommonAction.CreateGameObject(ep.gameOver);
		}
	}
	
	public void OnMatchResultLevelUp() {
		// The sound plays even when the LevelUp resource cannot be found.
		SoundManager.instance.PlaySound("LevelUp");
		
		GameObject go = (GameObject)ResourceManager.instance.FindResourceWithTag("LevelUp");
		if (null != go) {
			CommonAction.CreateGameObjectAutoAttach(go);
		}
	}
	
	public void OnMenuSelectQuickPlay() {
		
	}
	
	public void OnSelectWorldSeries() {
		
	}
	
	public void OnTrainReady() {
	}
	
	public void OnTrainRun() {
	}

	public void OnTrainGood() {
	}
	
	public void OnTrainMiss() {
	}
	
	public void OnBoughtItem() {
		
	}
	
	public void OnTrainingEnd(StatUpgradeInfo before, StatUpgradeInfo after) {
		StatUpgradeInfo.Type type = StatUpgradeInfo.Type.HEALTH;
		// Stops at the first changed stat. If nothing changed, type ends at TOTAL_COUNT.
		for (type = StatUpgradeInfo.Type.HEALTH; type < StatUpgradeInfo.Type.TOTAL_COUNT; type++) {
			if (before.GetValue(type) != after.GetValue(type)) {
				break;
			}
		}
		
		// Only the first changed stat chooses the effect, so a training that raised several stats
		// still spawns a single effect.
		GameObject go = Constants.instance.effectsTraining.GetValue(type);
		if (null != go) {
			CommonAction.CreateGameObject(go);
		}
	}
	
	public void OnComboHit(int combo) {
		GameObject go = null;
		// Every fifth combo (5, 10, ...) uses the extra effect if one is assigned, and otherwise
		// falls back to the normal combo effect; a combo of 0 also counts as a multiple of five.
		if (combo % 5 == 0) {
			go = Constants.instance.extraComboHitEffect;
		}
		
		if (null == go) {
			go = Constants.instance.comboHitEffect;
		}
		
		if (go) {
			GameObject effect = CommonAction.CreateGameObjectAndAttach(go, Constants.instance.guiCamera);
			if (effect) {
				string str = combo.ToString();
				// Every SpriteText under the spawned effect shows the combo count.
				SpriteText[] texts = effect.GetComponentsInChildren<SpriteText>();
				foreach (SpriteText ss in texts) {
					ss.Text = str;
				}
			}
		}
	}

	public void OnMegaPunchSuccess(Athlete hitter, Athlete target) {
		CommonAction.Vibrate();
	}
	
	public void OnMegaPunchReady(Athlete hitter) {
	}
	
	public void OnTryMegaPunch(Athlete hitter) {
		// If the dodging athlete starts the punch while its dodge window is still running, the
		// time scale is restored first.
		if (hitter == GameManager.instance.dodger && (Time.time < GameManager.instance.dodgeEndTime)) {
			TimeScaleManager.instance.Restore();
		}
		
		GUIEventHandler.instance.ShowRageGauge(hitter, false);
		GUIEventHandler.instance.UpdateRageGauge(hitter);
	}
	
	public void OnCommandNotice(Athlete target, string str) {
		if (!GameManager.instance.IsShowCommandNotice(target)) {
			return;
		}
		
		// Removes the previous notice before creating the next one. If creation fails, the static
		// field ends up null.
		CommonAction.SafeDestroy(lastCommandNotice);
		
		GameObject go = CommonAction.CreateGameObjectAutoAttach(Constants.instance.effectsInGame.commandNotice);
		if (go != null) {
			SpriteText[] texts = go.GetComponentsInChildren<SpriteText>();
			foreach (SpriteText iter in texts) {
				iter.Text = str;
			}
		}
		
		lastCommandNotice = go;
	}
	
	public void OnTryHit(Athlete hitter) {
		// The attack sound plays before the notice check, so it is heard even when no notice is
		// shown; hitter.curAttack must be set, because its display name is read.
		string soundName = "AttackBegin";
		SoundManager.instance.PlaySound(soundName);
		
		if (hitter == GameManager.instance.dodger && (Time.time < GameManager.instance.dodgeEndTime)) {
			TimeScaleManager.instance.Restore();
		}
		
		OnCommandNotice(hitter, hitter.curAttack.displayName);
	}
	
	public void OnWeavingSuccess(Athlete hitter, Athlete target) {
		// Only a successful dodge by the player plays the sound, but the notice is requested for
		// either side.
		if (GameManager.instance.IsPlayer(target)) {
			SoundManager.instance.PlaySound("PerfectDodge");
		}
		
		OnCommandNotice(target, StringTable.instance.GetItem(StringTable.StringId.InGame_WeavingSucces));
	}
	
	public void OnWeavingFail(Athlete hitter, Athlete target) {
		OnCommandNotice(target, StringTable.instance.GetItem(StringTable.StringId.InGame_WeavingFail));
	}
	
	protected void CreateKnockDownTextEffect() {
		GameObject knockDown = Constants.instance._EffectInGame.knockDown;
		if (knockDown) {
			CommonAction.CreateGameObjectAndAttach(knockDown, Constants.instance.guiCamera);
		}
	}
	
	public void OnKnockOut(Athlete sender) {
		// sender is not used; the knock-out effect always goes through the null-checked GUI
		// helper.
		CreateGuiEffect(Constants.instance.effectsInGame.knockOut);
	}
	
	public void OnRoundStart() {
		GameObject roundStart = Constants.instance._EffectInGame.roundStart;
		if (roundStart) {
			GameObject go = CommonAction.CreateGameObjectAndAttach(roundStart, Constants.instance.guiCamera);
			if (go) {
				// The current round number is written into every SpriteText of the spawned banner.
				string str =  GameManager.instance.curRound.ToString();
				SpriteText[] texts = go.GetComponentsInChildren<SpriteText>();
				foreach (SpriteText ss in texts) {
					ss.Text = str;
				}
			}
		}
	}
	
	public void OnRoundEnd() {
		SoundManager.instance.PlaySound(SoundManager.ROUND_END_SOUND_NAME);
		
		GameObject go = (GameObject)ResourceManager.instance.FindResourceWithTag("RoundEnd");
		if (go) {
			CommonAction.CreateGameObjectAndAttach(go, Constants.instance.guiCamera);
		}
	}

	public void OnResumeFight() {
		GameObject prefab = Constants.instance._EffectInGame.resumeFight;
		if (prefab) {
			CommonAction.CreateGameObjectAndAttach(prefab, Constants.instance.guiCamera);
		}
	}
	
	public void OnDown() {
		CreateKnockDownTextEffect();
		CommonAction.Vibrate();
		GUIEventHandler.instance.ShowPauseButton(false);
	}

	public void OnHit(Athlete hitter, Athlete target, NewAttackResult result) {
		GameManager gm = GameManager.instance;
		Constants cts = Constants.instance;
		
		// The static hitter is assigned before any hit effect prefab is instantiated.
		HitEffect.hitter = hitter;

		GameObject go = Constants.GetHitEffect(result, hitter.curAttackLevel);
		
		if (null != go) {
			CommonAction.CreateGameObjectAutoAttach(go);
		}
		
		// In PUB_MODE, hitting a downed target uses the counter variant of the extra effect chosen
		// by attack level; otherwise the extra effect depends only on the result.
		if ((GameManager.instance.CheckGameMode(GameModeID.PUB_MODE)) && target.down) {
			go = Constants.GetHitEffectExtraCounter(result, hitter.curAttackLevel);
		} else {
			go = Constants.GetHitEffectExtra(result);
		}
		if (null != go) {
			CommonAction.CreateGameObjectAutoAttach(go);
		}
		
		// The counter-hit overlay appears only when the hitter is the special-event target and the
		// result was a counter.
		if (gm.IsSpecialEventTarget(hitter) && result.counter) {
			go = cts._EffectInGame._PlayerCounterHit;
			if (null != go) {
				CommonAction.CreateGameObjectAndAttach(go, cts.guiCamera);
			}
		}
	}

	public void OnMegaPunchHit(Athlete hitter, Athlete target, NewAttackResult result) {
		HitEffect.hitter = hitter;
		
		// Unlike OnHit, only the base hit effect is spawned, with no extra or counter overlays.
		GameObject go = Constants.GetHitEffect(result, hitter.curAttackLevel);
		if (null != go) {
			CommonAction.CreateGameObjectAutoAttach(go);
		}
	}
	
	#endregion
	
    #endregion
}

/// <summary>
/// Groups the inputs for resolving one attack: both athletes, their actions and the time of the
/// hit.
/// </summary>
public class CalcAttackResultParam
{
    public Athlete hitter;
    public Athlete target;
    public Athlete.ActionID hitterAction;
    public Athlete.ActionID targetAction;
    public float hitTime;
}

public class NewAttackResult
{
    public enum eResult 
    {
        MISS,
        HIT,
        COUNTER,
        GUARD,

        END
    }
    
    public AttackAttribute attack;
    public eResult result;
    public float hitTime;
    
    public Athlete hitter;
    public Athlete target;
    
    /// <summary>
    /// A COUNTER result counts as a success even when the hit flag is false.
    /// </summary>
    public bool success { get { return this.hit || this.result == eResult.COUNTER; } }
    /// <summary>
    /// A guard counts as blocked only when the hit flag is not set.
    /// </summary>
    public bool blocked { get { return !this.hit && eResult.GUARD == this.result; } }
    public bool miss { get { return this.result == eResult.MISS; } }
    public bool counter { get { return this.result == eResult.COUNTER; } }
    public bool hit;
    public bool combo;
    
    public GameManager.DamageType damageType;
    public float damageDP;
    public float damageHP;

    /// <summary>
    /// Reads the target's live state each time, so it reflects the moment of reading rather than
    /// the moment of the attack.
    /// </summary>
    public bool down{ get { return this.target.down; }}
}
