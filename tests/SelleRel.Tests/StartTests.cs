/*
 * Drives the game's start through Program.Start and the typed input of Play, then checks the
 * loaded scene, the saved prefs and the shown text. The constructor gives each test a new
 * temporary data folder and resets the language to English, so a test sees only the prefs it
 * writes itself. Tests that need another language set it before Program.Start. Calling
 * Program.Start again within a test acts as a restart over the same data folder.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;
using static Typed;

// The start as a player meets it: CheckARM, Loading, the title, first-run registration and the main menu.
public class StartTests
{
	const string Box = "/UI/PanelManager/MessageBox/";

	public StartTests()
	{
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-start-" + System.Guid.NewGuid().ToString("N"));
		Engine.Language = SystemLanguage.English;
		GameManager.theAssociation = new BoxerAssociation();
	}

	[Fact]
	public void StartWipesAForeignSaveShowsTheTitleInTheSystemLanguageAndKeepsItsOwnSave()
	{
		// The save belongs to another phone, so the start is expected to wipe it: Country goes and
		// DeviceID becomes this phone's.
		File.WriteAllText(Path.Combine(Engine.DataDir, "prefs.json"), "{\"strings\":{\"DeviceID\":\"another-phone\",\"Country\":\"kr\"}}");
		Engine.Language = SystemLanguage.Korean;
		Program.Start(RuntimePlatform.IPhonePlayer);
		Assert.Equal("Game", Engine.LoadedLevel);
		Assert.False(PlayerPrefs.HasKey("Country"));
		Assert.Equal(Engine.DeviceId, PlayerPrefs.GetString("DeviceID"));
		Assert.Contains("A_Title/Text \"화면을 터치하세요\"", Play("show"));
		// With the save wiped, no name is registered, so the first touch leads to the registration
		// welcome and not to the main menu.
		Assert.Contains("Message \"환영합니다! 이름과 국가를 등록하세요.\"", Play("touch 240 160", "wait 0.5", "show"));

		// Only BGM is turned off, so the second start must keep this phone's own save and leave
		// the other options on.
		PlayerPrefs.SetInt("BGM_ON", 0);
		Program.Start(RuntimePlatform.IPhonePlayer);
		Assert.False(Option.instance.bgmON);
		Assert.True(Option.instance.soundON && Option.instance.vibrationON);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OnAKoreanPhoneThePlayPanelShowsItsButtonsAndNoStringOfTheTableIsEmpty()
	{
		Engine.Language = SystemLanguage.Korean;
		Program.Start(RuntimePlatform.IPhonePlayer);
		SaveData.SetPlayerName("Rocky");
		SaveData.SetPlayerCountry("kr");
		// The second start makes the name and country set above count as a registered player, so
		// the touch reaches the main menu.
		Program.Start(RuntimePlatform.IPhonePlayer);
		string shown = Play("touch 240 160", "wait 0.5", "press /UI/PanelManager/Panel_Main/Play", "show");
		Assert.Contains("Panel_Main_Play/QuickMatch/Text \"Exhibition 0/3\"", shown);
		Assert.Contains("Panel_Main_Play/Silver/Text \"Silver League\"", shown);
		// Every id of the enum is checked, so any id left empty in the table fails here.
		foreach (StringTable.StringId id in System.Enum.GetValues(typeof(StringTable.StringId)))
			Assert.NotEqual("", StringTable.instance.GetItem(id));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AStringFileThatBreaksOffLeavesTheTitleToTheXmlTexts()
	{
		// The file sits under Application.dataPath, not the per-test folder, so the finally block
		// must delete it or it would reach other tests.
		string file = Path.Combine(Application.dataPath, "Resources/Strings/StringTable.Japanese");
		using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
		{
			// The header claims two entries but only one follows, so the file ends early; the test
			// expects even the one written entry to be dropped and the XML tip used.
			writer.Write(2);
			writer.Write((int)StringTable.StringId.Loading_GameTip001);
			writer.Write("Old tip");
		}
		try
		{
			Engine.Language = SystemLanguage.Japanese;
			Program.Start(RuntimePlatform.IPhonePlayer);
			Assert.Contains("A_Title/Text \"画面をタッチしてください\"", Play("show"));
			Assert.Equal("Swipe up to throw an uppercut.", StringTable.instance.GetItem(StringTable.StringId.Loading_GameTip001));
			Assert.Empty(Engine.Exceptions);
		}
		finally { File.Delete(file); }
	}

	[Fact]
	public void OnAndroidTheLicenceCheckRefusesAndTheNextTouchQuits()
	{
		// On Android the start stops at CheckARM; only the touch after the message requests the
		// quit.
		Program.Start(RuntimePlatform.Android);
		Assert.Equal("CheckARM", Engine.LoadedLevel);
		Assert.Contains("CheckARM/Message \"T store에서", Play("show"));
		Assert.False(Engine.QuitRequested);
		Play("touch 100 100");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ARegisteredPlayerIsKeptAfterARestartAndTheTitleGoesToTheMainMenu()
	{
		Program.Start(RuntimePlatform.IPhonePlayer);
		// Dismiss the welcome, type the name, keep the offered country, confirm with Yes and close
		// the last box.
		string shown = Play("touch 240 160", "wait 0.5", "press " + Box + "OK", "type PanelPlayerName(Clone)/Name Rocky",
			"press PanelPlayerName(Clone)/Next", "wait 0.2", "press PanelPlayerCountry(Clone)/Next", "press " + Box + "Yes", "press " + Box + "OK", "wait 0.5", "show");
		Assert.Contains("Panel_Main/Play/Text \"Play\"", shown);

		Program.Start(RuntimePlatform.IPhonePlayer);
		Assert.Equal("Rocky", PlayerPrefsX.GetString("ID"));
		Assert.Equal("us", PlayerPrefsX.GetString("Country"));
		shown = Play("touch 240 160", "wait 0.5", "show");
		Assert.Contains("Panel_Main [panel]", shown);
		Assert.DoesNotContain("MessageBox", shown);
		Assert.Empty(Engine.Exceptions);
	}
}
