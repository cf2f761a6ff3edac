using System.IO;
using BigGustave;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;
using static Typed;

// A custom boxer registered from the play menu as a player does it: a photo picked from the phone's library, moved,
// zoomed and turned on the face, a name, a skin and the fee; then deleting one, and the achievement it counts towards.
// The photo library is reached through the Android image picker, and on Android the licence check stops the start,
// so these start behind it, at the loading scene.
public class RegisterTests
{
	const string UI = "/UI/PanelManager/";
	const string Box = UI + "MessageBox/";
	const string Reg = UI + "Panel_Main_Play_Boxer_Registration";
	const string Quick = UI + "Panel_Main_Play_Exhibition/";

	readonly string photo = Path.Combine(Path.GetTempPath(), "sellerel-photo-" + System.Guid.NewGuid().ToString("N") + ".png");

	public RegisterTests()
	{
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-register-" + System.Guid.NewGuid().ToString("N"));
		Engine.Language = SystemLanguage.English;
		// The photo: 64x64, red lower left, green lower right, blue upper left, white upper right.
		PngBuilder png = PngBuilder.Create(64, 64, false);
		for (int y = 0; y < 64; y++)
			for (int x = 0; x < 64; x++)
				png.SetPixel(y < 32 ? (x < 32 ? new Pixel(0, 0, 255) : new Pixel(255, 255, 255)) : (x < 32 ? new Pixel(255, 0, 0) : new Pixel(0, 255, 0)), x, y);
		using (FileStream f = File.Create(photo)) png.Save(f);
		PhotoLibrary.Photo = photo;
		// A player already registered on this phone.
		Engine.Reset();
		PlayerPrefsX.SetString("DeviceID", Engine.DeviceId);
		PlayerPrefsX.SetString("ID", "Rocky");
		PlayerPrefsX.SetString("Country", "us");
	}

	// Each start is a new process: the game's static roster and caches start empty.
	static void Start()
	{
		GameManager.theAssociation = new BoxerAssociation();
		ResourceManager.UnloadAll();
		Engine.Reset();
		Engine.Platform = RuntimePlatform.Android;
		Engine.LoadScene("Loading");
		Engine.Run(1f);
		Play("touch 240 160", "wait 0.5");
	}

	[Fact]
	public void ABoxerWithAPhotoFaceIsRegisteredFreeKeptAfterARestartInTheQuickMatchListAndFoughtAtOnce()
	{
		Start();
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Register", "press " + Box + "OK");
		// The photo moved right by half its width, zoomed in and turned half round: its upper left corner shows red.
		Play("press " + Reg + "/Photo", "drag " + Reg + "/CustomFace 100 160 260 160", "hold " + Reg + "/ZoomIn 1", "hold " + Reg + "/RotateLeft 2",
			"press " + Reg + "/Next");
		Png face = Png.Open(File.ReadAllBytes(Path.Combine(Engine.DataDir, "~temp.png")));
		Assert.Equal(new[] { 256, 256 }, new[] { face.Width, face.Height });
		Assert.Equal(new Pixel(255, 0, 0), face.GetPixel(0, 0));
		Assert.Equal(new Pixel(255, 255, 255), face.GetPixel(255, 255));

		Assert.Contains("Message \"Use 4 to 16 characters.\"", Play("type " + Reg + "_Name/Name Ivo", "press " + Reg + "_Name/Next", "show"));
		Assert.Contains("Message \"Use 16 characters at most.\"", Play("press " + Box + "OK", "type " + Reg + "_Name/Name IvanTheTerrible17", "press " + Reg + "_Name/Next", "show"));
		Assert.Contains("Message \"Use only letters and digits.\"", Play("press " + Box + "OK", "type " + Reg + "_Name/Name Ivan D", "press " + Reg + "_Name/Next", "show"));
		Assert.Contains("Message \"That name is taken.\"", Play("press " + Box + "OK", "type " + Reg + "_Name/Name brawler", "press " + Reg + "_Name/Next", "show"));
		string shown = Play("press " + Box + "OK", "type " + Reg + "_Name/Name Ivan", "press " + Reg + "_Name/Next", "press " + Reg + "_Skin/List/DarkSkin", "show");
		Assert.Contains("_Skin/Fee/Price \"Free\"", shown);
		Assert.Contains("Message \"Your first boxer is free. Go on?\"", Play("press " + Reg + "_Skin/Register", "show"));
		Assert.Contains("Message \"Boxer registered! Fight him now?\"", Play("press " + Box + "OK", "show"));
		Assert.Equal(File.ReadAllBytes(Path.Combine(Engine.DataDir, "~temp.png")), File.ReadAllBytes(Path.Combine(Engine.DataDir, "ivan.png")));
		Assert.Equal(41, PlayerPrefsX.GetInt("BoxerAssociation/CustomBoxers/Ivan/Skin"));
		Assert.Equal(10, SaveData.GetCoco());

		Assert.Contains("Name2P \"Ivan\"", Play("press " + Box + "Yes", "show"));
		Assert.Contains("Panel_InGame_VS/Name2P \"Ivan\"", Play("press " + Quick + "Start", "press PopupTutorial(Clone)/Next", "wait 1.2", "show"));
		Assert.Empty(Engine.Exceptions);

		Start();
		shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + Box + "OK", "show");
		Assert.Contains("Name2P \"Ivan\"", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFaceTurnedBeforeLeavingTheRegistrationIsTurnedTheSameWayWhenItComesBackAndSavedWholeOverALargerOne()
	{
		// The face of an earlier preview, a noisy picture whose file is larger than the next face's.
		PngBuilder noisy = PngBuilder.Create(256, 256, false);
		System.Random random = new System.Random(1);
		for (int y = 0; y < 256; y++)
			for (int x = 0; x < 256; x++)
				noisy.SetPixel((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256), x, y);
		string temp = Path.Combine(Engine.DataDir, "~temp.png");
		using (FileStream f = File.Create(temp)) noisy.Save(f);
		SaveData.SetEventCount("ShowHelp/Challenger", 1);
		Start();
		// The photo turned a quarter round to the left, the panel left and opened again: its upper left corner shows white.
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Register", "press " + Reg + "/Photo", "hold " + Reg + "/RotateLeft 1",
			"press " + Reg + "/Back", "press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Register", "press " + Reg + "/Next");
		byte[] saved = File.ReadAllBytes(temp);
		Png face = Png.Open(saved);
		Assert.Equal(new Pixel(255, 255, 255), face.GetPixel(0, 0));
		Assert.Equal(new Pixel(255, 0, 0), face.GetPixel(255, 255));
		// The file ends where the new face's PNG ends, with nothing of the earlier one after it.
		Assert.Equal("IEND", System.Text.Encoding.ASCII.GetString(saved, saved.Length - 8, 4));
		Assert.Empty(Engine.Exceptions);
	}

	// A boxer registered earlier on this phone, with a photo face.
	void Registered(string name)
	{
		string face = Path.Combine(Engine.DataDir, name.ToLower() + ".png");
		File.Copy(photo, face);
		PlayerPrefsX.SetInt("BoxerAssociation/NumCustomBoxer", 1);
		PlayerPrefsX.SetString("BoxerAssociation/NameList/0", name);
		PlayerPrefsX.SetString("BoxerAssociation/CustomBoxers/" + name + "/Reference", "Rookie");
		PlayerPrefsX.SetString("BoxerAssociation/CustomBoxers/" + name + "/Face", face);
		PlayerPrefsX.SetInt("BoxerAssociation/CustomBoxers/" + name + "/Skin", 40);
	}

	// Registers a boxer with the face as the panel shows it, up to the fee's confirmation; returns what is shown then.
	static string RegisterUpToTheFee(string name)
	{
		return Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/Register", "press " + Reg + "/Next", "type " + Reg + "_Name/Name " + name, "press " + Reg + "_Name/Next",
			"press " + Reg + "_Skin/List/LightSkin", "press " + Reg + "_Skin/Register", "show");
	}

	[Fact]
	public void TheNextBoxerCostsTheFeeInCashAndTooLittleCashIsRefused()
	{
		Registered("Drago");
		SaveData.SetCoco(500);
		SaveData.SetEventCount("ShowHelp/Challenger", 1);
		Start();
		string shown = RegisterUpToTheFee("Ivan");
		Assert.Contains("_Skin/Fee/Price \"500\"", shown);
		Assert.Contains("Message \"Registering costs 500 cash. Go on?\"", shown);
		Play("press " + Box + "OK", "press " + Box + "No");
		Assert.Equal(0, SaveData.GetCoco());
		Assert.Equal(2, PlayerPrefsX.GetInt("BoxerAssociation/NumCustomBoxer"));

		shown = RegisterUpToTheFee("Petrov");
		Assert.Contains("Message \"Not enough cash. Get more cash?\"", shown);
		Assert.Contains("_Skin [panel]", Play("press " + Box + "No", "show"));
		Assert.False(PlayerPrefsX.HasKey("BoxerAssociation/CustomBoxers/Petrov/Reference"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ACustomBoxerIsDeletedFromTheQuickMatchListWithHisFaceAfterConfirmingAndABuiltInOneCannotBe()
	{
		Registered("Drago");
		SaveData.SetEventCount("ShowHelp/ArcadeMode", 1);
		Start();
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "show");
		Assert.Contains("Name2P \"Rookie\"", shown);
		Assert.Contains("not shown", Play("press " + Quick + "Delete"));
		shown = Play("press " + Quick + "Prev", "show");
		Assert.Contains("Name2P \"Drago\"", shown);

		Assert.Contains("Message \"Delete this boxer?\"", Play("press " + Quick + "Delete", "show"));
		Play("press " + Box + "No");
		Assert.True(File.Exists(Path.Combine(Engine.DataDir, "drago.png")));
		shown = Play("press " + Quick + "Delete", "press " + Box + "Yes", "show");
		Assert.Contains("Message \"Drago was deleted.\"", shown);
		Assert.False(File.Exists(Path.Combine(Engine.DataDir, "drago.png")));
		Assert.Equal(0, PlayerPrefsX.GetInt("BoxerAssociation/NumCustomBoxer"));
		Assert.False(PlayerPrefsX.HasKey("BoxerAssociation/CustomBoxers/Drago/Face"));
		shown = Play("press " + Box + "OK", "show", "press " + Quick + "Next", "show", "press " + Quick + "Next", "show", "press " + Quick + "Next", "show");
		Assert.Contains("Name2P \"Champ\"", shown);
		Assert.DoesNotContain("Drago", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ABoxerDeletedDuringALeagueStaysOutOfTheListAfterARestartAndHisNameIsRegisteredAgainOnceAndFree()
	{
		// Drago was deleted while he was in a league: his entry stays, marked deleted.
		Registered("Drago");
		PlayerPrefsX.SetBool("BoxerAssociation/CustomBoxers/Drago/Deleted", true);
		SaveData.SetEventCount("ShowHelp/Challenger", 1);
		Start();
		string shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + Box + "OK", "press " + Quick + "Prev", "show");
		Assert.Contains("Name2P \"Champ\"", shown);
		shown = Play("press " + Quick + "Back") + RegisterUpToTheFee("Drago");
		Assert.Contains("_Skin/Fee/Price \"Free\"", shown);
		Play("press " + Box + "OK");
		Assert.Equal(1, PlayerPrefsX.GetInt("BoxerAssociation/NumCustomBoxer"));
		Assert.Equal("Drago", PlayerPrefsX.GetString("BoxerAssociation/NameList/0"));
		Assert.False(PlayerPrefsX.GetBool("BoxerAssociation/CustomBoxers/Drago/Deleted"));

		Start();
		shown = Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + Quick + "Next", "show");
		Assert.Contains("Name2P \"Drago\"", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RegisteringABoxerCountsTowardsTheRegistrationAchievement()
	{
		SaveData.SetEventCount("ShowHelp/Challenger", 1);
		Start();
		RegisterUpToTheFee("Ivan");
		Play("press " + Box + "OK");
		Assert.Equal(1, SaveData.GetAchievementCount("NewBoxer_01"));
		Assert.False(SaveData.GetAchievementComplete("NewBoxer_01"));
		Assert.Empty(Engine.Exceptions);
	}
}
