/*
 * Sends gameplay and purchase analytics to Flurry through the FlurryAndroid plugin. Awake stores
 * the component as the static instance and subscribes to successful purchases, then Start reads
 * the API key from settings, opens a session and starts the timed TotalPlayTime event. Pausing or
 * quitting ends that timed event and then the session, while resuming only restarts the timed
 * event. The static On* reporters build string parameter dictionaries from SaveData and
 * GameManager values, and most of them return early when no instance has woken yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryHelper : MonoBehaviour 
{
	public enum eGameMode
	{
		MODE_ARCADE,
		MODE_SILVER,
		MODE_GOLD,
		MODE_SKILL_SHOP,
		MODE_COSTUME_SHOP,
		MODE_ZOMBIE,
		MODE_REGISTER,
		MODE_TRAINING
		
	}
	
	/// <summary>
	/// The static reporters use this only as an existence check; the actual logging goes through
	/// the static plugin wrappers.
	/// </summary>
	protected static FlurryHelper _instance;
	public static FlurryHelper instance 
	{
		get 
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// The same name must be used to start and to end the timed event, or the end call will not
	/// match the open event.
	/// </summary>
	protected readonly string eventTotalPlayTime = "TotalPlayTime";
	
	void Start () 
	{	
		Debug.Log("Flurry : Start Session");
		
        string APIKey = Setting.instance.GetStringValue("/setting/flurry/api_key");
		startSession(APIKey);
		
        // Logged as timed so that endTimedEvent on pause or quit closes it and records its
        // duration.
        logEvent(eventTotalPlayTime, true);
	}
	
	void Awake()
	{
		_instance = this;
		PurchaseManager.sPurchaseSuccessful += OnInAppPurchase;
	}
	
	void OnDisable()
	{
		PurchaseManager.sPurchaseSuccessful -= OnInAppPurchase;
	}
	
	/// <summary>
	/// On resume there is no new startSession call; only the timed play-time event is logged again.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			endTimedEvent(eventTotalPlayTime);
			endSession();
		}
		else
		{
			logEvent(eventTotalPlayTime, true);
		}
	}
	
	public void OnApplicationQuit()
	{
		endTimedEvent(eventTotalPlayTime);
		endSession();
	}
	
	
	
	public static void OnSelectMode(eGameMode mode)
	{
		if(null == instance)
			return;
		
		logEvent(mode.ToString(), false);
		
		Debug.Log(mode.ToString());
	}
	
	public static void OnArcadeFirstMatch(string opponentName)
	{
		if(null == instance)
			return;
		
		// The opponent name is upper-cased into the key, so "kid" gives the event "Arcade_KID".
		string eventKey = string.Format("Arcade_{0}", opponentName.ToUpper());
		
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Level", SaveData.GetLevel().ToString());
		flurryParams.Add("Achievement", GameManager.instance.achievementManager.numTotalCompletes.ToString());
		FlurryHelper.logEventWithParameters(eventKey, flurryParams, false);
		
		Debug.Log(eventKey);
	}
	
	public static void OnArcadeLose(string opponentName)
	{
		if(null == instance)
			return;
		
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Opponent", opponentName);
		FlurryHelper.logEventWithParameters("Arcade_Lose", flurryParams, false);
	}
	
	public static void OnBuySkill(SkillAttribute skill, int level)
	{
		if(null == instance)
			return;
		
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Skill", skill.name);
		FlurryHelper.logEventWithParameters("Skill", flurryParams, false);
	
		// The general Skill event is sent for every purchase, but the per-skill event is sent only
		// when level is 1 or lower.
		if(1 < level)
			return;
		
		// Spaces become underscores after upper-casing, so "iron fist" gives the key "IRON_FIST".
		string eventKey = skill.name.ToUpper().Replace(" ","_");
		
		flurryParams.Clear();
		flurryParams.Add("UserLevel", SaveData.GetLevel().ToString());
		flurryParams.Add("Arcade", SaveData.GetUnlockedBoxerCount().ToString());
		FlurryHelper.logEventWithParameters(eventKey, flurryParams, false);
	}
	
	public static void OnBuyItem(string name, bool first)
	{
		if(null == instance)
			return;
		
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Name", name);
		FlurryHelper.logEventWithParameters("Item", flurryParams, false);
		
		flurryParams.Clear();
		flurryParams.Add("Level", SaveData.GetLevel().ToString());
		// The item name is sent twice: as a parameter of the shared Item event and as its own key,
		// so "big glove" gives "ITEM_BIG_GLOVE".
		string eventKey = string.Format("ITEM_{0}", name.ToUpper().Replace(" ","_"));
		FlurryHelper.logEventWithParameters(eventKey, flurryParams, false);
	}
	
	public static void OnLeagueUnlocked(string leagueName)
	{
		if(null == instance)
			return;
		
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Level", SaveData.GetLevel().ToString());
		string eventKey = string.Format("{0}_open", leagueName);
		FlurryHelper.logEventWithParameters(eventKey, flurryParams, false);
	}
	
	public static void OnLeagueEnd(string leagueName, int ranking)
	{
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		string eventKey = string.Format("{0}_Finish", leagueName);
		flurryParams.Add("Ranking", ranking.ToString());
		FlurryHelper.logEventWithParameters(eventKey, flurryParams, false);
		
		// A saved counter under this key makes the first-win event fire once per league: ranking 1
		// with a count of 0 logs "{league}_win1" and sets the count to 1, while ranking 2 or a
		// count of 1 returns here.
		string championKey = string.Format("Flurry/LeagueChampion/{0}", leagueName);
		if(1 < ranking || 0 < SaveData.GetEventCount(championKey))
			return;
		
		eventKey = string.Format("{0}_win1", leagueName);
		flurryParams.Clear();
		flurryParams.Add("Level", SaveData.GetLevel().ToString());
		FlurryHelper.logEventWithParameters(eventKey, flurryParams, false);
		
		SaveData.SetEventCount(championKey, 1);
	}
	
	public static void OnLevelUp()
	{
		if(null == instance)
			return;
		
		int level = SaveData.GetLevel();
		
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Level", level.ToString());
		FlurryHelper.logEventWithParameters("Level", flurryParams, false);
		
		// Levels above 30 get only the general Level event.
		if(30 < level)
			return;
		
		
		// The "00" format pads to two digits, so level 7 gives "Level_07".
		string eventKey = string.Format("Level_{0}", level.ToString("00"));
		
		// A fresh StatUpgradeInfo is filled with the effects of the worn items, so its total point
		// count stands for the equipment's contribution.
		StatUpgradeInfo equipInfo = new StatUpgradeInfo();
		ShopData.ApplyItemEffect(equipInfo, SaveData.GetWearingItems());
		
		int totalSkillPoint = GameManager.instance.skillManager.totalLevel;
		int totalTrainingPoint = SaveData.GetUpgrade().GetTotalPoint();
		int totalEquipPoint = equipInfo.GetTotalPoint();
		
		flurryParams.Clear();
		flurryParams.Add("Training", totalTrainingPoint.ToString());
		flurryParams.Add("Skill", totalSkillPoint.ToString());
		flurryParams.Add("Equipment", totalEquipPoint.ToString());
		FlurryHelper.logEventWithParameters(eventKey, flurryParams, false);
	}
	
	public static void OnTraining(string name)
	{
		if(null == instance)
			return;
		
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Name", name);
		FlurryHelper.logEventWithParameters("Train", flurryParams, false);
	}
	
	
	// In-app Purchases
	public void OnInAppPurchase(PurchaseItemData item)
	{
		Dictionary<string,string> flurryParams = new Dictionary<string, string>();
		flurryParams.Add("Level", SaveData.GetLevel().ToString());
		// The purchased item's identifier is used directly as the event name.
		FlurryHelper.logEventWithParameters(item.identifier, flurryParams, false);
	}
	
	
	
	
	// Flurry SDK Functions

	public static void startSession(string apiKey)
	{
		// These wrappers forward straight to the Android plugin, so every report goes through this
		// one path.
		FlurryAndroid.onStartSession(apiKey);
	}
	
	public static void endSession()
	{
		FlurryAndroid.onEndSession();
	}
	
	public static void logEvent(string eventName, bool isTimed)
	{
		FlurryAndroid.logEvent(eventName, isTimed);
	}
	
	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		FlurryAndroid.logEvent(eventName, parameters, isTimed);
	}
	
	public static void endTimedEvent(string eventName)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
	
	public static void endTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
}
