/*
 * Drives the game as a player would, through script lines passed to Play (touch, swipe, press,
 * key, wait, type, show), and checks the text that "show" returns along with the saved values.
 * Each test starts through Start, which resets the engine, seeds a registered player only when the
 * prefs hold none, runs an optional preset and then boots the program. A second Start in the same
 * test keeps what the first one saved, so an unfinished league is resumed. Fight repeats moves
 * until a given text appears, while Rows and Count cut and count the ranking lines for comparison.
 * Every test ends by checking that the engine caught no exceptions.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;
using static Typed;

// The leagues as a player plays them from the Play panel: a new league, its matches, leaving, the hospital,
// match missions and the award ceremony.
public class CareerTests
{
	/// <summary>
	/// Path prefixes of the UI objects as they appear in the shown text; the other prefixes build
	/// on this one.
	/// </summary>
	const string UI = "/UI/PanelManager/";
	const string Box = UI + "MessageBox/";
	const string Ranking = UI + "Panel_Main_Play_Career/";
	const string NextMatch = UI + "Panel_Main_Play_Career_NextMatch/";
	const string VS = UI + "Panel_InGame_VS/";
	/// <summary>
	/// The cycle of moves Fight plays, one per round: Moves[i % 6], so it repeats every six rounds.
	/// It has two taps, three swipes and a press of the VS panel's WeaveLeft button.
	/// </summary>
	static readonly string[] Moves = { "touch 100 160", "touch 300 160", "swipe 100 100 200 220", "swipe 300 100 200 220", "swipe 100 160 250 170", "press " + VS + "WeaveLeft" };

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own GUID-named data folder
	/// and starts with no prefs. English makes the asserted texts match, and the static association
	/// and league manager are replaced.
	/// </summary>
	public CareerTests()
	{
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-career-" + System.Guid.NewGuid().ToString("N"));
		Engine.Language = SystemLanguage.English;
		GameManager.theAssociation = new BoxerAssociation();
		GameManager.leagueManager = new LeagueManager();
	}

	// A registered player whose arcade win has opened the silver league, saved before the start (with what
	// else the test sets); the title goes on to the main menu.
	static void Start(System.Action preset = null)
	{
		Engine.Reset();
		// Seeded only when no DeviceID is saved, so a later Start in the same test keeps the name,
		// the unlocks and any league progress.
		if (!PlayerPrefs.HasKey("DeviceID"))
		{
			PlayerPrefsX.SetString("DeviceID", Engine.DeviceId);
			PlayerPrefsX.SetString("ID", "Rocky");
			PlayerPrefsX.SetString("Country", "us");
			PlayerPrefsX.SetBool("UnlockedLeague/Silver", true);
		}
		if (preset != null) preset();
		// A new manager for each start, made after the preset has written its prefs, so nothing
		// held in memory by the previous run carries over.
		GameManager.leagueManager = new LeagueManager();
		Program.Start(RuntimePlatform.IPhonePlayer);
		// A tap on the title and half a second of frames bring the game to the main menu.
		Play("touch 240 160", "wait 0.5");
	}

	// Punches every half second, closing the popups that come up, until the screen shows what is waited for.
	static string Fight(string until)
	{
		string all = "";
		// Capped at 240 rounds, so a fight that never shows the awaited text stops, and the
		// caller's assertion fails on the returned text instead of the test hanging.
		for (int i = 0; i < 240; i++)
		{
			string shown = Play("show");
			// Every screen is kept, so callers can find a text that was shown at any point, not
			// only on the last screen.
			all += shown + "\n";
			// Checked before acting, so the last screen in the returned text is the one that held
			// the awaited text.
			if (shown.Contains(until)) break;
			// A popup is closed with OK in place of a move; that round runs no wait.
			if (shown.Contains("MessageBox [panel]")) Play("press " + Box + "OK");
			else Play(Moves[i % Moves.Length], "wait 0.3");
		}
		return all;
	}

	// The ranking panel's lines of what was shown.
	static string Rows(string shown)
	{
		// Only lines under the ranking panel are kept, so two rankings can be compared while other
		// panels and popups differ.
		return string.Join("\n", System.Array.FindAll(shown.Split('\n'), l => l.Contains("Panel_Main_Play_Career/")));
	}

	static int Count(string shown, string text)
	{
		// Counts the pieces left after splitting on the text, less one. For example, a text
		// holding the match twice splits into 3 pieces, giving 2.
		return shown.Split(text).Length - 1;
	}

	// A silver league begun from the Play panel, then the game started again with all its rounds played,
	// the player's record as the preset says.
	static void LeaguePlayedOut(System.Action preset)
	{
		// The first run begins a silver league and saves it; the second run marks round 3 of 3 as
		// reached and then applies the test's record.
		Start();
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + Box + "OK");
		Start(() => { PlayerPrefsX.SetInt("WorldSeries/CurRound", 3); preset(); });
	}

	[Fact]
	public void ANewLeagueDrawsAndRanksItsEntriesAndShowsTheNextOpponentAndALockedLeagueSaysWhatOpensIt()
	{
		Start();
		// Only Silver was unlocked by Start, so Gold answers with its unlock condition.
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Gold", "show");
		Assert.Contains("MessageBox/Message \"Locked. Beat Champ in a quick match to open it.\"", shown);

		// The new league lists four entries, the player first; each has 0 points and the league is
		// at round 0 of 3.
		shown = Play("press " + Box + "OK", "press " + UI + "Panel_Main_Play/Silver", "press " + Box + "OK", "show");
		Assert.Contains("Panel_Main_Play_Career/3DText_1st/ST_Data_Name \"Rocky\"", shown);
		Assert.Contains("Panel_Main_Play_Career/3DText_2nd/ST_Data_Name \"Rookie\"", shown);
		Assert.Contains("Panel_Main_Play_Career/3DText_4th/ST_Data_Name \"Champ\"", shown);
		Assert.Contains("Panel_Main_Play_Career/3DText_4th/ST_Data_PTS \"0\"", shown);
		Assert.Contains("Panel_Main_Play_Career/ST_Data_Round \"0 / 3\"", shown);

		// The first opponent shown is the 4th-ranked entry, Champ.
		shown = Play("press " + Ranking + "Next", "show");
		Assert.Contains("Panel_Main_Play_Career_NextMatch/Name1P \"Rocky\"", shown);
		Assert.Contains("Panel_Main_Play_Career_NextMatch/Name2P \"Champ\"", shown);
		Assert.Contains("Panel_Main_Play_Career_NextMatch/Rank2P \"RANK 4.\"", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheLeagueButtonShowsTheLeaguesProgressAndALockedBoxerItsUnlockConditionAndRefusal()
	{
		Start();
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + Box + "OK", "press " + Ranking + "Back",
			"press " + UI + "Panel_Main/Play", "show");
		Assert.Contains("Panel_Main_Play/Silver/Text \"Silver League - round 0/3\"", shown);
		shown = Play("press " + UI + "Panel_Main_Play/QuickMatch", "press " + Box + "OK", "press " + UI + "Panel_Main_Play_Exhibition/Next", "show");
		Assert.Contains("Panel_Main_Play_Exhibition/Unlock \"Beat Rookie to unlock\"", shown);
		shown += Play("press " + UI + "Panel_Main_Play_Exhibition/Start", "show");
		Assert.Contains("MessageBox/Message \"This boxer is locked.\"", shown);
		Assert.DoesNotContain("[ERROR]", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AfterEachLeagueMatchTheRoundIsDecidedAndRankedTheLeagueIsKeptAfterARestartAndGivingUpEndsIt()
	{
		Start();
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + Box + "OK", "press " + Ranking + "Next",
			"press " + NextMatch + "Start", "wait 1.2");
		// Moves are played until the result panel appears; the win banner must have been shown on
		// the way.
		Assert.Contains("ResultWin(Clone) \"WIN\"", Fight("Panel_InGame_Result [panel]"));
		// A won match is left from its result through Next alone, without counting as left or played twice.
		int condition = SaveData.GetCondition();
		int earned = GameManager.leagueManager.GetTotalEarnedMoney();
		Assert.True(earned > 0 && condition < 100);
		// Menu is not on screen after a league win, so the press is refused and only Next leaves
		// the result.
		Assert.StartsWith("not shown", Play("press " + UI + "Panel_InGame_Result/Menu"));
		string ranking = Rows(Play("press " + UI + "Panel_InGame_Result/Next", "show"));
		Assert.Contains("Panel_Main_Play_Career/ST_Data_Round \"1 / 3\"", ranking);
		// No leave is counted, and condition and money are the same as they were before Next.
		Assert.Equal(new[] { 0, condition, earned }, new[] { SaveData.GetMatchLeaveCount(), SaveData.GetCondition(), GameManager.leagueManager.GetTotalEarnedMoney() });
		// The player's bout and the other bout of the round: two winners, two losers.
		Assert.Equal(2, Count(ranking, "ST_Data_Lose \"1\""));
		Assert.Equal(2, Count(ranking, "ST_Data_Lose \"0\""));
		// After round 1, the next opponent changes from Champ to Brawler.
		Assert.Contains("Panel_Main_Play_Career_NextMatch/Name2P \"Brawler\"", Play("press " + Ranking + "Next", "show"));

		// The same data folder is used again, so this start finds the league at round 1.
		Start();
		Assert.Contains("Panel_Main_Play/Silver/Text \"Silver League - round 1/3\"", Play("press " + UI + "Panel_Main/Play", "show"));
		string shown = Play("press " + UI + "Panel_Main_Play/Silver", "show");
		Assert.Contains("PopupCareerContinue [panel]", shown);
		// Continue shows the very ranking lines saved before the restart.
		Assert.Equal(ranking, Rows(Play("press " + UI + "PopupCareerContinue/Continue", "show")));

		shown = Play("press " + Ranking + "Back", "press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "show");
		Assert.Contains("PopupCareerContinue/Message \"Go on with the Silver League?\"", shown);
		// StartNew drops the saved league: the round is back to 0 and all four entries have 0
		// losses.
		shown = Rows(Play("press " + UI + "PopupCareerContinue/StartNew", "show"));
		Assert.Contains("Panel_Main_Play_Career/ST_Data_Round \"0 / 3\"", shown);
		Assert.Equal(4, Count(shown, "ST_Data_Lose \"0\""));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EachMatchLeftCountsAgainstTheLeaguesLimitAndReachingItLeavesNoPrize()
	{
		Start();
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + Box + "OK");
		// The silver league has three rounds and the settings allow three leaves: every match is left.
		for (int left = 0; left < 3; left++)
		{
			// From the second pass on, the league exists, so Silver asks whether to continue.
			if (left > 0) Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + UI + "PopupCareerContinue/Continue");
			// Two seconds into the match, Escape brings up the leave question; its text carries
			// the count of leaves so far (0, 1, 2).
			string shown = Play("press " + Ranking + "Next", "press " + NextMatch + "Start", "wait 2", "key Escape", "show");
			Assert.Contains("MessageBox/Message \"Leaving counts as a loss. At 3 leaves the league pays no prize; you have left " + left + ". Leave?\"", shown);
			Assert.Contains("Panel_Main [panel]", Play("press " + Box + "Yes", "show"));
		}

		// Last after three losses, the player goes straight to the ceremony, without a prize.
		int coins = SaveData.GetCoin();
		// Three leaves use up all three rounds, so Silver goes straight to the ceremony, and three
		// seconds let it appear.
		string ceremony = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "wait 3", "show");
		Assert.Contains("GUICamera/PodiumOther(Clone) \"OFF THE PODIUM\"", ceremony);
		Assert.Contains("GUICamera/PodiumOther(Clone)/Prize \"0 Gold\"", ceremony);
		Assert.Contains("MessageBox/Title \"Well fought\"", ceremony);
		Assert.Contains("Panel_InGame_Result [panel]", Play("press " + Box + "OK", "show"));
		Assert.Contains("Panel_Main [panel]", Play("press " + UI + "Panel_InGame_Result/Next", "show"));
		// Coins are unchanged, since a last place with three leaves pays nothing.
		Assert.Equal(coins, SaveData.GetCoin());

		// The next league, played out with the player on top (as LeaguePlayedOut saves it): in this ceremony no one
		// stands off the podium.
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + Box + "OK", "press " + Ranking + "Back");
		PlayerPrefsX.SetInt("WorldSeries/CurRound", 3);
		PlayerPrefsX.SetInt("WorldSeries/Entry0/KO", 4);
		PlayerPrefsX.SetBool("WorldSeries/Championship", true);
		Assert.Contains("GUICamera/Podium1st(Clone) \"CHAMPION\"", Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "wait 3", "show"));
		// The award mode's first target is the player's object, and the fourth is null, since no
		// one stands off the podium.
		Assert.Equal(GameManager.instance.player.gameObj, ((AwardMode)GameManager.instance.curGameMode).GetTarget(0));
		Assert.Null(((AwardMode)GameManager.instance.curGameMode).GetTarget(3));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALeagueMatchUsesConditionAndBelowTheWarningTheHospitalCuresForItsFeeOrSaysTheMoneyIsShort()
	{
		Start();
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + Box + "OK", "press " + Ranking + "Next", "press " + NextMatch + "Start");
		// The player only takes the opponent's punches, then leaves: the match counts and uses condition.
		string shown = Play("wait 8", "show");
		Assert.DoesNotContain("HP1P [bar] 1.00", shown);
		Play("key Escape", "press " + Box + "Yes");
		// The match that was left still used condition, which is now between 1 and 99.
		Assert.InRange(SaveData.GetCondition(), 1, 99);

		// Condition 40 is below the warning; 250 coins cover one 200-coin cure.
		Start(() => { SaveData.SetCondition(40); SaveData.SetCoin(250); });
		shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + UI + "PopupCareerContinue/Continue", "press " + Ranking + "Next", "show");
		Assert.Contains("MessageBox/Message \"Your boxer's condition is low. Go to the hospital first?\"", shown);
		shown = Play("press " + Box + "Yes", "show");
		Assert.Contains("PopupHospital(Clone)/Fee \"Fee: 200 coins\"", shown);
		Assert.Contains("PopupHospital(Clone)/Effect \"Condition +20\"", shown);
		Assert.Contains("MessageBox/Message \"Your boxer is cured.\"", Play("press PopupHospital(Clone)/OK", "show"));
		// The cure adds 20 and costs 200: condition goes from 40 to 60, and coins from 250 to 50.
		Assert.Equal(new[] { 60, 50 }, new[] { SaveData.GetCondition(), SaveData.GetCoin() });
		Assert.Contains("Panel_Main_Play_Career [panel]", Play("press " + Box + "OK", "show"));
		// A condition bar shows the condition from its first frame.
		GameObject bar = new GameObject("condition");
		UIProgressBar conditionBar = bar.AddComponent<UIProgressBar>();
		bar.AddComponent<PlayerConditionUpdater>();
		Engine.Run(0.1f);
		// The condition of 60 shows as 0.6 on the bar after a single 0.1 s run, checked to 3
		// decimals.
		Assert.Equal(0.6f, conditionBar.Value, 3);

		// Still below the warning, and now short of the fee; saying no goes on to the match.
		shown = Play("press " + Ranking + "Next", "press " + Box + "Yes", "press PopupHospital(Clone)/OK", "show");
		Assert.Contains("MessageBox/Message \"Not enough coins for the cure.\"", shown);
		Assert.Equal(new[] { 60, 50 }, new[] { SaveData.GetCondition(), SaveData.GetCoin() });
		// Answering No to the hospital question goes on to the next-match panel.
		shown = Play("press " + Box + "OK", "press " + Ranking + "Next", "press " + Box + "No", "show");
		Assert.Contains("Panel_Main_Play_Career_NextMatch/Name2P \"Brawler\"", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ACareerMatchShowsItsMissionAndMeetingItPaysTheRewardOnce()
	{
		Start();
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + Box + "OK");
		// The mission is saved by the preset, before the restart that resumes the league.
		Start(() => SaveData.SetCurrentMission("NoDown"));
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + UI + "PopupCareerContinue/Continue", "press " + Ranking + "Next", "show");
		Assert.Contains("Panel_Main_Play_Career_NextMatch/Mission \"Mission: Win without going down (150 coins)\"", shown);
		int coins = SaveData.GetCoin();
		Assert.Contains("Panel_InGame_VS/Mission \"MISSION: Win without going down\"", Play("press " + NextMatch + "Start", "wait 1.2", "show"));

		shown = Fight("Panel_InGame_Result [panel]");
		Assert.Contains("ResultWin(Clone) \"WIN\"", shown);
		Assert.Contains("GUICamera/MissionComplete(Clone)/Money \"150 Gold\"", shown);
		int money = 0;
		// Adds the mode's reward for every enum value from OFFENSE up to BONUS. The coins must
		// equal the amount before the match plus those rewards plus the 150-coin mission reward,
		// so the mission is paid exactly once.
		for (eRewardType type = eRewardType.OFFENSE; type <= eRewardType.BONUS; type++) money += GameManager.instance.curGameMode.GetRewardValue(type, true);
		Assert.Equal(coins + money + 150, SaveData.GetCoin());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AfterTheLastRoundTheCeremonyPaysTheChampionKeepsTheBestRecordOpensTheNextLeagueAndReportsTheScore()
	{
		// The title bout is won too.
		LeaguePlayedOut(() => { PlayerPrefsX.SetInt("WorldSeries/Entry0/KO", 4); PlayerPrefsX.SetBool("WorldSeries/Championship", true); });
		// The player signs in before the ceremony, so the prize reaches the league leaderboard.
		GameCenterHelper.Authenticate();
		int coins = SaveData.GetCoin();
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "wait 3", "show");
		Assert.Contains("GUICamera/Podium1st(Clone) \"CHAMPION\"", shown);
		Assert.Contains("GUICamera/Podium1st(Clone)/Prize \"3000 Gold\"", shown);
		Assert.Contains("PopupLeagueAward(Clone)/Title \"You are the champion!\"", shown);
		Assert.Contains("Panel_InGame_Result [panel]", Play("press PopupLeagueAward(Clone)/OK", "show"));
		// Item 10 is not given on the award popup; it is given only when Next leaves the result.
		Assert.False(SaveData.IsItemPurchased(10));

		Assert.Contains("Panel_Main [panel]", Play("press " + UI + "Panel_InGame_Result/Next", "show"));
		Assert.Equal(coins + 3000, SaveData.GetCoin());
		Assert.True(SaveData.IsItemPurchased(10));
		Assert.Equal(3000, SaveData.GetLeagueBestMoney("Silver"));
		// The leaderboard entry for the signed-in player holds the 3000 prize.
		Assert.Equal(3000, GameCenterBinding.leaderboards[GameCenterHelper.GetLeagueLeaderboardId("Silver")][GameCenterBinding.playerIdentifier()]);
		// The gold league is open now: it offers its help, not the locked message.
		Assert.Contains("MessageBox/Message \"Only champions fight here: the best boxers for the biggest prize.\"",
			Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Gold", "show"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheTopTwoMeetInATitleBoutAndTheRunnerUpIsPaidItsShareWithoutTheWinnersItems()
	{
		// With 2 and 1 KOs, the player and Rookie are the top two and meet in the title bout.
		LeaguePlayedOut(() => { PlayerPrefsX.SetInt("WorldSeries/Entry0/KO", 2); PlayerPrefsX.SetInt("WorldSeries/Entry1/KO", 1); });
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "press " + UI + "PopupCareerContinue/Continue",
			"press " + Ranking + "Next", "show");
		Assert.Contains("Panel_Main_Play_Career_NextMatch/Name2P \"Rookie\"", shown);
		// The panel adds its finals mark when it is shown again after its first start.
		shown = Play("press " + NextMatch + "Back", "press " + Ranking + "Next", "show");
		Assert.Contains("Panel_Main_Play_Career_NextMatch/Finals(Clone) \"FINAL\"", shown);
		// The title bout is left, so lost.
		Play("press " + NextMatch + "Start", "wait 1.2", "key Escape", "press " + Box + "Yes");

		int coins = SaveData.GetCoin();
		shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Silver", "wait 3", "show");
		// 2250 is three quarters of the 3000 that the champion gets in the test above.
		Assert.Contains("GUICamera/Podium2nd(Clone)/Prize \"2250 Gold\"", shown);
		Assert.Contains("MessageBox/Title \"Well fought\"", shown);
		Play("press " + Box + "OK", "press " + UI + "Panel_InGame_Result/Next");
		Assert.Equal(coins + 2250, SaveData.GetCoin());
		Assert.False(SaveData.IsItemPurchased(10));
		// As runner-up, the player gets no item and leaves Gold locked.
		Assert.False(SaveData.GetLeagueUnlocked("Gold"));
		Assert.Empty(Engine.Exceptions);
	}
}
