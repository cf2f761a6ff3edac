/*
 * Static getters and setters keep the game's persistent values in PlayerPrefsX, plus one Game
 * Center flag in Unity's PlayerPrefs. Each method builds a string key, often a fixed prefix plus a
 * name or id, and reads it with a default for when nothing is stored. Several setters delete the
 * key instead of writing a neutral value (false, 0, -1 or an empty array), so the matching
 * getter's default takes its place. The record helpers build on one another: match results, KO win
 * rounds, hit counts, cures and league rankings all go through SetRecord and GetRecordArray under
 * the Records/ prefix. No state is held in the class between calls; each call reads or writes
 * storage directly.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// 게임의 여러 데이터를 관리합니다.
public class SaveData
{
    /// <summary>
    /// Each value is an index into the per-mode results array that SaveMatchResult stores, and
    /// MATCH_RESULT_SAVE_COUNT is that array's length, so reordering or inserting members changes
    /// what already-stored slots mean.
    /// </summary>
    public enum eMatchResultSave
    {
        KO_WIN = 0,
        KO_LOSE,
        TKO_WIN,
        TKO_LOSE,
        PERFECT_WIN,
        PERFECT_LOSE,
        MATCH_RESULT_SAVE_COUNT,
    }
    
    // 변경된 아이디라면 초기화합니다.
    public static void CheckUnique()
    {
        // Compares the stored DeviceID with the current device UUID, ignoring case; on a match
        // nothing is touched.
        string PlayerID = PlayerPrefsX.GetString("DeviceID");
        if (PlayerID.Equals(RalratiaHelper.getDeviceUUID(), StringComparison.OrdinalIgnoreCase))
            return;

        // On a mismatch all PlayerPrefsX data is wiped first and the new id is written after it,
        // so the id survives the reset and the next call returns early.
        PlayerPrefsX.Reset();
        PlayerPrefsX.SetString("DeviceID", RalratiaHelper.getDeviceUUID());
    }

    public static bool IsPaidApp()
    {
        // Until PurchasedApp has written PaidApp, the build parameter decides; any nonzero stored
        // or default value counts as paid.
        int defaultValue = BuildParam.paid;
        return PlayerPrefsX.GetInt("PaidApp", defaultValue) == 0 ? false : true;
    }

    public static bool IsShowTutorial()
    {
        bool show = true;
        // The tutorial shows by default until SetShowTutorial(false) is stored.
        return PlayerPrefsX.GetBool("ShowTutorial", show);
    }

    public static void SetShowTutorial(bool show)
    {
        PlayerPrefsX.SetBool("ShowTutorial", show);
    }

    public static void PurchasedApp(bool purchased)
    {
        PlayerPrefsX.SetInt("PaidApp", purchased ? 1 : 0);
    }
    
    public static bool GetUnlockBoxerLimit()
    {
        return PlayerPrefsX.GetBool("UnlockBoxerLimit", false);
    }
    
    public static void SetUnlockBoxerLimit(bool enable)
    {
        PlayerPrefsX.SetBool("UnlockBoxerLimit", enable);
    }
    
    public static bool DidRewardUnlockBoxerAll()
    {
        return PlayerPrefsX.GetBool("UnlockBoxerAll", false);
    }
    
    public static void SetRewardUnlockBoxerAll(bool reward)
    {
        PlayerPrefsX.SetBool("UnlockBoxerAll", reward);
    }
    
    public static bool GetInvertWeavingKey()
    {
        return PlayerPrefsX.GetBool("InvertWeavingKey", false);
    }
    
    public static void SetInvertWeavingKey(bool invert)
    {
        PlayerPrefsX.SetBool("InvertWeavingKey", invert);
    }
    
    #region Player
    public static bool IsPlayerRegistered()
    {
        // Registration depends only on a stored Country key. GetPlayerCountry falls back to
        // defaults without writing, so only SetPlayerCountry makes this true.
        return PlayerPrefsX.HasKey("Country");
    }
    
    public static bool IsGameCenterOn()
    {
        // This flag is kept in Unity's PlayerPrefs rather than PlayerPrefsX; an unwritten key
        // reads as 0, which means off.
        return PlayerPrefs.GetInt("GameCenter/Enable") == 0 ? false : true;
    }

    public static void EnableGameCenter(bool enable)
    {
        PlayerPrefs.SetInt("GameCenter/Enable", enable ? 1 : 0);
    }

    public static void SetPlayerName(string name)
    {
        // The name goes under the ID key, the same key that GetPlayerID and GetPlayerName read.
        PlayerPrefsX.SetString("ID", name);

    }

    public static string GetPlayerID()
    {
        return PlayerPrefsX.GetString("ID", string.Empty);
    }

    public static string GetPlayerName()
    {
        // This uses the same key as GetPlayerID; only the fallback differs, an empty string there
        // and Unknown here.
        return PlayerPrefsX.GetString("ID", "Unknown");

    }

    public static string GetPlayerCountry()
    {
        // Fallback chain: the stored Country, else the configured setting, else wd when the
        // setting is null or empty.
        string defaultCountry = Setting.instance.GetStringValue("/setting/game/country");
        if (defaultCountry == null || defaultCountry.Length == 0)
            defaultCountry = "wd";

        return PlayerPrefsX.GetString("Country", defaultCountry);
    }

    public static void SetPlayerCountry(string country)
    {
        PlayerPrefsX.SetString("Country", country);
    }

    public static int GetMoney(bool coco)
    {
        // coco selects the Cash balance through GetCoco; otherwise the GameMoney balance through
        // GetCoin.
        return coco ? GetCoco() : GetCoin();
    }

    public static void SetMoney(bool coco, int money)
    {
        if (coco)
            SetCoco(money);
        else
            SetCoin(money);
    }

    public static int GetCoin()
    {
        // Until the first SetCoin, the balance reads as the configured starting amount, not zero.
        int defaultCoin = Setting.instance.GetIntValue("/setting/game/money");
        return PlayerPrefsX.GetInt("GameMoney", defaultCoin);
    }

    public static void SetCoin(int money)
    {
        // A negative result is stored as 0, e.g. SetCoin(-30) saves 0, so an overspend cannot
        // leave a negative balance.
        PlayerPrefsX.SetInt("GameMoney", Mathf.Max(0, money));
    }

    public static int GetCoco()
    {
        int defaultCash = Setting.instance.GetIntValue("/setting/game/cash");
        return PlayerPrefsX.GetInt("Cash", defaultCash);
    }

    public static void SetCoco(int cash)
    {
        PlayerPrefsX.SetInt("Cash", Mathf.Max(0, cash));
    }

    public static int GetExp()
    {
        return PlayerPrefsX.GetInt("Exp", 0);
    }

    public static void SetExp(int exp)
    {
        PlayerPrefsX.SetInt("Exp", Mathf.Max(0, exp));
    }

    public static int GetLevel()
    {
        return PlayerPrefsX.GetInt("Level", 1);
    }

    public static void SetLevel(int level)
    {
        int maxLevel = Constants.instance.maxLevel;
        // Level is clamped into 1..maxLevel; e.g. with maxLevel 30, SetLevel(0) stores 1 and
        // SetLevel(45) stores 30.
        PlayerPrefsX.SetInt("Level", Mathf.Clamp(level, 1, maxLevel));
    }

    public static int GetCondition()
    {
        // Defaults to 100 when unset; SetCondition stores whatever it is given, with no clamping.
        return PlayerPrefsX.GetInt("Condition", 100);
    }

    public static void SetCondition(int condition)
    {
        PlayerPrefsX.SetInt("Condition", condition);
    }

    public static string GetPlayerLeague()
    {
        return PlayerPrefsX.GetString("League", "kr");

    }

    public static void SetPlayerLeague(string league)
    {
        PlayerPrefsX.SetString("League", league);

    }
    #endregion

    #region ItemInfo
    public static void SetWearedItemID(int wearPos, int itemID)
    {
        // There is one key per equipment slot, e.g. slot 2 uses WearedItem2; -1, also the getter's
        // default, means the slot is empty.
        PlayerPrefsX.SetInt("WearedItem" + wearPos, itemID);
    }

    public static int GetWearedItemID(int wearPos)
    {
        return PlayerPrefsX.GetInt("WearedItem" + wearPos, -1);
    }

    public static int[] GetWearingItems()
    {
        // The result is indexed by slot position 0..EquipPosCount-1, and each entry is an item id
        // or -1.
        int arrayCount = ShopItemInfo.EquipPosCount;
        int[] items = new int[arrayCount];

        for (int i = 0; i < arrayCount; ++i)
        {
            items[i] = GetWearedItemID(i);
        }

        return items;
    }

    public static bool IsWearedItem(int itemID)
    {
        int count = ShopItemInfo.EquipPosCount;
        // Linear scan over all slots; an itemID of -1 matches any empty slot.
        for (int i = 0; i < count; ++i)
        {
            if (GetWearedItemID(i) == itemID)
                return true;
        }

        return false;
    }

    public static void SetItemPurchased(int itemID, bool bBuy)
    {
        string itemKey = string.Format("ItemBuy{0}", itemID);
        // Un-purchasing deletes the key instead of storing 0, so IsItemPurchased takes its HasKey
        // branch for that item.
        if (bBuy)
        {
            PlayerPrefsX.SetInt(itemKey, 1);
        }
        else
        {
            PlayerPrefsX.DeleteKey(itemKey);
        }
    }

    public static bool IsItemPurchased(int itemID)
    {
        string itemKey = string.Format("ItemBuy{0}", itemID);
        if (!PlayerPrefsX.HasKey(itemKey))
            return false;

        // Any nonzero stored value counts as purchased.
        bool isPurchased = (PlayerPrefsX.GetInt(itemKey, 0) == 0) ? false : true;
        return isPurchased;
    }

    public static void SetNewItems(int[] items)
    {
        string key = "NewItems";
        // Null or empty input clears the key, and GetNewItems then returns a new empty array, so
        // callers never get null for a missing list.
        if (null == items || 0 == items.Length)
        {
            PlayerPrefsX.DeleteKey(key);
            return;
        }

        PlayerPrefsX.SetIntArray(key, items);
    }

    public static int[] GetNewItems()
    {
        string key = "NewItems";
        if (PlayerPrefsX.HasKey(key))
            return PlayerPrefsX.GetIntArray(key);

        return new int[0];
    }

    /// <summary>
    /// Uses the same empty-deletes scheme as SetNewItems, under its own key.
    /// </summary>
    public static void SetNewSetItems(int[] items)
    {
        string key = "NewSetItems";
        if (null == items || 0 == items.Length)
        {
            PlayerPrefsX.DeleteKey(key);
            return;
        }

        PlayerPrefsX.SetIntArray(key, items);
    }

    public static int[] GetNewSetItems()
    {
        string key = "NewSetItems";
        if (PlayerPrefsX.HasKey(key))
            return PlayerPrefsX.GetIntArray(key);

        return new int[0];
    }

    public static int GetSkillLevel(int id)
    {
        string key = string.Format("Skills/{0}", id);
        // A missing key and level 0 mean the same thing, because SetSkillLevel(id, 0) deletes the
        // key.
        if (!PlayerPrefsX.HasKey(key))
            return 0;

        return PlayerPrefsX.GetInt(key, 0);
    }

    public static void SetSkillLevel(int id, int level)
    {
        string key = string.Format("Skills/{0}", id);
        if (0 == level)
        {
            PlayerPrefsX.DeleteKey(key);
            return;
        }

        PlayerPrefsX.SetInt(key, level);
    }

    public static bool IsSkillNoticed(int id)
    {
        string key = string.Format("SkillNotice/{0}", id);

        // Unset means the skill has not been noticed yet.
        if (!PlayerPrefsX.HasKey(key))
            return false;

        return PlayerPrefsX.GetBool(key, false);
    }

    public static void SetSkillNoticed(int id, bool noticed)
    {
        string key = string.Format("SkillNotice/{0}", id);
        PlayerPrefsX.SetBool(key, noticed);
    }

    public static int GetMegaPunchSkill()
    {
        string key = "Skills/MegaPunch";
        // -1 means no mega punch skill is chosen; SetMegaPunchSkill(-1) deletes the key, so this
        // branch is what reports it.
        if (!PlayerPrefsX.HasKey(key))
            return -1;

        return PlayerPrefsX.GetInt(key, -1);
    }

    public static void SetMegaPunchSkill(int id)
    {
        string key = "Skills/MegaPunch";
        if (-1 == id)
        {
            PlayerPrefsX.DeleteKey(key);
            return;
        }

        PlayerPrefsX.SetInt(key, id);
    }

    public static bool IsFirstTimeBuyItem()
    {
        // Returns the HaveDoneBuyItem flag written by FirstTimeBuyItem, false until it is set.
        return PlayerPrefsX.GetBool("HaveDoneBuyItem", false);
    }

    public static void FirstTimeBuyItem(bool done)
    {
        PlayerPrefsX.SetBool("HaveDoneBuyItem", done);
    }

    public static void SetItemPurchaseCount(int count)
    {
        PlayerPrefsX.SetInt("ItemPurchaseCount", count);
    }
    #endregion

    #region EventCount
    public static void SetEventCount(string name, int count)
    {
        string key = string.Format("EventCount/{0}", name);
        PlayerPrefsX.SetInt(key, count);
    }

    public static void AddEventCount(string name, int add)
    {
        string key = string.Format("EventCount/{0}", name);

        // Read-modify-write that starts from 0 for a name never counted before; a negative add
        // lowers the count.
        int cur = PlayerPrefsX.GetInt(key, 0) + add;
        PlayerPrefsX.SetInt(key, cur);
    }

    public static int GetEventCount(string name)
    {
        string key = string.Format("EventCount/{0}", name);
        return PlayerPrefsX.GetInt(key, 0);
    }
    #endregion

    #region Notice
    public static void SetNoticeNew(string name, bool set)
    {
        string key = string.Format("Notice/{0}", name);
        // false removes the key rather than storing false, so only names currently flagged as new
        // have a key.
        if (set)
            PlayerPrefsX.SetBool(key, set);
        else
            PlayerPrefsX.DeleteKey(key);
    }

    public static bool GetNoticeNew(string name)
    {
        string key = string.Format("Notice/{0}", name);
        return PlayerPrefsX.GetBool(key);
    }
    #endregion

    #region Reset
    public static void ResetPurchase()
    {
        // Deletes the ItemBuy keys for ids 0 through 998, then sets every equipment slot to -1, so
        // no item in that range stays worn after losing its purchase.
        int count = 999;
        for (int i = 0; i < count; ++i)
            PlayerPrefsX.DeleteKey("ItemBuy" + i);

        count = ShopItemInfo.EquipPosCount;
        for (int i = 0; i < count; ++i)
            SetWearedItemID(i, -1);
    }
    #endregion

    #region Booster
    public static int GetBoostCount(eBoosterType type)
    {
        // The key uses the enum member's name, as Boost/<name>, so renaming an eBoosterType member
        // leaves its stored count under the old name.
        return PlayerPrefsX.GetInt(string.Format("Boost/{0}", type.ToString()), 0);
    }

    public static void SetBoostCount(eBoosterType type, int count)
    {
        // A negative count is stored as 0.
        PlayerPrefsX.SetInt(string.Format("Boost/{0}", type.ToString()), Mathf.Max(0, count));
    }
    #endregion

    #region StatUpgrade
    public static StatUpgradeInfo GetLevelStatus()
    {
        StatUpgradeInfo info = new StatUpgradeInfo();
        // The two StatUpgradeInfo records differ only by the prefix passed to Load and Save: Level
        // here, Player in GetUpgrade, SetUpgrade and ResetUpgrade.
        info.Load("Level");
        return info;
    }

    public static void SetLevelStatus(StatUpgradeInfo status)
    {
        status.Save("Level");
    }

    public static StatUpgradeInfo GetUpgrade()
    {
        StatUpgradeInfo info = new StatUpgradeInfo();
        info.Load("Player");
        return info;
    }

    public static void SetUpgrade(StatUpgradeInfo upgrade)
    {
        upgrade.Save("Player");
    }

    public static void ResetUpgrade()
    {
        // Saving a newly constructed instance overwrites the Player record with whatever a fresh
        // StatUpgradeInfo holds.
        StatUpgradeInfo info = new StatUpgradeInfo();
        info.Save("Player");
    }
    #endregion

    #region League
    public static void SetLeagueBestMoney(string name, int money)
    {
        // This only raises the stored best; a lower or equal amount is ignored.
        int bestMoney = GetLeagueBestMoney(name);
        if (money > bestMoney)
            PlayerPrefsX.SetInt("WorldSeries/BestMoney/" + name, money);
    }

    public static int GetLeagueBestMoney(string name)
    {
        return PlayerPrefsX.GetInt("WorldSeries/BestMoney/" + name, 0);
    }

    public static void SetLeagueLosingStreaks(int count)
    {
        PlayerPrefsX.SetInt("WorldSeries/LosingStreaks", count);
    }

    public static int GetLeagueLosingStreaks()
    {
        return PlayerPrefsX.GetInt("WorldSeries/LosingStreaks", 0);
    }

    public static int GetMatchLeaveCount()
    {
        // Stored as the LeaveMatch event count, so AddEventCount("LeaveMatch", n) changes this
        // same value.
        return GetEventCount("LeaveMatch");
    }

    public static void SetMatchLeaveCount(int count)
    {
        SetEventCount("LeaveMatch", count);
    }

    public static void SetNewestLeague(string name)
    {
        string key = "NewestLeague";

        // An empty name clears the key instead of storing an empty string.
        if (0 == name.Length)
        {
            PlayerPrefsX.DeleteKey(key);
            return;
        }

        PlayerPrefsX.SetString(key, name);
    }

    public static string GetNewestLeague()
    {
        string key = "NewestLeague";
        return PlayerPrefsX.GetString(key);
    }

    public static void SetLeagueUnlocked(string name, bool unlocked)
    {
        if (null == name || 0 == name.Length)
            return;

        string key = "UnlockedLeague/" + name;

        // The previous value is checked before the write: the league counts as new unless its key
        // exists and already reads true. A new league becomes the newest league; the unlocked
        // argument takes no part in this check.
        bool bNewUnlock = true;
        if (PlayerPrefsX.HasKey(key))
        {
            if (GetLeagueUnlocked(name))
                bNewUnlock = false;
        }

        PlayerPrefsX.SetBool(key, unlocked);

        if (bNewUnlock)
            SetNewestLeague(name);
    }

    public static bool GetLeagueUnlocked(string name)
    {
        string key = "UnlockedLeague/" + name;
        return PlayerPrefsX.GetBool(key, false);
    }
    #endregion

    #region Boxer
    public static void SetBoxerUnlocked(string name, bool unlocked)
    {
        string key = "UnlockedBoxer/" + name;
        // Besides the per-boxer key, a running total under NumUnlockedBoxer moves up or down by
        // one on each call. It is not recounted from the per-boxer keys, so it matches them only
        // when each call really flips that boxer's state.
        if (unlocked)
        {
            PlayerPrefsX.SetInt(key, 1);
            key = "NumUnlockedBoxer";
            PlayerPrefsX.SetInt(key, GetUnlockedBoxerCount() + 1);
        }
        else
        {
            PlayerPrefsX.DeleteKey(key);
            key = "NumUnlockedBoxer";
            PlayerPrefsX.SetInt(key, GetUnlockedBoxerCount() - 1);
        }
    }

    public static bool GetBoxerUnlocked(string name)
    {
        string key = "UnlockedBoxer/" + name;
        // Only a stored 1 counts as unlocked; the missing-key default of 0 reads as locked.
        int unlocked = PlayerPrefsX.GetInt(key, 0);
        return unlocked == 1 ? true : false;
    }

    public static int GetUnlockedBoxerCount()
    {
        string key = "NumUnlockedBoxer";
        return PlayerPrefsX.GetInt(key, 0);
    }

    public static void SetLastSelectedBoxer(string name)
    {
        string key = "Exhibition/LastBoxer";
        PlayerPrefsX.SetString(key, name);
    }

    public static string GetLastSelectedBoxer()
    {
        string key = "Exhibition/LastBoxer";
        return PlayerPrefsX.GetString(key, string.Empty);
    }
    #endregion

    #region MissionMode
    public static void SetCurrentMission(string name)
    {
        string key = "Mission/Current";
        PlayerPrefsX.SetString(key, name);
    }

    public static string GetCurrentMission()
    {
        string key = "Mission/Current";
        return PlayerPrefsX.GetString(key, string.Empty);
    }

    public static void SetMatchCountNoMission(int count)
    {
        PlayerPrefsX.SetInt("Mission/NoMission", count);
    }

    public static int GetMatchCountNoMission()
    {
        return PlayerPrefsX.GetInt("Mission/NoMission", 0);
    }

    public static void SetMissionComplete(string name, bool complete)
    {
        string key = string.Format("Mission/Record/{0}", name);
        // records[0] counts completions and records[1] counts every call, completed or not, so
        // this relies on GetMissionRecord giving at least two entries. E.g. {3, 5} becomes {4, 6}
        // on a completion and {3, 6} otherwise.
        int[] records = GetMissionRecord(name);
        if (complete)
            ++records[0];
        ++records[1];

        PlayerPrefsX.SetIntArray(key, records);
    }

    public static int[] GetMissionRecord(string name)
    {
        string key = string.Format("Mission/Record/{0}", name);
        return PlayerPrefsX.GetIntArray(key, 0, 2);
    }

    public static void SetLastMissionComplete(bool complete)
    {
        PlayerPrefsX.SetBool("Mission/Last/Complete", complete);
    }

    public static bool GetLastMissionComplete()
    {
        return PlayerPrefsX.GetBool("Mission/Last/Complete", false);
    }
    #endregion

    #region Achievement
    public static void SetAchievementComplete(string name, bool complete)
    {
        // Clearing deletes the key, and the getter's false default then applies.
        string key = string.Format("Achievements/Clear/{0}", name);
        if (complete)
            PlayerPrefsX.SetBool(key, complete);
        else
            PlayerPrefsX.DeleteKey(key);
    }

    public static bool GetAchievementComplete(string name)
    {
        string key = string.Format("Achievements/Clear/{0}", name);
        return PlayerPrefsX.GetBool(key, false);
    }

    public static void SetAchievementCount(string name, int count)
    {
        string key = string.Format("Achievements/Count/{0}", name);
        PlayerPrefsX.SetInt(key, count);
    }

    public static int GetAchievementCount(string name)
    {
        string key = string.Format("Achievements/Count/{0}", name);
        return PlayerPrefsX.GetInt(key);
    }
    #endregion

    #region Record
    public static void SetRecord(string mode, string type, int record)
    {
        // Records/{mode}/{type} is the same key that SetRecord(string, int) builds for
        // "mode/type", so the overloads can reach each other's values; e.g. Graves plus BestScore
        // gives Records/Graves/BestScore.
        string key = string.Format("Records/{0}/{1}", mode, type);
        PlayerPrefsX.SetInt(key, record);
    }

    public static int GetRecord(string mode, string type)
    {
        string key = string.Format("Records/{0}/{1}", mode, type);
        return PlayerPrefsX.GetInt(key, 0);
    }

    public static void SetRecord(string type, int record)
    {
        // Many helpers go through this overload with slashed types; e.g. SetHitCount("Jab", n)
        // writes Records/Hit/Jab.
        string key = string.Format("Records/{0}", type);
        PlayerPrefsX.SetInt(key, record);
    }

    public static int GetRecord(string type)
    {
        string key = string.Format("Records/{0}", type);
        return PlayerPrefsX.GetInt(key, 0);
    }

    public static void SetRecord(string type, int[] records)
    {
        // Int arrays share the same prefix; e.g. SetMatchResults("Arcade", r) lands at
        // Records/MatchResult/Arcade.
        string key = string.Format("Records/{0}", type);
        PlayerPrefsX.SetIntArray(key, records);
    }

    public static int[] GetRecordArray(string type)
    {
        string key = string.Format("Records/{0}", type);
        return PlayerPrefsX.GetIntArray(key);
    }

    public static int GetGravesBestScore()
    {
        return GetRecord("Graves", "BestScore");
    }

    public static void SetGravesBestScore(int score)
    {
        int bestScore = GetRecord("Graves", "BestScore");
        // Only a strictly higher score is written; ties and lower scores return early.
        if (bestScore >= score)
            return;

        SetRecord("Graves", "BestScore", score);
    }

    public static void SetMatchRecord(string enemyName, int win, int lose)
    {
        // Per-opponent tallies such as Records/Arcade/Win/<enemyName>; both values are
        // overwritten, not added to.
        SetRecord("Arcade", string.Format("Win/{0}", enemyName), win);
        SetRecord("Arcade", string.Format("Lose/{0}", enemyName), lose);
    }

    public static void GetMatchRecord(string enemyName, out int win, out int lose)
    {
        win = GetRecord("Arcade", string.Format("Win/{0}", enemyName));
        lose = GetRecord("Arcade", string.Format("Lose/{0}", enemyName));
    }

    public static void SetMaxComboHit(int combo)
    {
        int maxCombo = GetMaxComboHit();
        // Only a new maximum is written.
        if (combo > maxCombo)
            SetRecord("MaxComboHit", combo);
    }

    public static int GetMaxComboHit()
    {
        return GetRecord("MaxComboHit");
    }

    public static void SetHitCount(string type, int count)
    {
        string key = string.Format("Hit/{0}", type);
        SetRecord(key, count);
    }

    public static int GetHitCount(string type)
    {
        string key = string.Format("Hit/{0}", type);
        return GetRecord(key);
    }

    public static int[] GetWinRound(string mode)
    {
        // For mode Arcade this is Records/MatchResult/Arcade/KoWinRound, stored beside the results
        // array at Records/MatchResult/Arcade.
        string key = string.Format("MatchResult/{0}/KoWinRound", mode);
        return GetRecordArray(key);
    }

    public static void SetWinRound(string mode, int[] records)
    {
        string key = string.Format("MatchResult/{0}/KoWinRound", mode);
        SetRecord(key, records);
    }

    public static int GetMatchCount(string mode)
    {
        int[] results = GetMatchResults(mode);
        if (null == results || 0 == results.Length)
            return 0;

        int matchCount = 0;
        // Sums only the first four slots: KO_WIN, KO_LOSE, TKO_WIN and TKO_LOSE. The PERFECT slots
        // are left out because SaveMatchResult also counts each perfect match in one of those
        // four. E.g. {3,1,2,0,1,0} gives 6.
        for (int i = 0, icount = Mathf.Min(4, results.Length); i < icount; ++i)
            matchCount += results[i];

        return matchCount;
    }

    public static int GetArcadeMatchCount(string opponentName)
    {
        string key = string.Format("Arcade/MatchCount/{0}", opponentName);
        return PlayerPrefsX.GetInt(key);
    }

    public static void SetArcadeMatchCount(string opponentName, int count)
    {
        string key = string.Format("Arcade/MatchCount/{0}", opponentName);
        PlayerPrefsX.SetInt(key, count);
    }

    public static int GetArcadeCompleteGrade(string opponentName)
    {
        string key = string.Format("Arcade/Complete/{0}", opponentName);
        // Returns -1 when no grade is stored; SetArcadeCompleteGrade deletes the key for negative
        // grades, so they also read back as -1.
        return PlayerPrefsX.GetInt(key, -1);
    }

    public static void SetArcadeCompleteGrade(string opponentName, int grade)
    {
        string key = string.Format("Arcade/Complete/{0}", opponentName);
        if (0 > grade)
            PlayerPrefsX.DeleteKey(key);
        else
            PlayerPrefsX.SetInt(key, grade);
    }

    public static float GetFastestKO()
    {
        string key = "Records/FastestKO";
        // The float.MaxValue default makes the first recorded KO time always smaller, so it gets
        // stored.
        return PlayerPrefsX.GetFloat(key, float.MaxValue);
    }

    protected static void SetFastestKO(float time)
    {
        string key = "Records/FastestKO";
        PlayerPrefsX.SetFloat(key, time);
    }

    public static float GetFastestKO(string name)
    {
        string key = string.Format("Records/FastestKO/{0}", name);
        return PlayerPrefsX.GetFloat(key, float.MaxValue);
    }

    public static void SetFastestKO(string name, float time)
    {
        // The overall best and the per-opponent best are compared separately, so a time can set
        // the opponent's best without beating the overall one. E.g. with overall 40.0 and opponent
        // 55.0, a time of 48.0 updates only the opponent key.
        float fastestKO = GetFastestKO();
        float fastKO = GetFastestKO(name);

        if (time < fastestKO)
            SetFastestKO(time);

        if (time < fastKO)
        {
            string key = string.Format("Records/FastestKO/{0}", name);
            PlayerPrefsX.SetFloat(key, time);
        }
    }

    public static void SaveMatchResult(string mode, bool win, bool ko, bool perfect, int round)
    {
        // The results array has one slot per eMatchResultSave value and starts zeroed when nothing
        // is stored yet.
        int[] results = GetMatchResults(mode);
        if (null == results || 0 == results.Length)
            results = new int[(int)eMatchResultSave.MATCH_RESULT_SAVE_COUNT];

        int index = 0;
        // Each match lands in exactly one KO or TKO slot by outcome, and a perfect match is
        // counted again in a PERFECT slot. E.g. a perfect KO win increments slots 0 and 4.
        if (ko)
        {
            index = win ? (int)eMatchResultSave.KO_WIN : (int)eMatchResultSave.KO_LOSE;
        }
        else
        {
            index = win ? (int)eMatchResultSave.TKO_WIN : (int)eMatchResultSave.TKO_LOSE;
        }
        ++results[index];

        if (perfect)
        {
            index = win ? (int)eMatchResultSave.PERFECT_WIN : (int)eMatchResultSave.PERFECT_LOSE;
            ++results[index];
        }

        SetMatchResults(mode, results);

        // Win rounds change only for KO wins. round indexes the array directly, so it must be
        // within its bounds, 0..2 when the array is newly created. The array is written back even
        // when nothing changed.
        int[] winRounds = GetWinRound(mode);
        if (null == winRounds || 0 == winRounds.Length)
            winRounds = new int[3];
        if (win && ko)
            ++winRounds[round];
        SetWinRound(mode, winRounds);
    }

    public static int[] GetMatchResults(string mode)
    {
        string key = string.Format("MatchResult/{0}", mode);
        return GetRecordArray(key);
    }

    public static void SetMatchResults(string mode, int[] records)
    {
        string key = string.Format("MatchResult/{0}", mode);
        SetRecord(key, records);
    }

    public static int GetMatchResult(string mode, eMatchResultSave type)
    {
        int[] results = GetMatchResults(mode);
        int index = (int)type;
        // A missing array, or one too short for the index, yields 0 instead of throwing.
        if (null != results && results.Length > index)
            return results[index];

        return 0;
    }

    public static int GetKoCount(string mode)
    {
        return GetMatchResult(mode, eMatchResultSave.KO_WIN);
    }

    public static int GetTkoCount(string mode)
    {
        return GetMatchResult(mode, eMatchResultSave.TKO_WIN);
    }

    public static int GetLoseCount(string mode)
    {
        int answer = 0;
        // Losses add the KO and TKO loss slots; PERFECT_LOSE is not added, since those matches
        // already sit in one of them.
        answer += GetMatchResult(mode, eMatchResultSave.KO_LOSE);
        answer += GetMatchResult(mode, eMatchResultSave.TKO_LOSE);

        return answer;
    }

    public static int GetPerfectCount(string mode)
    {
        return GetMatchResult(mode, eMatchResultSave.PERFECT_WIN);
    }

    public static int[] GetLeagueResult(string league)
    {
        string key = string.Format("LeagueRanking/{0}", league);
        return GetRecordArray(key);
    }

    public static void SaveLeagueResult(string league, int ranking)
    {
        int[] results = GetLeagueResult(league);
        if (null == results || 0 == results.Length)
            results = new int[4];

        // Rankings outside 0..3 are clamped into the four slots, e.g. 7 counts as 3 and -1 as 0.
        int rank = Mathf.Clamp(ranking, 0, 3);
        ++results[rank];

        SetRecord(string.Format("LeagueRanking/{0}", league), results);
    }

    public static void SetCureCount(int count)
    {
        SetRecord("Cure", count);
    }

    public static int GetCureCount()
    {
        return GetRecord("Cure");
    }

    public static void SetRegisterBoxerCount(int count)
    {
        SetRecord("RegisterBoxer", count);
    }

    public static int GetRegisterBoxerCount()
    {
        return GetRecord("RegisterBoxer");
    }
    #endregion

    #region Review
    public static int GetReviewShowCount()
    {
        return PlayerPrefsX.GetInt("Review/Showed", 0);
    }

    public static void SetReviewShowCount(int count)
    {
        PlayerPrefsX.SetInt("Review/Showed", count);
    } 

    public static int GetReviewPeriod()
    {
        return PlayerPrefsX.GetInt("Review/Period", 0);
    }

    public static void SetReviewPeriod(int period)
    {
        PlayerPrefsX.SetInt("Review/Period", Mathf.Max(0, period));
    }

    public static bool IsReviewDone()
    {
        // Reviews are done once the show count reaches Constants.reviewCount.
        return GetReviewShowCount() >= Constants.reviewCount;
    }

    public static bool IsReviewTime()
    {
        if (IsReviewDone())
            return false;

        // Countdown: a stored period of 0 fires and reloads reviewPeriod-1, and any other value
        // just decrements. E.g. with reviewPeriod 3, calls see 0 (true, store 2), 2 (false, store
        // 1), 1 (false, store 0), then 0 (true), so one call in three returns true.
        // SetReviewPeriod clamps at 0, so a reviewPeriod of 0 makes every call true.
        int period = GetReviewPeriod();
        if (0 == period)
        {
            SetReviewPeriod(Constants.reviewPeriod - 1);
            return true;
        }

        SetReviewPeriod(period - 1);

        return false;
    }

    public static void OnReviewDone()
    {
        // Jumping the show count straight to reviewCount makes IsReviewDone true, and IsReviewTime
        // then always returns false.
        SetReviewShowCount(Constants.reviewCount);
    }

    public static void OnReviewShowed()
    {
        SetReviewShowCount(GetReviewShowCount() + 1);
    }
    #endregion

    #region GiftItem
    public static void PushGiftItem(int itemIndex, int itemAmount)
    {
        // Pending gifts are two parallel arrays, where index i of one matches index i of the
        // other, used as a first-in first-out queue; pushes append at the end.
        var indexArray = PlayerPrefsX.GetIntArray("GiftItemIndexes", 0, 0);
        var amountArray = PlayerPrefsX.GetIntArray("GiftItemAmounts", 0, 0);

        var indexList = new List<int>(indexArray);
        var amountList = new List<int>(amountArray);

        indexList.Add(itemIndex);
        amountList.Add(itemAmount);

        PlayerPrefsX.SetIntArray("GiftItemIndexes", indexList.ToArray());
        PlayerPrefsX.SetIntArray("GiftItemAmounts", amountList.ToArray());
    }

    public static void PopGiftItem(ref int itemIndex, ref int itemAmount)
    {
        var indexArray = PlayerPrefsX.GetIntArray("GiftItemIndexes", 0, 0);
        var amountArray = PlayerPrefsX.GetIntArray("GiftItemAmounts", 0, 0);

        var indexList = new List<int>(indexArray);
        var amountList = new List<int>(amountArray);

        // An empty queue is reported as -1 for both outputs.
        if (indexList.Count < 1)
        {
            itemIndex = -1;
            itemAmount = -1;
            return;
        }
        // Takes the oldest entry at index 0. This assumes the amount array is at least as long as
        // the index array; GetGiftItemCount brings them back in step by emptying both when their
        // lengths differ.
        itemIndex = indexList[0];
        itemAmount = amountList[0];

        indexList.RemoveAt(0);
        amountList.RemoveAt(0);

        PlayerPrefsX.SetIntArray("GiftItemIndexes", indexList.ToArray());
        PlayerPrefsX.SetIntArray("GiftItemAmounts", amountList.ToArray());
    }

    public static int GetGiftItemCount()
    {
        var indexArray = PlayerPrefsX.GetIntArray("GiftItemIndexes", 0, 0);
        var amountArray = PlayerPrefsX.GetIntArray("GiftItemAmounts", 0, 0);
        
        var indexList = new List<int>(indexArray);
        var amountList = new List<int>(amountArray);

        // On a length mismatch both stored arrays are emptied so that later pushes start paired
        // again. The count returned comes from the list read before that reset.
        if (indexList.Count != amountList.Count)
        {
            PlayerPrefsX.SetIntArray("GiftItemIndexes", new int[0]);
            PlayerPrefsX.SetIntArray("GiftItemAmounts", new int[0]);
        }

        return indexList.Count;
    }
    #endregion
}
