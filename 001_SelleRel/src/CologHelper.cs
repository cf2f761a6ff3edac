/*
 * Reports game analytics events through CologEventHandler. Awake registers the single instance,
 * and Start initializes the handler with host, game id and version from Setting and then sends
 * LAUNCH. Enabling the component subscribes it to successful purchases. Static helpers build a
 * string dictionary, usually with the common user data, and send a named event, but do nothing
 * unless both this instance and the handler exist. Pausing ends the timed GAMEPLAY event, and
 * resuming starts it again for the current game mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CologHelper : MonoBehaviour {
    protected static CologHelper _instance = null;
    public static CologHelper instance {
        get { return _instance; }
    }

    /// <summary>
    /// Checked by every static reporter; OnLaunch and the purchase handler skip it because they run
    /// only from a live instance.
    /// </summary>
    public static bool isAvailable {
        get {
            return instance != null && CologEventHandler.instance != null;
        }
    }

	void Start () {
        CologEventHandler.instance.Init(Setting.instance.GetStringValue("/setting/colog/server_host"),
										Setting.instance.GetStringValue("/setting/colog/game_id"),
										Setting.instance.GetStringValue("/setting/version_name"));
        
        OnLaunch();
	}
    /// <summary>
    /// Subscribed here and removed in OnDisable, so a disabled or destroyed helper receives no
    /// purchase callbacks.
    /// </summary>
    void OnEnable() {
        PurchaseManager.sPurchaseSuccessful += OnInAppPurchaseSuccessful;
    }
    void OnDisable() {
        PurchaseManager.sPurchaseSuccessful -= OnInAppPurchaseSuccessful;
    }

    void Awake() {
        // Set in Awake so that instance is ready before any Start runs, including this one's.
        _instance = this;
    }

    /// <summary>
    /// Unity calls this on pause and resume, and it is the only caller shown for OnGameContinue.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (pause) { OnGameEnd( );}
        else {OnGameContinue();}
    }

    void OnLaunch() {
        Dictionary<string, string> datas = new Dictionary<string, string>();
        datas.Add("DEVICE_MODEL", SystemInfo.deviceModel);
        datas.Add("OPERATING_SYSTEM", SystemInfo.operatingSystem);
        datas.Add("BUNDLE_VERSION", Constants.bundleVersion);
        datas.Add("BUILD_VERSION", Constants.buildVersion);
        // Any nonzero result from checkDevice is sent as 1.
        datas.Add("JAIL_BREAK", RalratiaHelper.checkDevice()==0?"0":"1");
        
        CologEventHandler.instance.Event("LAUNCH", datas);
    }

    void OnInAppPurchaseSuccessful(PurchaseItemData item) {
        Dictionary<string, string> datas = new Dictionary<string, string>();
        AddCommonUserData(datas);
        datas.Add("ITEM_NAME", item.name);    
        datas.Add("ITEM_ID", item.identifier);

        CologEventHandler.instance.Event("IAP", datas);
    }

    /// <summary>
    /// Uses Dictionary.Add, so a dictionary that already holds any of these keys throws
    /// ArgumentException; callers add their own keys, which do not overlap these, before or after.
    /// </summary>
    public static void AddCommonUserData(Dictionary<string, string> p) {
        p.Add("BUNDLE_VERSION", Constants.bundleVersion);
        p.Add("USER_LEVEL", SaveData.GetLevel().ToString());
        p.Add("USER_GOLD", SaveData.GetMoney(false).ToString());
        p.Add("USER_STAR", SaveData.GetMoney(true).ToString());
        // Reads GameManager.instance directly, so a game manager with a skill manager must exist
        // before any event that adds common data.
        p.Add("TOTAL_SKILL", GameManager.instance.skillManager.totalLevel.ToString());
        p.Add("TOTAL_TRAINING", SaveData.GetUpgrade().GetTotalPoint().ToString());
    }

    public static void OnBuyItem(string itemName) {
        if (!isAvailable) { return; }
        Dictionary<string, string> p = new Dictionary<string, string>();
        p.Add("ITEM_ID", itemName);
        AddCommonUserData(p);
        CologEventHandler.instance.Event("BUY_ITEM", p);
    }

    public static void OnBuySkill(string skillName, int skillLevel) {
        if (!isAvailable) { return; }
        Dictionary<string, string> p = new Dictionary<string, string>();
        AddCommonUserData(p);
        p.Add("SKILL_ID", skillName);
        p.Add("SKILL_LEVEL", skillLevel.ToString());
        CologEventHandler.instance.Event("BUY_SKILL", p);
    }

    public static void OnLevelUp(bool instantly) {
        if (!isAvailable) { return;}
        Dictionary<string, string> p = new Dictionary<string, string>();
        AddCommonUserData(p);
        // Booleans are sent as the strings 1 or 0, the same as in the other events.
        p.Add("INSTANTLY", instantly?"1":"0");
        CologEventHandler.instance.Event("LEVELUP", p);
    }

    public static void OnGameStart(GameModeID gameMode) {
        if (!isAvailable) { return; }
        string gameModeString = string.Empty;
        // Only quick match, career and pub mode have codes (A, L, Z); any other mode sends no
        // GAMEPLAY start.
        switch (gameMode) {
            case GameModeID.QUICK_MATCH: {
                gameModeString = "A";
                break;
            }
            case GameModeID.CAREER: {
                gameModeString = "L";
                break;
            }
            case GameModeID.PUB_MODE: {
                gameModeString = "Z";
                break;
            }
            default: {
                break;
            }
        }
        
        if (string.IsNullOrEmpty(gameModeString)) { return; }

        Dictionary<string, string> p = new Dictionary<string, string>();
        p.Add("MODE", gameModeString);        

        CologEventHandler.instance.BeginTimedEvent("GAMEPLAY", p);
    }

    /// <summary>
    /// Called on resume, restarting the timed event that OnGameEnd closed at pause.
    /// </summary>
    void OnGameContinue() {
        if (!isAvailable) { return; }
        OnGameStart(GameManager.instance.curGameMode.modeID);
    }

    public static void OnGameEnd() {
        if (!isAvailable) { return; }
        // Ends the event with no extra data, pairing with the BeginTimedEvent in OnGameStart.
        CologEventHandler.instance.EndTimedEvent("GAMEPLAY", new Dictionary<string,string>());
    }

    public static void OnZombieModeScore(int score) {
        if (!isAvailable) { return; }
        Dictionary<string, string> p = new Dictionary<string, string>();
        AddCommonUserData(p);
        p.Add("SCORE", score.ToString());
        CologEventHandler.instance.Event("ZOMBIE_SCORE", p);
    }

    public static void OnArcadeClear(string oppName, int grade) {
        if (!isAvailable) { return; }
        Dictionary<string, string> p = new Dictionary<string, string>();
        AddCommonUserData(p);
        p.Add("OPP_NAME", oppName);
        p.Add("GRADE", grade.ToString());
        CologEventHandler.instance.Event("ARCADE_CLEAR", p);
    }

    public static void OnGameResult(string opponentName, bool win, bool ko) {
        if (!isAvailable) { return; }
        Dictionary<string, string> p = new Dictionary<string, string>();
        AddCommonUserData(p);
        p.Add("OPP_NAME", opponentName);
        p.Add("WIN", win?"1":"0");
        p.Add("KO", ko?"1":"0");

        CologEventHandler.instance.Event("GAME_RESULT", p);
    }

    /// <summary>
    /// Sends nothing; league data goes out only through OnEndLeague.
    /// </summary>
    public static void OnStartLeague(string leagueName) {
        // do nothing
    }

    public static void OnEndLeague(string leagueName, int rank, int round, int leave, bool giveup) {
        if (!isAvailable) { return; }
        Dictionary<string, string> p = new Dictionary<string, string>();
        AddCommonUserData(p);
        p.Add("LEAGUE", leagueName);
        p.Add("RANK", rank.ToString());
        p.Add("ROUND", round.ToString());
        p.Add("LEAVE", leave.ToString());
        p.Add("GIVE_UP", giveup?"1":"0");

        CologEventHandler.instance.Event("LEAGUE_RESULT", p);
    }
}
