/*
 * Drives the game through the engine stub as a player would. The first test registers a new player
 * from the title and fights two quick matches with scripted touches, swipes and presses, reading
 * the screen dump that Play returns for each "show". The other tests load the game scene straight
 * through Match and set boxers' fields by hand, so they reach a knockdown, a knockout, a decision,
 * a rage or a camera shake quickly. Punch is the step most of them share: it reads GameManager's
 * predicted result and then applies the hit, so the asserted result and the damage belong to the
 * same punch.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;
using static Typed;

// A quick match as a player plays it from the main menu, then the fight rules it rests on.
public class MatchTests
{
	/// <summary>
	/// Root path of the UI panels. Buttons on these panels are pressed by their full path under it,
	/// while clones such as PopupTutorial(Clone) are pressed by their short name.
	/// </summary>
	const string UI = "/UI/PanelManager/";
	const string VS = UI + "Panel_InGame_VS/";
	/// <summary>
	/// Attack script that Fight cycles through by step index: a tap on each side of the screen,
	/// three swipes and a weave press, so a weave comes once in every six fighting steps.
	/// </summary>
	static readonly string[] Moves = { "touch 100 160", "touch 300 160", "swipe 100 100 200 220", "swipe 300 100 200 220", "swipe 100 160 250 170", "press " + VS + "WeaveLeft" };
	/// <summary>
	/// Defending script, used in rotation: weave left, weave right, then the touch2 command.
	/// </summary>
	static readonly string[] Defence = { "press " + VS + "WeaveLeft", "press " + VS + "WeaveRight", "touch2" };

	public MatchTests()
	{
		// Each test instance gets a new directory, so saved progress from one test cannot reach
		// the next. The "N" format gives 32 hex digits with no dashes.
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-match-" + System.Guid.NewGuid().ToString("N"));
		// English, so that the on-screen texts asserted below, such as "CORNER" and "WIN", match.
		Engine.Language = SystemLanguage.English;
		// The association is reached through the type rather than an instance, so a new one is set
		// here and the previous test's copy does not carry over.
		GameManager.theAssociation = new BoxerAssociation();
	}

	// Punches and weaves every half second (weaves and guards when defending), closing the popups that come
	// up, until the screen shows what is waited for; returns all that was shown on the way.
	static string Fight(string until, bool defend = false)
	{
		string all = "";
		// At most 240 steps, each fighting step taking the command plus 0.3 s. A fight that never
		// shows the target returns its full dump instead of hanging, and the caller's checks then
		// see what happened.
		for (int i = 0; i < 240; i++)
		{
			string shown = Play("show");
			all += shown + "\n";
			// The target is checked before anything is pressed. The dump that first shows it is
			// therefore the last one added, and nothing is pressed on that screen.
			if (shown.Contains(until)) break;
			// A popup blocks the fight, so a step that meets one only closes it. The index i still
			// advances, which can skip an entry of the rotation.
			if (shown.Contains("PopupTutorial(Clone) [panel]")) Play("press PopupTutorial(Clone)/Next");
			else if (shown.Contains("MessageBox [panel]")) Play("press " + UI + "MessageBox/OK");
			else Play(defend ? Defence[i % Defence.Length] : Moves[i % Moves.Length], "wait 0.3");
		}
		return all;
	}

	[Fact]
	public void AQuickMatchFromTheMainMenuIsFoughtToAResultAndTheNextOpponentFollows()
	{
		Program.Start(RuntimePlatform.IPhonePlayer);
		// First-run registration: touch the title, close the notice, enter Rocky, press Next on
		// the country panel, then confirm the Yes and OK boxes.
		Play("touch 240 160", "wait 0.5", "press " + UI + "MessageBox/OK", "type PanelPlayerName(Clone)/Name Rocky", "press PanelPlayerName(Clone)/Next",
			"wait 0.2", "press PanelPlayerCountry(Clone)/Next", "press " + UI + "MessageBox/Yes", "press " + UI + "MessageBox/OK", "wait 0.5");
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + UI + "MessageBox/OK", "show");
		// With nothing beaten yet, the exhibition offers Rookie first.
		Assert.Contains("Panel_Main_Play_Exhibition/Name2P \"Rookie\"", shown);

		// The tutorial popup comes before the first match. The 1.2 s wait lets the round call pass
		// so that the VS panel is up.
		shown = Play("press " + UI + "Panel_Main_Play_Exhibition/Start", "press PopupTutorial(Clone)/Next", "wait 1.2", "show");
		Assert.Contains("Panel_InGame_VS/Name1P \"Rocky\"", shown);
		Assert.Contains("Panel_InGame_VS/Time \"0:09\"", shown);
		// Only defending, the round runs out into the corner break, and the clock must have shown
		// 0:05 on the way.
		shown = Fight("Panel_InGame_Corner [panel]", true);
		Assert.Contains("Time \"0:05\"", shown);
		Assert.Contains("Panel_InGame_Corner/Text \"CORNER\"", shown);
		// Skipping the corner starts the next round with the clock at 0:10.
		Assert.Contains("Panel_InGame_VS/Time \"0:10\"", Play("press " + UI + "Panel_InGame_Corner/Skip", "show"));
		// Attacking until the result: the enemy's bar reaches 0.00, he goes down, the count
		// reaches 3 and the player wins.
		shown = Fight("Panel_InGame_Result [panel]");
		Assert.Contains("DP2P [bar] 0.00", shown);
		Assert.Contains("KnockDown(Clone) \"DOWN\"", shown);
		Assert.Contains("Count(Clone) \"3\"", shown);
		Assert.Contains("ResultWin(Clone) \"WIN\"", shown);

		// After the win, the exhibition's Next moves on to the following opponent, Brawler.
		shown = Play("press " + UI + "Panel_InGame_Result/Next", "press " + UI + "Panel_Main_Play_Exhibition/Next", "show");
		Assert.Contains("Panel_Main_Play_Exhibition/Name2P \"Brawler\"", shown);
		Play("press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		shown = Fight("Panel_InGame_Result [panel]");
		Assert.Contains("Panel_InGame_VS/Name2P \"Brawler\"", shown);
		// The second fight may go either way, so the check only needs some result to be shown.
		Assert.Matches("Result(Win|Lose)\\(Clone\\) \"(WIN|LOSE)\"", shown);
		// Any exception that the engine collected while frames ran fails the test.
		Assert.Empty(Engine.Exceptions);
	}

	// The game scene loaded straight, in quick-match mode (the rage tutorial seen), opponent Rookie (60 health); the fight starts
	// from the round call when asked to.
	static GameManager Match(bool fight)
	{
		// Clears what earlier tests left in the engine, then loads the scene directly without
		// going through the menus.
		Engine.Reset();
		Engine.LoadScene("Game");
		// These 0.2 s of frames let the scene's objects start, so GameManager.instance is set
		// before it is read.
		Engine.Run(0.2f);
		GameManager gm = GameManager.instance;
		// The rage tutorial is marked as seen, so a full rage gauge does not bring up its popup in
		// the middle of a test.
		SaveData.SetEventCount("Tutorial/Rage", 1);
		gm.ChangeMode(GameModeID.QUICK_MATCH);
		if (fight)
		{
			// With the tutorial off, StartGame goes straight to the round call and no popup holds
			// the game before FIGHTING.
			SaveData.SetShowTutorial(false);
			gm.StartGame();
			// The 1.2 s covers the round call. The assert below makes sure the fight is on before
			// the caller starts setting fields.
			Engine.Run(1.2f);
			Assert.True(gm.CheckGameState(GameManager.GameStateID.FIGHTING));
		}
		return gm;
	}

	/// <summary>
	/// Throws one punch outright. The hitter is relaxed before the action and the target after it
	/// (unless he is down), so a weave, guard or attack set up for one call does not carry into the
	/// next. The returned value comes from CalcAttackResult, taken before TryToHit applies the hit,
	/// so it is the outcome that the hit goes on to deal.
	/// </summary>
	static NewAttackResult.eResult Punch(Athlete hitter, Athlete.NewActionID punch, Athlete target)
	{
		hitter.Relax(true);
		hitter.DoAction(punch);
		NewAttackResult.eResult result = GameManager.instance.CalcAttackResult(hitter, target).result;
		GameManager.instance.TryToHit(hitter);
		// A downed boxer is left as he is, so his knockdown plays on.
		if (!target.down) target.Relax(true);
		return result;
	}

	[Fact]
	public void APunchHitsAnIdleBoxerMissesAWeaveIsBlockedByAGuardAndCountersAnAttack()
	{
		// The fight is not started, so nothing changes between punches except what Punch does.
		GameManager gm = Match(false);
		Athlete p = gm.player, e = gm.enemy;
		// From Rookie's 60, a left jab leaves DP at 52 and HP at 57. The VS panel's bar shows DP
		// as a fraction of 60: 52/60 ≈ 0.867.
		Assert.Equal(NewAttackResult.eResult.HIT, Punch(p, Athlete.NewActionID.DO_JAB_L, e));
		Assert.Equal(new[] { 52f, 57f }, new[] { e.curDP, e.curHP });
		Assert.Equal(52f / 60f, GUIEventHandler.instance._InGameVS.dp2P.Value, 3);

		// The weave makes the jab miss, and the miss costs nothing. The next figures, 40 and 52,
		// follow from the body blow alone: 12 DP and 5 HP.
		e.Weaving(true);
		Assert.Equal(NewAttackResult.eResult.MISS, Punch(p, Athlete.NewActionID.DO_JAB_R, e));
		e.Weaving(false);
		Assert.Equal(NewAttackResult.eResult.HIT, Punch(p, Athlete.NewActionID.BODYBLOW_L, e));
		Assert.Equal(new[] { 40f, 52f }, new[] { e.curDP, e.curHP });

		// Even a guarded uppercut costs 5 DP and 1 HP (40→35, 52→51).
		e.Guard();
		Assert.Equal(NewAttackResult.eResult.GUARD, Punch(p, Athlete.NewActionID.DO_UPPERCUT_R, e));
		Assert.Equal(new[] { 35f, 51f }, new[] { e.curDP, e.curHP });

		// With the enemy in the middle of a jab, a left hook counters him for 25 DP (35→10) and 10
		// HP (51→41), and the COUNTER slot of his damages reads 10.
		e.DoAction(Athlete.NewActionID.DO_JAB_R);
		Assert.Equal(NewAttackResult.eResult.COUNTER, Punch(p, Athlete.NewActionID.DO_HOOK_L, e));
		Assert.Equal(new[] { 10f, 41f }, new[] { e.curDP, e.curHP });
		Assert.Equal(10f, e.damages[(int)GameManager.DamageType.COUNTER]);

		// An action's side is its right-side bit.
		Assert.Equal(Athlete.SideType.RIGHT, Athlete.GetSideType(Athlete.ActionID.HOOK_RIGHT));
		Assert.Equal(Athlete.SideType.LEFT, Athlete.GetSideType(Athlete.ActionID.HOOK_LEFT));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ADownedEnemyIsCountedAndGetsUpADownedPlayerTapsHimselfUpAndNoHealthLeftIsAKnockOut()
	{
		GameManager gm = Match(true);
		Athlete p = gm.player, e = gm.enemy;
		// With DP at 5, one jab is enough to take him down.
		e.curDP = 5f;
		Punch(p, Athlete.NewActionID.DO_JAB_L, e);
		Assert.True(e.down);
		Engine.Run(0.2f);
		Assert.True(gm.CheckGameState(GameManager.GameStateID.WAITING));
		// One second into the count, it reads 2.
		Assert.Contains("Count(Clone) \"2\"", Play("wait 1", "show"));
		Play("wait 9");
		Assert.True(gm.CheckGameState(GameManager.GameStateID.FIGHTING));
		// Nine seconds later he is back up with some HP lost, and his DP is refilled to equal his
		// HP.
		Assert.True(0f < e.curHP && e.curHP < 57f);
		Assert.Equal(e.curHP, e.curDP, 3);

		// The player's DP is low, and the down panel is first moved to (0,-5,0). This shows that
		// the knockout screen brings the panel to the VS panel's place and that it is put back
		// afterwards.
		p.curDP = 5f;
		Transform down = GUIEventHandler.instance._InGameDown.mainPanel.transform, vs = GUIEventHandler.instance._InGameVS.mainPanel.transform;
		down.position = new Vector3(0f, -5f, 0f);
		Punch(e, Athlete.NewActionID.DO_JAB_R, p);
		Engine.Run(0.2f);
		Assert.True(gm.CheckGameState(GameManager.GameStateID.KNOCK_OUT));
		Assert.Contains("Panel_InGame_Down/Text \"TAP TO GET UP\"", Play("show"));
		Assert.Equal(vs.position, down.position);
		// Taps every 0.07 s, at most 150 times, until the player has left KNOCK_OUT.
		for (int i = 0; i < 150 && gm.CheckGameState(GameManager.GameStateID.KNOCK_OUT); i++) { Engine.Tap(240f, 160f); Engine.Run(0.07f); }
		Assert.True(gm.CheckGameState(GameManager.GameStateID.REFEREE));
		// Back up, the down panel is where it was and the VS panel where it always is.
		Assert.Equal(new[] { new Vector3(0f, -5f, 0f), Vector3.zero }, new[] { down.position, vs.position });
		// Lets the REFEREE phase play out before the final punch.
		Engine.Run(2f);

		// With one HP left and DP at 5, the jab empties his health. 10.5 s later the match is won
		// by knockout.
		e.curDP = 5f;
		e.curHP = 1f;
		Punch(p, Athlete.NewActionID.DO_JAB_L, e);
		Play("wait 10.5");
		Assert.True(gm.CheckGameState(GameManager.GameStateID.GAME_WIN) && gm.wonKO);
		Assert.Contains("KnockOut(Clone) \"K.O.\"", Play("show"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AtTheDecisionTheBoxerWhoTookLessDamageWinsAndATieIsWonByNobody()
	{
		GameManager gm = Match(true);
		// With a single round, running out its time leads straight to the decision.
		Constants.instance._RoundCount = 1;
		Assert.False(gm.DidWinTheGame(gm.player) || gm.DidWinTheGame(gm.enemy));
		// Only the enemy takes damage. The round clock is then set to the full fight time, so the
		// next frames end the round.
		gm.enemy.ProcHitDamage(0f, 20f, GameManager.DamageType.NORMAL);
		gm.elapsedRoundTime = Constants.instance.gameStateTimeTable.fightTime;
		Engine.Run(0.1f);
		Assert.True(gm.CheckGameState(GameManager.GameStateID.DECISION));
		// The state machine's active state is named Result at this point.
		Assert.Equal("Result", gm.fsm.Fsm.ActiveState.Name);
		Assert.Contains("ResultWin(Clone) \"WIN\"", Play("wait 1.5", "show"));
		Assert.True(gm.wonMatch && !gm.wonKO);

		// A rank record of the result shows the grade of the match's offense, then finishes.
		GameObject rank = new GameObject("rank");
		SpriteText grade = rank.AddComponent<SpriteText>();
		LeagueRecordTextMesh record = rank.AddComponent<LeagueRecordTextMesh>();
		record._type = LeagueRecordTextMesh.eRecordType.OFFENSE_RANK;
		// After 0.2 s the record has written the grade into the SpriteText on the same object and
		// has turned itself off.
		Engine.Run(0.2f);
		Assert.Equal(GameEventHandler.GetGradeString(gm.curGameMode.GetRewardGrade(eRewardType.OFFENSE)), grade.Text);
		Assert.False(record.enabled);
		// A win on points counts as such, and not in the knockout wins' rounds.
		Assert.Equal(1, SaveData.GetMatchResults("QUICK_MATCH")[(int)SaveData.eMatchResultSave.TKO_WIN]);
		Assert.Equal(0, System.Linq.Enumerable.Sum(SaveData.GetWinRound("QUICK_MATCH")));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BeatingTheLastUnbeatenBoxerShowsTheClearAllNoticeAndABoxerDeletedDuringALeagueIsNotCounted()
	{
		// Brawler and Champ beaten before, and a boxer of the player's own deleted while he was in a league: his
		// entry stays, marked deleted.
		Engine.Reset();
		// A DeviceID equal to the engine's device id, together with an ID and a Country, makes an
		// already registered player, so start-up skips the name panels.
		PlayerPrefsX.SetString("DeviceID", Engine.DeviceId);
		PlayerPrefsX.SetString("ID", "Rocky");
		PlayerPrefsX.SetString("Country", "us");
		// The arcade help is marked as seen, so no tip box comes before the exhibition.
		SaveData.SetEventCount("ShowHelp/ArcadeMode", 1);
		foreach (string boxer in new[] { "Brawler", "Champ" })
		{
			SaveData.SetBoxerUnlocked(boxer, true);
			SaveData.SetMatchRecord(boxer, 1, 0);
		}
		// One custom boxer, Drago, based on Rookie and flagged as deleted.
		PlayerPrefsX.SetInt("BoxerAssociation/NumCustomBoxer", 1);
		PlayerPrefsX.SetString("BoxerAssociation/NameList/0", "Drago");
		PlayerPrefsX.SetString("BoxerAssociation/CustomBoxers/Drago/Reference", "Rookie");
		PlayerPrefsX.SetBool("BoxerAssociation/CustomBoxers/Drago/Deleted", true);
		Program.Start(RuntimePlatform.IPhonePlayer);
		string shown = Play("touch 240 160", "wait 0.5", "press " + UI + "Panel_Main/Play", "show");
		// The panel shows 2/3: the two boxers beaten before out of three, with the deleted Drago
		// not counted.
		Assert.Contains("Panel_Main_Play/QuickMatch/Text \"Exhibition 2/3\"", shown);
		shown = Play("press " + UI + "Panel_Main_Play/QuickMatch", "show");
		Assert.Contains("Panel_Main_Play_Exhibition/Name2P \"Rookie\"", shown);

		Play("press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		// Beating Rookie, the last unbeaten boxer, brings up the notice, and Fight stops on its
		// title.
		shown = Fight("MessageBox/Title \"You have beaten every boxer!\"");
		Assert.Contains("ResultWin(Clone) \"WIN\"", shown);
		Assert.Contains("MessageBox/Title \"You have beaten every boxer!\"", shown);
		Assert.True(SaveData.DidRewardUnlockBoxerAll());
		Assert.Empty(Engine.Exceptions);
	}

	// A raging boxer knocked down spends his rage only for the time he fights on his feet, none for the time down.
	[Fact]
	public void ARagingBoxerSpendsNoRageWhileHeIsDown()
	{
		GameManager gm = Match(true);
		Athlete p = gm.player, e = gm.enemy;
		// With a full gauge and DP at 5, the enemy is raging when the jab takes him down.
		e.rageGauge = 1f;
		e.curDP = 5f;
		Punch(p, Athlete.NewActionID.DO_JAB_L, e);
		Engine.Run(0.2f);
		Assert.True(gm.CheckGameState(GameManager.GameStateID.WAITING));
		// Match time at the knockdown. The expected gauge charges rageConsume only for match time
		// after this point. For example, with rageConsume at 0.1 and 0.5 s more, it would read
		// 0.95.
		float downTill = gm.elapsedMatchTime;
		// Up to 600 frames of 1/30 s, that is 20 s, waiting for the fight to resume.
		for (int i = 0; i < 600 && !gm.CheckGameState(GameManager.GameStateID.FIGHTING); i++) Engine.Run(1f / 30f);
		Engine.Run(0.5f);
		Assert.True(e.isRage);
		Assert.Equal(1f - e.rageConsume * (gm.elapsedMatchTime - downTill), e.rageGauge, 3);
		Assert.Empty(Engine.Exceptions);
	}

	// Around the ring: the crowd bobs above its seats, back rows too, and a camera shake ends where it began.
	[Fact]
	public void TheCrowdBobsAboveItsSeatsAndTheCameraShakesInPlace()
	{
		Match(false);
		AudienceManager crowd = AudienceManager.instance;
		// A single empty object as the only prefab, so DeployAudiences has something to copy.
		crowd._audiencePrefabs = new[] { new GameObject("Fan") };
		crowd.DeployAudiences(120);
		// GetComponentsInChildren also returns the Audiences object's own transform, at index 0,
		// so the check below starts at 1.
		Transform[] fans = GameObject.Find("Audiences").GetComponentsInChildren<Transform>();
		float[] seats = System.Array.ConvertAll(fans, f => f.position.y);
		crowd.StartRandomAnim(13, 3, 0.06f, 0.1f, 0.13f, 0.3f, 0.5f);
		// Over ten steps of 0.1 s, every fan must stay at or above the height it was seated at.
		for (int step = 0; step < 10; step++)
		{
			Engine.Run(0.1f);
			for (int i = 1; i < fans.Length; i++) Assert.True(fans[i].position.y >= seats[i]);
		}

		Transform camera = GameCamera.instance.transform;
		Vector3 from = camera.position;
		GameCamera.instance.Shake(0.5f, 0.05f);
		Engine.Run(1f);
		// After a 0.5 s shake and one second of frames, the camera must be back within 1e-5 of
		// where it started.
		Assert.True(Vector3.Distance(from, camera.position) < 1e-5f);
		Assert.Empty(Engine.Exceptions);
	}
}
