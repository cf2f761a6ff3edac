using System.IO;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;
using static Typed;

// Buying coins and cash through the T store, what the analytics stand-ins record, and the publisher's banner and live
// button: on Android, which stops at the licence check, so each test starts behind it (the Loading scene), a registered player.
public class PurchaseTests
{
	const string UI = "/UI/PanelManager/";
	const string Box = UI + "MessageBox/";
	const string Costume = UI + "Panel_Main_Item_Costume/";

	public PurchaseTests()
	{
		// A new GUID ("N" format, 32 hex digits) per test instance keeps one test's saved files
		// out of the next one's data directory.
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-purchase-" + System.Guid.NewGuid().ToString("N"));
		Engine.Language = SystemLanguage.English;
		Engine.Reset();
		// The saved DeviceID equals the engine's own, and with ID and Country set, the start finds
		// a player already registered on this device.
		PlayerPrefsX.SetString("DeviceID", Engine.DeviceId);
		PlayerPrefsX.SetString("ID", "Rocky");
		PlayerPrefsX.SetString("Country", "us");
		RalratiaADBinding.answerPaidForTest = false;
		FlurryAndroid.sent.Clear();
		CologEventHandler.instance.sent.Clear();
		RalratiaBinding.calls.Clear();
	}

	static void StartOnAndroid()
	{
		// Resources are unloaded before the reset so the start loads them again, as a new process
		// would.
		ResourceManager.UnloadAll();
		Engine.Reset();
		Engine.Platform = RuntimePlatform.Android;
		Engine.LoadScene("Loading");
		// One simulated second of the Loading scene runs before any test input.
		Engine.Run(1f);
	}

	[Fact]
	public void TheShopsNotEnoughOffersOpenTheStoresItemsTheStoreAnswersUnpaidAndATestsPaidAnswerAddsTheMoneyOnce()
	{
		PlayerPrefsX.SetInt("GameMoney", 0);
		PlayerPrefsX.SetInt("Cash", 0);
		StartOnAndroid();
		// The touch and half-second wait take the game from the loading screen to the main menu.
		Play("touch 240 160", "wait 0.5");
		// The paid flag is set inside this block, and the finally clears it so a failed assert
		// can't leave it set.
		try
		{
			// The costume shop's offer when the coins are too few.
			Play("press " + UI + "Panel_Main/Item", "press " + Box + "OK", "press " + UI + "Panel_Main_Item/Pants", "press " + Costume + "List/RedTrunks", "press " + Costume + "Buy");
			// Yes accepts the not-enough-coins offer, which opens PopupGetCoin.
			string shown = Play("press " + Box + "Yes", "show");
			Assert.Contains("PopupGetCoin(Clone)/Coin5000/Name \"5,000\"", shown);
			Assert.Contains("PopupGetCoin(Clone)/Coin5000/Price \"₩1,100\"", shown);
			Assert.DoesNotContain("Coin5000/Discount", shown);
			Assert.Contains("PopupGetCoin(Clone)/Coin30000/Price \"₩5,500\"", shown);
			Assert.Contains("PopupGetCoin(Clone)/Coin30000/Discount \"20%Free\"", shown);

			Assert.Contains("MessageBox/Message \"Buy Coins 5,000 for ₩1,100?\"", Play("press PopupGetCoin(Clone)/Coin5000", "show"));
			// No closes only the confirm box; the coin popup stays open.
			Assert.Contains("PopupGetCoin(Clone) [panel]", Play("press " + Box + "No", "show"));
			// Half a second lets the purchase request go out and the unpaid answer come back.
			shown = Play("press PopupGetCoin(Clone)/Coin5000", "press " + Box + "Yes", "wait 0.5", "show");
			Assert.DoesNotContain("MessageBox [panel]", shown);
			Assert.Contains("BuyItemRequest Coin5000 coin5000 1100", NetworkGO.instance.sent);
			Assert.Equal("coin5000", RalratiaADBinding.purchasesAsked[RalratiaADBinding.purchasesAsked.Count - 1]);
			// The store asked for coin5000 but answered unpaid, so the coins stay at 0.
			Assert.Equal(0, SaveData.GetMoney(false));

			// From here the store answers paid, so the next purchase completes.
			RalratiaADBinding.answerPaidForTest = true;
			// The shirt costs cash, so its Buy leads to PopupGetCash instead.
			Play("press PopupGetCoin(Clone)/Close", "press " + Costume + "Back", "press " + UI + "Panel_Main_Item/Shirts", "press " + Costume + "List/BlueShirt", "press " + Costume + "Buy");
			shown = Play("press " + Box + "Yes", "show");
			Assert.Contains("PopupGetCash(Clone)/Cash10/Price \"₩1,100\"", shown);
			Assert.Contains("PopupGetCash(Clone)/Cash60/Name \"60\"", shown);
			shown = Play("press PopupGetCash(Clone)/Cash60", "press " + Box + "Yes", "wait 0.5", "show");
			Assert.Contains("MessageBox/Message \"Thank you! Your purchase is complete.\"", shown);
			// GetMoney(true) is cash and GetMoney(false) is coins: the 60 cash came once, and the
			// earlier unpaid coin purchase added nothing later.
			Assert.Equal(60, SaveData.GetMoney(true));
			Assert.Equal(0, SaveData.GetMoney(false));
			Assert.Contains("BuyItemResult 1 1 0 0", NetworkGO.instance.sent);
			// The purchase as the analytics are sent it.
			Assert.Contains("logEvent cash60 {Level=1} timed=False", FlurryAndroid.sent);
			// The start of the IAP event varies, so only its prefix and its fixed ending are
			// matched.
			Assert.Contains(CologEventHandler.instance.sent, e => e.StartsWith("Event IAP {") && e.EndsWith("USER_GOLD=0, USER_STAR=0, TOTAL_SKILL=0, TOTAL_TRAINING=0, ITEM_NAME=Cash60, ITEM_ID=cash60}"));
		}
		finally { RalratiaADBinding.answerPaidForTest = false; }
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnalyticsRecordTheLaunchTheModeChosenAMatchAndWhatIsBoughtAsTheHelpersSendThem()
	{
		PlayerPrefsX.SetInt("Review/Showed", 99);
		PlayerPrefsX.SetInt("GameMoney", 5000);
		PlayerPrefsX.SetInt("Cash", 100);
		StartOnAndroid();
		Setting setting = Setting.instance;
		// Starting sends exactly two Flurry entries: the session start, then the timed
		// total-play-time event.
		Assert.Equal(new[] { "onStartSession " + setting.GetStringValue("/setting/flurry/api_key"), "logEvent TotalPlayTime timed=True" }, FlurryAndroid.sent);
		Assert.Equal("Init " + setting.GetStringValue("/setting/colog/server_host") + " " + setting.GetStringValue("/setting/colog/game_id") + " " + setting.GetStringValue("/setting/version_name"), CologEventHandler.instance.sent[0]);
		// Device fields vary by machine, so the regex only requires them to be non-empty.
		Assert.Matches("^Event LAUNCH \\{DEVICE_MODEL=.+, OPERATING_SYSTEM=.+, BUNDLE_VERSION=.+, BUILD_VERSION=.+, JAIL_BREAK=0\\}$", CologEventHandler.instance.sent[1]);

		Play("touch 240 160", "wait 0.5", "press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + Box + "OK");
		// Index 2 because the two start entries come first.
		Assert.Equal("logEvent MODE_ARCADE timed=False", FlurryAndroid.sent[2]);
		// Forty seconds let the tutorial match run to its end; the next asserts expect a loss to
		// Rookie.
		Play("press " + UI + "Panel_Main_Play_Exhibition/Start", "press PopupTutorial(Clone)/Next", "wait 40");
		Assert.Equal(new[] { "logEvent Arcade_ROOKIE {Level=1, Achievement=0} timed=False", "logEvent Arcade_Lose {Opponent=Rookie} timed=False" }, FlurryAndroid.sent.GetRange(3, 2));
		Assert.Equal("BeginTimedEvent GAMEPLAY {MODE=A}", CologEventHandler.instance.sent[2]);
		// KO may be 0 or 1, and any gold amount matches.
		Assert.Matches("^Event GAME_RESULT \\{BUNDLE_VERSION=.+, USER_LEVEL=1, USER_GOLD=\\d+, USER_STAR=100, TOTAL_SKILL=0, TOTAL_TRAINING=0, OPP_NAME=Rookie, WIN=0, KO=[01]\\}$", CologEventHandler.instance.sent[3]);

		// An item, a training and a skill bought, and a level bought with cash.
		FlurryAndroid.sent.Clear();
		// Both lists are cleared so the positions checked below count only the purchases, in the
		// order they are pressed.
		CologEventHandler.instance.sent.Clear();
		Play("press " + UI + "Panel_InGame_Result/Next", "press " + UI + "Panel_Main_Play_Exhibition/Back", "press " + UI + "Panel_Main/Item", "press " + Box + "OK", "press " + UI + "Panel_Main_Item/Pants",
			"press " + Costume + "List/RedTrunks", "press " + Costume + "Buy", "press " + Box + "OK", "press " + Costume + "Back", "press " + UI + "Panel_Main_Item/Back",
			"press " + UI + "Panel_Main/Training", "press " + Box + "OK", "press " + UI + "Panel_Main_Play_Career_Training/List/TrainJab", "press " + UI + "Panel_Main_Play_Career_Training/Buy",
			"press " + UI + "Panel_Main_Play_Career_Training/Back", "press " + UI + "Panel_Main/Skill", "press " + Box + "OK", "press " + UI + "Panel_Main_Shop_Skill/List/SpeedJab",
			"press " + UI + "Panel_Main_Shop_Skill/Buy", "press " + Box + "OK", "press " + UI + "Panel_Main_Shop_Skill/Back",
			"press " + UI + "Panel_Main/Stats", "press " + UI + "Panel_Main_Stats/LevelUp", "press PopupGetLevel(Clone)/Buy", "wait 0.5");
		Assert.Equal(new[] { "logEvent Item {Name=Red Trunks} timed=False", "logEvent ITEM_RED_TRUNKS {Level=1} timed=False" }, FlurryAndroid.sent.GetRange(1, 2));
		Assert.Equal("logEvent Train {Name=Train Jab} timed=False", FlurryAndroid.sent[4]);
		Assert.Equal(new[] { "logEvent Skill {Skill=SpeedJab} timed=False", "logEvent SPEEDJAB {UserLevel=1, Arcade=0} timed=False" }, FlurryAndroid.sent.GetRange(6, 2));
		Assert.Equal(new[] { "logEvent Level {Level=2} timed=False", "logEvent Level_02 {Training=1, Skill=1, Equipment=5} timed=False" }, FlurryAndroid.sent.GetRange(8, 2));
		// Traced gold: 5280 at the item purchase, 4880 after the training and skill, so those two
		// cost 400 coins together. TOTAL_TRAINING is already 1 at BUY_SKILL because training came
		// first.
		Assert.Contains("Event BUY_ITEM {ITEM_ID=Red Trunks, BUNDLE_VERSION=1.0.0, USER_LEVEL=1, USER_GOLD=5280, USER_STAR=100, TOTAL_SKILL=0, TOTAL_TRAINING=0}", CologEventHandler.instance.sent);
		Assert.Contains("Event BUY_SKILL {BUNDLE_VERSION=1.0.0, USER_LEVEL=1, USER_GOLD=4880, USER_STAR=100, TOTAL_SKILL=1, TOTAL_TRAINING=1, SKILL_ID=SpeedJab, SKILL_LEVEL=1}", CologEventHandler.instance.sent);
		// USER_STAR falls from 100 to 95, so the instant level-up took 5 cash.
		Assert.Contains("Event LEVELUP {BUNDLE_VERSION=1.0.0, USER_LEVEL=2, USER_GOLD=4880, USER_STAR=95, TOTAL_SKILL=1, TOTAL_TRAINING=1, INSTANTLY=1}", CologEventHandler.instance.sent);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OnAndroidTheNewsBannerAndLiveButtonAreAskedForAndThePopupsOnTheMainMenuHideTheLiveButton()
	{
		StartOnAndroid();
		// The banner and live button are both asked for with the same news ID during the start.
		Assert.Contains("createNewsBanner " + Constants.newsID + " GVDirectionU", RalratiaBinding.calls);
		Assert.Contains("createLive " + Constants.newsID + " 422.4 262.4", RalratiaBinding.calls);
		Assert.True(RalratiaADBinding.newsBannerShown && RalratiaADBinding.liveShown);

		Play("touch 240 160", "wait 0.5", "press " + UI + "Panel_Main/Play");
		// Opening the play panel hides the live button, and going back shows it again.
		Assert.False(RalratiaADBinding.liveShown);
		Play("press " + UI + "Panel_Main_Play/Back");
		Assert.True(RalratiaADBinding.liveShown);
		// A message box on the main menu hides the live button too, while the news banner stays
		// shown.
		Assert.Contains("MessageBox [panel]", Play("press " + UI + "Panel_Main/Training", "show"));
		Assert.False(RalratiaADBinding.liveShown);
		Assert.True(RalratiaADBinding.newsBannerShown);
		Assert.Empty(Engine.Exceptions);
	}
}
