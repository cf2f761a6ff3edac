/*
 * Plays the main menu and the player's progress through the same engine stub. StartRegistered
 * writes a registered player and the chosen ints into PlayerPrefs before start-up and stops on the
 * main menu. Until fights or idles through a quick match while closing tutorial, achievement,
 * level and message popups. Money pulls coin amounts out of the dump that Until returns.
 * Assertions read both the dump and the saved keys, so a reward that is shown can be checked
 * against what was stored. StartRegistered can be called again in the same test, and the options
 * and stats tests rely on earlier saves still being there after that restart.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;
using static Typed;

// The main menu and the player's progress: the menu's panels, match rewards and levels, stats and status points,
// achievements, options, and the one-time tips, tutorial and review prompt.
public class ProgressTests
{
	const string UI = "/UI/PanelManager/";
	const string Box = UI + "MessageBox/";
	/// <summary>
	/// Five attacks with no weave, so every fighting step punches.
	/// </summary>
	static readonly string[] Moves = { "touch 100 160", "touch 300 160", "swipe 100 100 200 220", "swipe 300 100 200 220", "swipe 100 160 250 170" };

	public ProgressTests()
	{
		// Each test instance gets its own data directory, so saved progress starts empty.
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-progress-" + System.Guid.NewGuid().ToString("N"));
		Engine.Language = SystemLanguage.English;
		GameManager.theAssociation = new BoxerAssociation();
	}

	// A player registered as Rocky (us) on this phone, with the given ints saved, starts the game and touches the
	// title: the main menu.
	static void StartRegistered(params (string key, int value)[] ints)
	{
		Engine.Reset();
		// A DeviceID equal to the engine's device id, with ID and Country set, counts as
		// registered, so start-up goes past the name and country panels.
		PlayerPrefs.SetString("DeviceID", Engine.DeviceId);
		PlayerPrefs.SetString("ID", "Rocky");
		PlayerPrefs.SetString("Country", "us");
		// The extra ints are written before Program.Start, so the game reads them at start-up. A
		// key given twice keeps its last value.
		foreach ((string key, int value) in ints) { PlayerPrefs.SetInt(key, value); }
		Program.Start(RuntimePlatform.IPhonePlayer);
		// Touches the title and waits half a second for the main menu.
		Play("touch 240 160", "wait 0.5");
	}

	// Punches every half second (or stands idle a second at a time), closing the popups that come up, until the screen
	// shows what is waited for; returns all that was shown on the way.
	static string Until(string until, bool punch)
	{
		string all = "";
		// Up to 300 steps. An idle step waits 0.7 + 0.3 s, so an idle match gets about 300 s
		// before the loop gives up.
		for (int i = 0; i < 300; i++)
		{
			string shown = Play("show");
			all += shown + "\n";
			if (shown.Contains(until)) break;
			// Popups are checked in this order, and only one is closed per step. A step that
			// closes a popup does not punch or wait.
			if (shown.Contains("PopupTutorial(Clone) [panel]")) Play("press PopupTutorial(Clone)/Next");
			else if (shown.Contains("PopupAchievementComplete(Clone) [panel]")) Play("press PopupAchievementComplete(Clone)/OK");
			else if (shown.Contains("PopupLevelStatus [panel]")) Play("press " + UI + "PopupLevelStatus/Close");
			else if (shown.Contains("MessageBox [panel]")) Play("press " + Box + "OK");
			else Play(punch ? Moves[i % Moves.Length] : "wait 0.7", "wait 0.3");
		}
		return all;
	}

	// The last value shown for a result's money, e.g. 120 of ResultBonus(Clone)/Money "120 Coins".
	static int Money(string shown, string result)
	{
		// The dump holds every screen along the way, so the last match is the final amount. With
		// no match at all, NotEmpty fails before any index is read.
		System.Text.RegularExpressions.MatchCollection m = System.Text.RegularExpressions.Regex.Matches(shown, result + "\\(Clone\\)/Money \"(\\d+) Coins\"");
		Assert.NotEmpty(m);
		return int.Parse(m[m.Count - 1].Groups[1].Value);
	}

	[Fact]
	public void TheMainMenusPanelsOpenAndGoBackThePlayPanelShowsTheArcadeProgressAndTheBackKeyAsksBeforeLeaving()
	{
		Program.Start(RuntimePlatform.IPhonePlayer);
		// The second type command sets no text, so Next on an empty name gives the
		// letters-and-digits message.
		string shown = Play("touch 240 160", "wait 0.5", "press " + Box + "OK", "type PanelPlayerName(Clone)/Name Ro",
			"type PanelPlayerName(Clone)/Name", "press PanelPlayerName(Clone)/Next", "show");
		Assert.Contains("MessageBox/Message \"Use only letters and digits.\"", shown);
		Play("press " + Box + "OK", "type PanelPlayerName(Clone)/Name Rocky", "press PanelPlayerName(Clone)/Next", "wait 0.2",
			"press PanelPlayerCountry(Clone)/Next", "press " + Box + "Yes", "press " + Box + "OK", "wait 0.5");

		// Each of these three buttons opens its panel, and Back returns to the main menu with that
		// panel gone from the dump.
		foreach (string button in new[] { "Stats", "Option", "Achievement" })
		{
			string panel = "Panel_Main_" + button;
			Assert.Contains(panel + " [panel]", Play("press " + UI + "Panel_Main/" + button, "show"));
			shown = Play("press " + UI + panel + "/Back", "show");
			Assert.Contains("Panel_Main [panel]", shown);
			Assert.DoesNotContain(panel, shown);
		}
		// The other entries (the leagues open locked: CareerTests), each after its one-time tip: their panel, and back to the menu.
		foreach (string[] entry in new[] { new[] { "Panel_Main/Item", "Panel_Main_Item" }, new[] { "Panel_Main/Skill", "Panel_Main_Shop_Skill" },
			new[] { "Panel_Main/Training", "Panel_Main_Play_Career_Training" }, new[] { "Panel_Main_Play/QuickMatch", "Panel_Main_Play_Exhibition" },
			new[] { "Panel_Main_Play/Graveyard", "Panel_Main_Play_Zombie" }, new[] { "Panel_Main_Play/Register", "Panel_Main_Play_Boxer_Registration" } })
		{
			// Entries under Panel_Main_Play need the Play panel opened first.
			if (entry[0].StartsWith("Panel_Main_Play/")) Play("press " + UI + "Panel_Main/Play");
			Assert.Contains(entry[1] + " [panel]", Play("press " + UI + entry[0], "press " + Box + "OK", "show"));
			shown = Play("press " + UI + entry[1] + "/Back", "show");
			Assert.Contains("Panel_Main [panel]", shown);
			Assert.DoesNotContain(entry[1] + " [panel]", shown);
		}
		shown = Play("press " + UI + "Panel_Main/Play", "show");
		// Nothing has been beaten yet: 0 of 3.
		Assert.Contains("Panel_Main_Play/QuickMatch/Text \"Exhibition 0/3\"", shown);
		Assert.Contains("Panel_Main [panel]", Play("press " + UI + "Panel_Main_Play/Back", "show"));

		// Escape on the main menu asks before quitting. No keeps the game running and leaves
		// QuitRequested unset.
		shown = Play("key Escape", "show");
		Assert.Contains("MessageBox/Message \"Quit the game?\"", shown);
		shown = Play("press " + Box + "No", "show");
		Assert.DoesNotContain("MessageBox", shown);
		Assert.Contains("Panel_Main [panel]", shown);
		Assert.False(Engine.QuitRequested);

		// Starts a match so that Escape can be tried in the middle of a fight.
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + Box + "OK",
			"press " + UI + "Panel_Main_Play_Exhibition/Start", "press PopupTutorial(Clone)/Next", "wait 1.2");
		Assert.True(GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING));
		shown = Play("key Escape", "show");
		Assert.Contains("MessageBox/Message \"Leave the match and go back to the main menu?\"", shown);
		shown = Play("press " + Box + "Yes", "show");
		Assert.Contains("Panel_Main [panel]", shown);
		Assert.DoesNotContain("Panel_InGame_VS", shown);
		Assert.False(GameManager.instance.isPlaying);

		// A text button hidden at start hides its texts with it.
		GameObject textButton = new GameObject("TextButton");
		SpriteText label = new GameObject("Text").AddComponent<SpriteText>();
		label.transform.parent = textButton.transform;
		textButton.AddComponent<UISpriteTextButton>().hideAtStart = true;
		// One frame runs the button's start, which hides the label under it.
		Engine.Run(0.1f);
		Assert.True(label.IsHidden());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AWonAndALostQuickMatchPayTheirRewardsIntoTheSaveAndEnoughExperienceRaisesTheLevelWithItsPopups()
	{
		// Tutorial off, Review/Showed at 99, arcade tip seen, and 1900 experience, so this win's
		// reward takes the player to level 2.
		StartRegistered(("ShowTutorial", 0), ("Review/Showed", 99), ("EventCount/ShowHelp/ArcadeMode", 1), ("Exp", 1900), ("GameMoney", 1000));
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		string shown = Until("Panel_InGame_Result [panel]", true);
		Assert.Contains("ResultWin(Clone) \"WIN\"", shown);
		// The win pays three amounts, and their sum goes both to money and to experience. For
		// example, if they were 100, 20 and 30, GameMoney would end at 1150 and Exp at 2050.
		int won = Money(shown, "ResultWin") + Money(shown, "ResultDefense") + Money(shown, "ResultBonus");
		Assert.True(0 < won);
		Assert.Equal(1000 + won, PlayerPrefs.GetInt("GameMoney"));
		Assert.Equal(1900 + won, PlayerPrefs.GetInt("Exp"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.Contains("ResultLevel(Clone)/SpriteText_Data_Level \"2\"", shown);
		Assert.Contains("ResultLevel(Clone)/SP2_Levelup \"LEVEL UP!\"", shown);
		Assert.Contains("MessageBox/Message \"Level up! Each level gives a status point: spend it on a stat.\"", shown);
		Assert.Contains("PopupLevelStatus/Points \"1\"", shown);

		Play("press " + UI + "Panel_InGame_Result/Next", "press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		// Standing idle loses. The loss pays too, but the level stays at 2 and the level popup
		// does not appear.
		shown = Until("Panel_InGame_Result [panel]", false);
		Assert.Contains("ResultLose(Clone) \"LOSE\"", shown);
		int lost = Money(shown, "ResultLose") + Money(shown, "ResultDefense") + Money(shown, "ResultBonus");
		Assert.True(0 < lost);
		Assert.Equal(1000 + won + lost, PlayerPrefs.GetInt("GameMoney"));
		Assert.Equal(1900 + won + lost, PlayerPrefs.GetInt("Exp"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.DoesNotContain("PopupLevelStatus [panel]", shown);

		shown = Play("press " + UI + "Panel_InGame_Result/Next", "press " + UI + "Panel_Main_Play_Exhibition/Back", "press " + UI + "Panel_Main/Play", "show");
		// Only the win counts toward the arcade: 1/3.
		Assert.Contains("Panel_Main_Play/QuickMatch/Text \"Exhibition 1/3\"", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheStatsPanelShowsThePlayerTheLevelsPointsRaiseStatsAndALevelIsBoughtWithCashUpToTheTop()
	{
		const string Stats = UI + "Panel_Main_Stats/";
		const string Status = UI + "PopupLevelStatus/";
		// Level 3 gives two status points (level 10 gives nine, one per level after the first),
		// and 12 cash is short of the 15 that a level costs here.
		StartRegistered(("Level", 3), ("Cash", 12));
		string shown = Play("press " + UI + "Panel_Main/Stats", "show");
		Assert.Contains("Panel_Main_Stats/Name \"Rocky\"", shown);
		Assert.Contains("Panel_Main_Stats/Level \"3\"", shown);
		Assert.Contains("Panel_Main_Stats/Stats/Health/Data \"0\"", shown);
		PackedSprite flag = GameObject.Find(Stats + "Flag").GetComponent<PackedSprite>();
		Assert.Equal("us", flag.animations[flag.CurrentAnimIndex].name);

		Assert.Contains("PopupLevelStatus/Points \"2\"", Play("press " + Stats + "Status", "show"));
		// With two points, only two presses count: Health takes one, and Jab ends at 1 after two
		// presses.
		shown = Play("press " + Status + "UpHealth", "press " + Status + "UpJab", "press " + Status + "UpJab", "show");
		Assert.Contains("PopupLevelStatus/Points \"0\"", shown);
		Assert.Contains("PopupLevelStatus/Stats/Health/Data \"1\"", shown);
		Assert.Contains("PopupLevelStatus/Stats/Jab/Data \"1\"", shown);
		Assert.Equal(new[] { 1, 0, 1, 0, 0 }, PlayerPrefsX.GetIntArray("Level/Upgrades"));
		Assert.Equal(1, GameManager.instance.player.upgrades.jab);
		shown = Play("press " + Status + "Close", "show");
		Assert.DoesNotContain("PopupLevelStatus", shown);
		Assert.Contains("Panel_Main_Stats/Stats/Jab/Data \"1\"", shown);

		// Buying with 12 cash asks to get more. Closing the cash popup leaves the level and the
		// cash as they were.
		Assert.Contains("PopupGetLevel(Clone)/Cost \"15\"", Play("press " + Stats + "LevelUp", "show"));
		shown = Play("press PopupGetLevel(Clone)/Buy", "wait 0.3", "show");
		Assert.Contains("MessageBox/Message \"Not enough cash. Get more cash?\"", shown);
		Assert.Contains("PopupGetCash(Clone) [panel]", Play("press " + Box + "Yes", "show"));
		Play("press PopupGetCash(Clone)/Close");
		Assert.Equal(3, PlayerPrefs.GetInt("Level"));
		Assert.Equal(12, PlayerPrefs.GetInt("Cash"));

		// Restarted at level 9 with 100 cash, one buy reaches level 10 and leaves 20 cash, a cost
		// of 80.
		StartRegistered(("Level", 9), ("Cash", 100));
		Play("press " + UI + "Panel_Main/Stats", "press " + Stats + "LevelUp");
		shown = Play("press PopupGetLevel(Clone)/Buy", "wait 1", "show");
		Assert.Equal(10, PlayerPrefs.GetInt("Level"));
		Assert.Equal(20, PlayerPrefs.GetInt("Cash"));
		Assert.Contains("PopupGetLevel(Clone) [panel]", shown);
		// At level 10 a further buy only says the top is reached, and afterwards LevelUp no longer
		// opens the popup.
		shown = Play("press PopupGetLevel(Clone)/Buy", "wait 0.3", "show");
		Assert.Contains("MessageBox/Message \"You are already at the top level.\"", shown);
		Assert.Contains("Panel_Main_Stats/Level \"10\"", shown);
		shown = Play("press " + Box + "OK", "press " + Stats + "LevelUp", "show");
		Assert.DoesNotContain("PopupGetLevel(Clone) [panel]", shown);
		Assert.DoesNotContain("MessageBox", shown);
		Assert.Equal(10, PlayerPrefs.GetInt("Level"));
		Assert.Equal(20, PlayerPrefs.GetInt("Cash"));
		// Level 10 gives nine points; the two placed before the restart are kept.
		shown = Play("press " + Stats + "Status", "show");
		Assert.Contains("PopupLevelStatus/Points \"7\"", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AMatchThatCompletesAnAchievementShowsItAndPaysItOnceAndTheListShowsItComplete()
	{
		// Lose_01 already has two losses counted, and cash is 10. One more loss completes it, and
		// the 3-cash reward makes 13.
		StartRegistered(("ShowTutorial", 0), ("Review/Showed", 99), ("EventCount/ShowHelp/ArcadeMode", 1), ("Achievements/Count/Lose_01", 2), ("Cash", 10));
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		string shown = Until("Panel_InGame_Result [panel]", false);
		Assert.Contains("PopupAchievementComplete(Clone)/Name \"Hard Lesson\"", shown);
		Assert.Contains("PopupAchievementComplete(Clone)/Reward \"Reward: 3 cash\"", shown);
		Assert.Equal(13, PlayerPrefs.GetInt("Cash"));

		shown = Play("press " + UI + "Panel_InGame_Result/Next", "press " + UI + "Panel_Main_Play_Exhibition/Back", "press " + UI + "Panel_Main/Achievement", "show");
		Assert.Contains("Panel_Main_Achievement/Rate \"1/4 completed\"", shown);
		Assert.Contains("AchievementItem/Name \"Hard Lesson (complete)\"", shown);
		Assert.Contains("AchievementItem/Name \"Jab Apprentice\"", shown);
		// The list is in priority order: the first item is the one completed.
		shown = Play("press " + UI + "Panel_Main_Achievement/List/AchievementItem", "show");
		Assert.Contains("PopupAchievement(Clone)/Desc \"Lose 3 matches.\"", shown);
		Assert.Contains("PopupAchievement(Clone)/Complete \"3/3\"", shown);

		// A second loss must neither show the achievement again nor pay it again: cash stays at
		// 13.
		Play("press PopupAchievement(Clone)/Close", "press " + UI + "Panel_Main_Achievement/Back", "press " + UI + "Panel_Main/Play",
			"press " + UI + "Panel_Main_Play/QuickMatch", "press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		shown = Until("Panel_InGame_Result [panel]", false);
		Assert.Contains("ResultLose(Clone) \"LOSE\"", shown);
		Assert.DoesNotContain("PopupAchievementComplete", shown);
		Assert.Equal(13, PlayerPrefs.GetInt("Cash"));
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// State index of an option toggle. The test shows 0 while a setting is on and 1 once pressed
	/// off.
	/// </summary>
	static int Toggle(string name)
	{
		return GameObject.Find(UI + "Panel_Main_Option/" + name).GetComponent<UIStateToggleBtn>().StateNum;
	}

	[Fact]
	public void TheOptionsSwitchTheGamesSettingsKeepThemAfterARestartAndShowTheVersions()
	{
		const string Options = UI + "Panel_Main_Option/";
		StartRegistered();
		string shown = Play("press " + UI + "Panel_Main/Option", "show");
		Assert.Contains("Panel_Main_Option/Version \"Version " + Constants.bundleVersion + "\"", shown);
		Assert.Contains("Panel_Main_Option/Build \"Build " + Constants.buildVersion + "\"", shown);
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Toggle("BGM"), Toggle("Sound"), Toggle("Vibration"), Toggle("Tutorial") });
		// One press each turns all four settings off.
		Play("press " + Options + "BGM", "press " + Options + "Sound", "press " + Options + "Vibration", "press " + Options + "Tutorial");
		Assert.False(Option.instance.bgmON || Option.instance.soundON || Option.instance.vibrationON || SaveData.IsShowTutorial());

		// After the restart the settings are still off, and the toggles show 1.
		StartRegistered();
		Assert.False(Option.instance.bgmON || Option.instance.soundON || Option.instance.vibrationON || SaveData.IsShowTutorial());
		Play("press " + UI + "Panel_Main/Option");
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Toggle("BGM"), Toggle("Sound"), Toggle("Vibration"), Toggle("Tutorial") });
		// Turning vibration back on vibrates once, and the engine counts it.
		Play("press " + Options + "Vibration", "press " + Options + "Tutorial", "press " + Options + "Sound");
		Assert.True(Option.instance.vibrationON && SaveData.IsShowTutorial() && Option.instance.soundON);
		Assert.Equal(1, Engine.Vibrations);
		Assert.Contains("Panel_Main [panel]", Play("press " + Options + "Back", "show"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheHelpTipTheFirstMatchTutorialAndTheReviewPromptEachShowOnceAndTheReviewOpensItsAddress()
	{
		const string Exhibition = UI + "Panel_Main_Play_Exhibition/";
		StartRegistered();
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "show");
		// The first quick match shows the arcade help tip, then the tutorial popup before the
		// fight. Once past it, ShowTutorial is saved as off.
		Assert.Contains("MessageBox/Message \"Beat each boxer to unlock the next one.\"", shown);
		Assert.Contains("Panel_Main_Play_Exhibition [panel]", Play("press " + Box + "OK", "show"));
		Assert.Contains("PopupTutorial(Clone) [panel]", Play("press " + Exhibition + "Start", "show"));
		Play("press PopupTutorial(Clone)/Next", "wait 1.2");
		Assert.False(SaveData.IsShowTutorial());
		// The review prompt comes with this first result. Until presses OK on it, which opens the
		// review address from the settings and marks the review as done.
		shown = Until("Panel_InGame_Result [panel]", false);
		Assert.Contains("MessageBox/Title \"Enjoying the game?\"", shown);
		Assert.Equal(Setting.instance.GetStringValue("/setting/review/url"), Engine.OpenedUrl);
		Assert.True(SaveData.IsReviewDone());

		// After a restart none of the three comes back, and the fight starts without a popup.
		StartRegistered();
		shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "show");
		Assert.DoesNotContain("MessageBox", shown);
		Assert.Contains("Panel_Main_Play_Exhibition [panel]", shown);
		shown = Play("press " + Exhibition + "Start", "wait 1.2", "show");
		Assert.DoesNotContain("PopupTutorial", shown);
		Assert.True(GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING));
		Assert.False(SaveData.IsReviewTime());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheFirstFullRageOfAQuickMatchShowsTheRagePageThenTheMegaPunchPage()
	{
		// Tutorial off and the rage tutorial not yet seen, with the two Skills keys set as given.
		StartRegistered(("ShowTutorial", 0), ("Review/Showed", 99), ("EventCount/ShowHelp/ArcadeMode", 1), ("Skills/MegaPunch", 5), ("Skills/5", 1));
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		Assert.DoesNotContain("PopupTutorial", Play("show"));
		// Filling the gauge starts the rage, and 0.2 s later the rage page is up.
		GameManager.instance.player.rageGauge = 1f;
		string shown = Play("wait 0.2", "show");
		Assert.Contains("GUICamera/TutorialRage(Clone) \"Rage! While the gauge runs down, your punches hit harder.\"", shown);
		Assert.True(GameManager.instance.player.isRage);
		// Next on the rage page replaces it with the mega punch page, and Next again closes the
		// tutorial.
		shown = Play("press PopupTutorial(Clone)/Next", "show");
		Assert.Contains("GUICamera/TutorialMegaPunch(Clone)/Text \"In a rage, press the mega punch button to throw your mega punch!\"", shown);
		Assert.DoesNotContain("TutorialRage", shown);
		Assert.DoesNotContain("PopupTutorial", Play("press PopupTutorial(Clone)/Next", "show"));
		Assert.Empty(Engine.Exceptions);
	}
}
