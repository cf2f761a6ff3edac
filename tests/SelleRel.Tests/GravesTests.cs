using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;
using static Typed;

// The graveyard as a player plays it from the main menu, its online ranking (the ranking server stand-in, started
// in-process on the settings' port) and the Game Center button on its result.
public class GravesTests : System.IDisposable
{
	const string UI = "/UI/PanelManager/";
	const string VS = "UI/PanelManager/Panel_InGame_VS/";
	const string Ranking = "UI/PanelManager/Panel_Main_Play_Zombie/Ranking/";
	const string Result = "GUICamera/Result(Clone)/";
	static readonly string[] Punches = { "touch 100 160", "touch 300 160" };

	public GravesTests()
	{
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-graves-" + System.Guid.NewGuid().ToString("N"));
		GameManager.theAssociation = new BoxerAssociation();
		ResourceManager.UnloadAll();
	}

	// The engine stand-in's reset drops the objects of a test without OnDisable, where the Game Center helper leaves
	// the plugin's static events: it is destroyed here, so that scores it holds don't reach a later test's sign-in.
	// The game's model cache is static too: the enemies' outfits are dropped from it.
	public void Dispose()
	{
		if (GameCenterHelper.instance != null)
		{
			Object.Destroy(GameCenterHelper.instance.gameObject);
			Engine.Run(0.1f);
		}
		ResourceManager.UnloadAll();
	}

	// Runs the lines, then frames, giving the ranking request real time to be answered, until the screen shows what is
	// waited for (or, with nothing to wait for, a while).
	static string Until(string what, params string[] lines)
	{
		string shown = Play(lines) + Play("show");
		for (int i = 0; i < (what == null ? 20 : 300) && (what == null || !shown.Contains(what)); i++)
		{
			Thread.Sleep(30);
			shown = Play("wait 0.1", "show");
		}
		return shown;
	}

	static int Number(string shown, string path)
	{
		return int.Parse(Regex.Match(shown, Regex.Escape(path) + " \"([0-9]+)\"").Groups[1].Value);
	}

	// A player registered before on this phone (its own save), with the graveyard's help seen, at the main menu.
	static void Registered(string name = "Rocky", int best = 0, bool gameCenter = true)
	{
		ResourceManager.UnloadAll();
		Engine.Reset();
		PlayerPrefsX.SetString("DeviceID", Engine.DeviceId);
		PlayerPrefsX.SetString("ID", name);
		PlayerPrefsX.SetString("Country", "us");
		SaveData.SetEventCount("ShowHelp/GraveyardMode", 1);
		SaveData.SetGravesBestScore(best);
		SaveData.EnableGameCenter(gameCenter);
		Program.Start(RuntimePlatform.IPhonePlayer);
		Play("touch 240 160", "wait 0.5");
	}

	// Another player, on another phone, opens the graveyard's ranking, which sends the server that player's best.
	static void OtherPlayer(string name, int best, string rank)
	{
		string dataDir = Engine.DataDir, device = Engine.DeviceId;
		try
		{
			Engine.DataDir = Path.Combine(dataDir, name);
			Engine.DeviceId = "phone-of-" + name;
			Registered(name, best);
			string shown = Until(Ranking + "Player/Rank \"" + rank + "\"", "press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Graveyard", "press " + Ranking + "All");
			Assert.Contains(Ranking + "Player/Rank \"" + rank + "\"", shown);
		}
		finally
		{
			Engine.DataDir = dataDir;
			Engine.DeviceId = device;
		}
	}

	// Punches until that many enemies are down, then lets the next one beat the player; returns all that was shown
	// on the way, up to the result.
	static string Graveyard(int kills)
	{
		string all = "";
		for (int i = 0; i < 600; i++)
		{
			string shown = Play("show");
			all += shown;
			if (shown.Contains(Result + "Score")) break;
			Play(shown.Contains(VS + "GraveScore \"" + kills + "\"") ? "wait 0.5" : Punches[i % 2], "wait 0.2");
		}
		return all + Play("wait 4", "show");
	}

	[Fact]
	public void TheGraveyardRaisesOneEnemyAfterAnotherPaysCoinsAndKeepsANewBest()
	{
		Program.Start(RuntimePlatform.IPhonePlayer);
		Play("touch 240 160", "wait 0.5", "press " + UI + "MessageBox/OK", "type PanelPlayerName(Clone)/Name Rocky", "press PanelPlayerName(Clone)/Next",
			"wait 0.2", "press PanelPlayerCountry(Clone)/Next", "press " + UI + "MessageBox/Yes", "press " + UI + "MessageBox/OK", "wait 0.5");
		Assert.True(SaveData.IsGameCenterOn());
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Graveyard", "show");
		Assert.Contains("Message \"The graveyard: the dead rise", shown);
		shown = Play("press " + UI + "MessageBox/OK", "show");
		Assert.Contains("Panel_Main_Play_Zombie/Start/Text \"Start\"", shown);

		int coins = SaveData.GetCoin();
		shown = Play("press " + UI + "Panel_Main_Play_Zombie/Start", "wait 1.5", "show");
		GameManager gm = GameManager.instance;
		List<string> names = new List<string>();
		List<int> rewards = new List<int>();
		for (int i = 0; i < 300 && names.Count < 5; i++)
		{
			if (0 < i) shown = Play(Punches[i % 2], "wait 0.2", "show");
			string name = Regex.Match(shown, "Name2P \"([^\"]*)\"").Groups[1].Value;
			if (names.Count == 0 || names[names.Count - 1] != name)
			{
				names.Add(name);
				Assert.Equal(names.Count - 1, Number(shown, VS + "GraveScore"));
				Assert.Equal(names.Count, gm.enemy.maxHP);
			}
			Match reward = Regex.Match(shown, "GraveReward \"([0-9]+)\"");
			if (reward.Success) rewards.Add(int.Parse(reward.Groups[1].Value));
		}
		Assert.Equal(5, names.Count);
		Assert.All(names, n => Assert.Contains(n, new[] { "Digger", "Bones", "Mr. Rot", "Lazarus" }));
		Assert.All(rewards, r => Assert.InRange(r, 1, Setting.instance.GetIntValue("/setting/game/graveyard_reward_max")));
		Assert.NotEmpty(rewards);

		shown = Graveyard(4);
		Assert.Contains(Result + "Score \"4\"", shown);
		Assert.Contains(Result + "Best \"4\"", shown);
		Assert.Contains(Result + "NewRecord \"NEW RECORD\"", shown);
		Assert.Contains("Panel_InGame_Result [panel]", shown);
		Assert.Equal(4, SaveData.GetGravesBestScore());
		Assert.InRange(SaveData.GetCoin() - coins, 1, 4 * 500);

		shown = Play("press " + UI + "Panel_InGame_Result/Next", "show");
		Assert.Contains("Panel_Main_Play_Zombie [panel]", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithGameCenterSwitchedOffTheGraveyardButtonIsOffAndYesToSwitchingItOnOpensTheGraveyard()
	{
		Registered(gameCenter: false);
		// The main menu sets its buttons each time it is shown again.
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Back", "press " + UI + "Panel_Main/Play");
		string shown = Play("press " + UI + "Panel_Main_Play/Graveyard", "show");
		Assert.Contains("Panel_Main_Play [panel]", shown);
		Assert.DoesNotContain("MessageBox", shown);
		shown = Play("press " + UI + "Panel_Main_Play/GameCenterOff", "show");
		Assert.Contains("Message \"Game Center is off. Turn it on to play the graveyard and see its ranking?\"", shown);
		shown = Play("press " + UI + "MessageBox/Yes", "show");
		Assert.True(SaveData.IsGameCenterOn());
		Assert.Contains("Panel_Main_Play_Zombie [panel]", shown);
		Assert.True(GameManager.instance.CheckGameMode(GameModeID.PUB_MODE));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ANewBestGoesToTheRankingServerAndTheGravesPanelShowsItsListAndTheRankForAllAndFriends()
	{
		using (RankingServer server = new RankingServer())
		{
			OtherPlayer("Ghoul", 1000, "1st");
			OtherPlayer("Zed", 0, "2nd");
			Registered();
			Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Graveyard", "press " + UI + "Panel_Main_Play_Zombie/Start", "wait 1.5");
			Assert.Contains(Result + "Score \"3\"", Graveyard(3));
			string shown = Until(Ranking + "Row3/Name \"Zed\"", "press " + UI + "Panel_InGame_Result/Next");
			Assert.Contains(Ranking + "Row1/Rank \"1st\"", shown);
			Assert.Contains(Ranking + "Row1/Name \"Ghoul\"", shown);
			Assert.Contains(Ranking + "Row1/Score \"1,000\"", shown);
			Assert.Contains(Ranking + "Row2/Name \"Rocky\"", shown);
			Assert.Contains(Ranking + "Row2/Score \"3\"", shown);
			Assert.Contains(Ranking + "Row3/Rank \"3rd\"", shown);
			Assert.DoesNotContain(Ranking + "Row4/", shown);
			Assert.Contains(Ranking + "Player/Rank \"2nd\"", shown);
			Assert.Contains(Ranking + "Player/Score \"3\"", shown);

			// The server answers no list of friends: that tab stays empty, the player's rank unknown.
			shown = Until(null, "press " + Ranking + "Friends");
			Assert.Contains(Ranking + "Player/Rank \"?\"", shown);
			Assert.DoesNotContain(Ranking + "Row1/", shown);
			shown = Play("press " + Ranking + "All", "show");
			Assert.Contains(Ranking + "Row2/Name \"Rocky\"", shown);
			Assert.Contains(Ranking + "Player/Rank \"2nd\"", shown);
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithTheRankingServerDownThePanelSaysSoAndTheLocalBestStaysToBeSentLater()
	{
		Registered(best: 7);
		string shown = Until(null, "press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Graveyard", "press " + Ranking + "All");
		Assert.Contains(Ranking + "Player/Name \"Rocky\"", shown);
		Assert.Contains(Ranking + "Player/Rank \"?\"", shown);
		Assert.Contains(Ranking + "Player/Score \"?\"", shown);
		Assert.DoesNotContain(Ranking + "Row1/", shown);
		Assert.Equal(7, SaveData.GetGravesBestScore());

		using (RankingServer server = new RankingServer())
		{
			shown = Until(Ranking + "Row1/Name \"Rocky\"", "press " + Ranking + "Friends", "press " + Ranking + "All");
			Assert.Contains(Ranking + "Row1/Score \"7\"", shown);
			Assert.Contains(Ranking + "Player/Rank \"1st\"", shown);
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheGameCenterButtonSignsInThenShowsTheGravesLeaderboardWithTheScoresTheGameReported()
	{
		GameCenterBinding.leaderboards.Clear();
		GameCenterBinding.shownLeaderboard = null;
		Registered();
		// A league score queued while not signed in, then a better one on the same leaderboard: the better one waits.
		string league = GameCenterHelper.GetLeagueLeaderboardId("Silver");
		GameCenterHelper.instance.PushScore(1000, league);
		GameCenterHelper.instance.PushScore(3000, league);
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Graveyard", "press " + UI + "Panel_Main_Play_Zombie/Start", "wait 1.5");
		Assert.Contains(Result + "Score \"2\"", Graveyard(2));

		Play("press " + Result + "GameCenter", "wait 0.5");
		Assert.True(GameCenterBinding.isPlayerAuthenticated());
		Play("press " + Result + "GameCenter", "wait 0.2");
		string board = Constants.bundleID + ".graves";
		Assert.Equal(board, GameCenterBinding.shownLeaderboard);
		Assert.Equal(2, GameCenterBinding.leaderboards[board][GameCenterBinding.playerIdentifier()]);
		Assert.Equal(3000, GameCenterBinding.leaderboards[league][GameCenterBinding.playerIdentifier()]);
		Assert.Empty(Engine.Exceptions);
	}
}
