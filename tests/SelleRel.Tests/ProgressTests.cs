using System.IO;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;

// The main menu and the player's progress: the menu's panels, match rewards and levels, stats and status points,
// achievements, options, and the one-time tips, tutorial and review prompt.
public class ProgressTests
{
	const string UI = "/UI/PanelManager/";
	const string Box = UI + "MessageBox/";
	static readonly string[] Moves = { "touch 100 160", "touch 300 160", "swipe 100 100 200 220", "swipe 300 100 200 220", "swipe 100 160 250 170" };

	public ProgressTests()
	{
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-progress-" + System.Guid.NewGuid().ToString("N"));
		Engine.Language = SystemLanguage.English;
		GameManager.theAssociation = new BoxerAssociation();
	}

	static string Play(params string[] lines)
	{
		string shown = "";
		foreach (string line in lines) { shown += Program.Execute(line); }
		return shown;
	}

	// A player registered as Rocky (us) on this phone, with the given ints saved, starts the game and touches the
	// title: the main menu.
	static void StartRegistered(params (string key, int value)[] ints)
	{
		Engine.Reset();
		PlayerPrefs.SetString("DeviceID", Engine.DeviceId);
		PlayerPrefs.SetString("ID", "Rocky");
		PlayerPrefs.SetString("Country", "us");
		foreach ((string key, int value) in ints) { PlayerPrefs.SetInt(key, value); }
		Program.Start(RuntimePlatform.IPhonePlayer);
		Play("touch 240 160", "wait 0.5");
	}

	[Fact]
	public void TheMainMenusPanelsOpenAndGoBackThePlayPanelShowsTheArcadeProgressAndTheBackKeyAsksBeforeLeaving()
	{
		Program.Start(RuntimePlatform.IPhonePlayer);
		string shown = Play("touch 240 160", "wait 0.5", "press " + Box + "OK", "type PanelPlayerName(Clone)/Name", "press PanelPlayerName(Clone)/Next", "show");
		Assert.Contains("MessageBox/Message \"Use only letters and digits.\"", shown);
		Play("press " + Box + "OK", "type PanelPlayerName(Clone)/Name Rocky", "press PanelPlayerName(Clone)/Next", "wait 0.2",
			"press PanelPlayerCountry(Clone)/Next", "press " + Box + "Yes", "press " + Box + "OK", "wait 0.5");

		foreach (string button in new[] { "Stats", "Option", "Achievement" })
		{
			string panel = "Panel_Main_" + button;
			Assert.Contains(panel + " [panel]", Play("press " + UI + "Panel_Main/" + button, "show"));
			shown = Play("press " + UI + panel + "/Back", "show");
			Assert.Contains("Panel_Main [panel]", shown);
			Assert.DoesNotContain(panel, shown);
		}
		shown = Play("press " + UI + "Panel_Main/Play", "show");
		Assert.Contains("Panel_Main_Play/QuickMatch/Text \"Exhibition 0/3\"", shown);
		Assert.Contains("Panel_Main [panel]", Play("press " + UI + "Panel_Main_Play/Back", "show"));

		shown = Play("key Escape", "show");
		Assert.Contains("MessageBox/Message \"Quit the game?\"", shown);
		shown = Play("press " + Box + "No", "show");
		Assert.DoesNotContain("MessageBox", shown);
		Assert.Contains("Panel_Main [panel]", shown);
		Assert.False(Engine.QuitRequested);

		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + Box + "OK",
			"press " + UI + "Panel_Main_Play_Exhibition/Start", "press PopupTutorial(Clone)/Next", "wait 1.2");
		Assert.True(GameManager.instance.CheckGameState(GameManager.GameStateID.FIGHTING));
		shown = Play("key Escape", "show");
		Assert.Contains("MessageBox/Message \"Leave the match and go back to the main menu?\"", shown);
		shown = Play("press " + Box + "Yes", "show");
		Assert.Contains("Panel_Main [panel]", shown);
		Assert.DoesNotContain("Panel_InGame_VS", shown);
		Assert.False(GameManager.instance.isPlaying);
		Assert.Empty(Engine.Exceptions);
	}
}
