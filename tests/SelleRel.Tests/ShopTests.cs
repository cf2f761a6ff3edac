using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;
using static Typed;

// The costume shop, set items, boosters, training, the skill shop and the mega punch, as a player uses
// them from the main menu, then the rules they rest on.
public class ShopTests
{
	const string UI = "/UI/PanelManager/";
	const string Box = UI + "MessageBox/";
	const string Shop = UI + "Panel_Main_Item/";
	const string Costume = UI + "Panel_Main_Item_Costume/";

	public ShopTests()
	{
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-shop-" + System.Guid.NewGuid().ToString("N"));
		Engine.Language = SystemLanguage.English;
		GameManager.theAssociation = new BoxerAssociation();
		ResourceManager.UnloadAll();
	}

	// A restart of the game: a new process would start without the models the last one loaded.
	static void Restart()
	{
		ResourceManager.UnloadAll();
		Program.Start(RuntimePlatform.IPhonePlayer);
	}

	// A registered player with these coins and cash (and whatever else preset saves) at the main menu.
	static void Menu(int coins, int cash, System.Action preset = null)
	{
		Program.Start(RuntimePlatform.IPhonePlayer);
		SaveData.SetPlayerName("Rocky");
		SaveData.SetPlayerCountry("us");
		SaveData.SetCoin(coins);
		SaveData.SetCoco(cash);
		if (preset != null) preset();
		Restart();
		Play("touch 240 160", "wait 0.5");
	}

	// What the boxer wears as Multiparts built him: the bones his merged parts are bound to, then the
	// models linked to his right hand.
	static string Worn()
	{
		Transform boxer = GameManager.instance.player.transform;
		string[] bones = boxer.GetComponent<SkinnedMeshRenderer>().bones.Select(b => b.name).Distinct().ToArray();
		string[] linked = boxer.Find("Bip001 R Hand").Cast<Transform>().Select(t => t.name).ToArray();
		return string.Join(",", bones.Concat(linked));
	}

	// A quick match from the main menu, punching and weaving every half second and closing the popups
	// that come up, to its result; returns all that was shown on the way.
	static string QuickMatch()
	{
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		string[] moves = { "touch 100 160", "touch 300 160", "swipe 100 100 200 220", "swipe 300 100 200 220", "press " + UI + "Panel_InGame_VS/WeaveLeft" };
		string all = "";
		for (int i = 0; i < 400; i++)
		{
			string shown = Play("show");
			all += shown + "\n";
			if (shown.Contains("Panel_InGame_Result [panel]")) break;
			if (shown.Contains("PopupTutorial(Clone) [panel]")) Play("press PopupTutorial(Clone)/Next");
			else if (shown.Contains("MessageBox [panel]")) Play("press " + Box + "OK");
			else Play(moves[i % moves.Length], "wait 0.3");
		}
		Play("press " + UI + "Panel_InGame_Result/Next", "press " + UI + "Panel_Main_Play_Exhibition/Back");
		return all;
	}

	[Fact]
	public void CostumesAreBrowsedTriedOnAndBoughtAndEachRefusalSaysWhy()
	{
		Menu(150, 3, () => SaveData.SetLevelStatus(new StatUpgradeInfo(0, 0, 2, 0, 0)));
		Assert.Contains("Dress your boxer", Play("press " + UI + "Panel_Main/Item", "show"));
		Play("press " + Box + "OK", "press " + Shop + "Gloves");
		string shown = Play("show");
		Assert.Contains("List/IronGloves \"Iron Gloves\"", shown);
		Assert.Contains("List/LuckyGloves \"Lucky Gloves\"", shown);
		Assert.Contains("List/Bandana \"Bandana\"", Play("press " + Costume + "Back", "press " + Shop + "Hair", "show"));

		// Tried on, then taken off again on leaving the shop without buying.
		Play("press " + Costume + "List/Bandana");
		Assert.Equal("Bip001 Head", Worn());
		Play("press " + Costume + "Back", "press " + Shop + "Gloves", "press " + Costume + "List/IronGloves");
		Assert.Equal("IronGloves(Clone)", Worn());
		shown = Play("show");
		Assert.Contains("Info/Desc \"[#D7005F]Jab+3\nRequires level 5\"", shown);
		Assert.Contains("List/IronGloves/Locked(Clone) \"LOCKED\"", shown);
		Assert.Contains("Message \"Available from level 5. Level up now?\"", Play("press " + Costume + "Buy", "show"));
		Play("press " + Box + "No", "press " + Costume + "List/LuckyGloves");
		Assert.Contains("Info/Price \"Not for sale\"", Play("show"));
		Assert.Contains("not shown", Play("press " + Costume + "Buy"));
		Play("press " + Costume + "Back", "press " + Shop + "Back");
		Assert.Equal("", Worn());

		// Set only, too few coins, too little cash: each says why and nothing is bought.
		Play("press " + UI + "Panel_Main/Item", "press " + Shop + "Head", "press " + Costume + "List/ChampHeadgear");
		Assert.Contains("Info/Price \"Set only\"", Play("show"));
		Assert.Contains("Message \"This costume comes only with its set.\"", Play("press " + Costume + "Buy", "show"));
		Play("press " + Box + "OK", "press " + Costume + "Back", "press " + Shop + "Acc", "press " + Costume + "List/GoldChain");
		Assert.Contains("Message \"Not enough coins. Get more coins?\"", Play("press " + Costume + "Buy", "show"));
		Play("press " + Box + "No", "press " + Costume + "Back", "press " + Shop + "Shirts", "press " + Costume + "List/BlueShirt");
		Assert.Contains("Message \"Not enough cash. Get more cash?\"", Play("press " + Costume + "Buy", "show"));
		Play("press " + Box + "No");
		Assert.Equal(new[] { 150, 3 }, new[] { SaveData.GetCoin(), SaveData.GetCoco() });

		// Bought: the coins go, the trunks stay on and their health is in the stats; owned, it can't be bought again.
		Play("press " + Costume + "Back", "press " + Shop + "Pants", "press " + Costume + "List/RedTrunks");
		Assert.Contains("Info/Price \"100\"", Play("show"));
		shown = Play("press " + Costume + "Buy", "show");
		Assert.Contains("Message \"Purchase complete!\"", shown);
		Assert.Contains("Costume/Coins \"50\"", shown);
		Assert.Contains("Status/Health/Data \"5\"", shown);
		Assert.Contains("List/RedTrunks/Worn(Clone) \"WORN\"", shown);
		// The level's status points stay in the boxer's stats.
		Assert.Equal(2, GameManager.instance.player.upgrades.jab);
		Assert.Contains("not shown", Play("press " + Box + "OK", "press " + Costume + "Buy"));
		Play("press " + Costume + "Back", "press " + Shop + "Back");

		Restart();
		Assert.Equal("Bip001 Pelvis", Worn());
		Assert.Equal(105f, GameManager.instance.player.maxHP);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ACostumeTabOpensShowingTheStatsOfTheWornOutfit()
	{
		Menu(0, 0, () =>
		{
			SaveData.SetEventCount("ShowHelp/Costume", 1);
			SaveData.SetUpgrade(new StatUpgradeInfo(2, 0, 4, 0, 0));
			SaveData.SetItemPurchased(1, true);
			SaveData.SetWearedItemID((int)ShopItemInfo.ItemType.PANTS, 1);
		});
		string shown = Play("press " + UI + "Panel_Main/Item", "press " + Shop + "Pants", "show");
		// The trunks add 5 health.
		Assert.Contains("Panel_Main_Item_Costume/Status/Health/Data \"7\"", shown);
		Assert.Contains("Panel_Main_Item_Costume/Status/Jab/Data \"4\"", shown);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASetIsWornWholeAndAddsItsEffectAndASetOverlappingWhatIsOwnedAsksFirst()
	{
		const string Set = UI + "Panel_Main_Item_Set/";
		Menu(1000, 0, () => { SaveData.SetEventCount("ShowHelp/Costume", 1); SaveData.SetLevelStatus(new StatUpgradeInfo(0, 0, 2, 0, 0)); });

		// A part of a set offers the set first: the set is shown and tried on.
		Play("press " + UI + "Panel_Main/Item", "press " + Shop + "Shoes", "press " + Costume + "List/ChampShoes");
		Assert.Contains("Message \"This item is part of a set. See the set?\"", Play("press " + Costume + "Buy", "show"));
		string shown = Play("press " + Box + "Yes", "show");
		Assert.Contains("Costume/Info/Name \"Champ Set\"", shown);
		Assert.Contains("Costume/Info/Price \"360\"", shown);
		Assert.Equal("Bip001 Head,Bip001 L Foot,Bip001 R Foot", Worn());

		// The part alone, after saying so.
		Play("press " + Costume + "Back", "press " + Shop + "Shoes", "press " + Costume + "List/ChampShoes", "press " + Costume + "Buy", "press " + Box + "No");
		Assert.Contains("Message \"Buy just this part of the set?\"", Play("show"));
		Assert.Contains("Message \"Purchase complete!\"", Play("press " + Box + "Yes", "show"));
		Assert.Equal(800, SaveData.GetCoin());

		// The set now overlaps what is owned: cancel buys nothing, OK buys the rest of it.
		Play("press " + Box + "OK", "press " + Costume + "Back", "press " + Shop + "Set", "press " + Set + "List/ChampSet");
		Assert.Contains("Message \"You already own part of this set. Buy the whole set anyway?\"", Play("press " + Set + "Buy", "show"));
		Play("press " + Box + "Cancel");
		Assert.Equal(800, SaveData.GetCoin());
		Assert.False(SaveData.IsItemPurchased(4));
		shown = Play("press " + Set + "Buy", "press " + Box + "OK", "show");
		Assert.Contains("Message \"Purchase complete!\"", shown);
		Assert.Contains("Set/Coins \"440\"", shown);
		Assert.Contains("Set/Status/Health/Data \"3\"", shown);
		Assert.Contains("Set/Status/Hook/Data \"2\"", shown);
		Assert.Equal(2, GameManager.instance.player.upgrades.jab);
		Play("press " + Box + "OK", "press " + Set + "Back", "press " + Shop + "Back");
		Assert.Equal("Bip001 Head,Bip001 L Foot,Bip001 R Foot", Worn());
		Assert.Equal(103f, GameManager.instance.player.maxHP);

		// A set that names an item the shop doesn't have is made of the parts it has.
		SetItemInfo set = new SetItemInfo { _SetItems = new[] { 4, 999 } };
		set.Init();
		Assert.Equal(new[] { ShopData.instance.GetItemInfo(4) }, set.setItems);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TrainingRaisesItsStatForItsPriceAndAtItsLimitsOrWithoutTheMoneyTheNoticeSaysWhy()
	{
		const string Gym = UI + "Panel_Main_Play_Career_Training/";
		Menu(300, 0, () => SaveData.SetUpgrade(new StatUpgradeInfo(100, 0, 49, 0, 0)));
		Play("press " + UI + "Panel_Main/Training", "press " + Box + "OK", "press " + Gym + "List/TrainHealth");
		Assert.Contains("Message \"This stat can't be trained any further.\"", Play("press " + Gym + "Buy", "show"));
		Play("press " + Box + "OK", "press " + Gym + "List/TrainJab");
		Assert.Contains("Info/Price \"15,800\"", Play("show"));
		Assert.Contains("Message \"Not enough coins. Get more coins?\"", Play("press " + Gym + "Buy", "show"));

		Play("press " + Box + "No", "press " + Gym + "List/TrainMental");
		string shown = Play("press " + Gym + "Buy", "show");
		Assert.Contains("GUICamera/TrainText(Clone) \"MENTAL +1\"", shown);
		Assert.Contains("Training/Coins \"200\"", shown);
		Assert.Contains("Training/Points \"150 / 150\"", shown);
		Assert.Equal(1, GameManager.instance.player.upgrades.GetValue(StatUpgradeInfo.Type.MENTAL));
		Assert.Contains("Message \"You have used all 150 training points.\"", Play("press " + Gym + "Buy", "show"));
		Assert.Equal(200, SaveData.GetCoin());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SkillsAreBoughtAndUpgradedForTheirPriceUpToTheirTopLevelOnceTheirStatsAreMet()
	{
		const string Skills = UI + "Panel_Main_Shop_Skill/";
		const string Upgrade = "PopupSkillUpgrade(Clone)/";
		Menu(1000, 5, () => { SaveData.SetEventCount("ShowHelp/Skill", 1); SaveData.SetSkillLevel(3, 3); });
		string shown = Play("press " + UI + "Panel_Main/Skill", "press " + Skills + "List/SpeedJab", "show");
		Assert.Contains("List/SuperArmor/Locked(Clone) \"LOCKED\"", shown);
		Assert.Contains("List/SpeedJab/ForSale(Clone) \"BUY\"", shown);
		Assert.Contains("Info/Name \"[#FFFFFF]Speed Jab\"", shown);
		Assert.Contains("Info/Price \"300\"", shown);
		Assert.Contains("Info/Desc \"[#FFFFFF]Faster jabs.\n\"", shown);
		Assert.Contains("Message \"Purchase complete!\"", Play("press " + Skills + "Buy", "show"));
		shown = Play("press " + Box + "OK", "show");
		Assert.Contains("Skill/Coins \"700\"", shown);
		Assert.Contains("List/SpeedJab/Level(Clone) \"LV1\"", shown);
		Assert.Contains("Buy/Text \"Upgrade\"", shown);
		Assert.Contains("Info/Price \"600\"", shown);
		Assert.Contains("Each level makes jabs faster still.", shown);

		// An upgrade shows what the next level gives, then takes its price.
		shown = Play("press " + Skills + "Buy", "show");
		Assert.Contains(Upgrade + "CurLv \"LV 1\"", shown);
		Assert.Contains(Upgrade + "NextLv \"LV 2\"", shown);
		Assert.Contains(Upgrade + "NextEffect \"Speed x1.04\"", shown);
		Play("press " + Upgrade + "Buy", "press " + Box + "OK");
		Assert.Contains("List/SpeedJab/Level(Clone) \"LV2\"", Play("show"));
		Assert.Contains("Message \"Not enough coins. Get more coins?\"", Play("press " + Skills + "Buy", "press " + Upgrade + "Buy", "show"));
		Play("press " + Box + "No");
		Assert.Equal(100, SaveData.GetCoin());

		// At its top level there is nothing more to buy; stats too low offer training.
		Play("press " + Skills + "List/Rage");
		Assert.Contains("Info/Price \"Already at the top level.\"", Play("show"));
		Assert.Contains("not shown", Play("press " + Skills + "Buy"));
		Play("press " + Skills + "List/SuperArmor");
		Assert.Contains("Info/Desc \"[#005F8F]Requires Health 20, Mental 10\n", Play("show"));
		Assert.Contains("Message \"Your stats are too low for this skill. Go to training?\"", Play("press " + Skills + "Buy", "show"));
		Assert.Contains("Panel_Main_Play_Career_Training [panel]", Play("press " + Box + "Yes", "show"));

		Restart();
		Assert.Equal(2, SaveData.GetSkillLevel(1));
		Assert.Equal(GameEventHandler.CalcAttackSpeed(2), GameManager.instance.player.GetAttackSpeed(AttackAttribute.eCategory.JAB));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WhatALevelUpUnlocksIsAnnouncedOnce()
	{
		Menu(0, 0, () => PlayerPrefsX.SetInt("Level", 5));
		// The level-up's status popup puts the free point into Mental, and closing it checks the notices.
		GameManager.instance.UpgradeLevelStatus(StatUpgradeInfo.Type.MENTAL, 1);
		GameManager.instance.curGameMode.CheckPopupNotice();
		string shown = Play("wait 0.1", "show");
		Assert.Contains("PopupUnlockedSkills(Clone)/Title \"New skill unlocked!\"", shown);
		Assert.Contains("PopupUnlockedSkills(Clone)/Name \"Rage\"", shown);
		Assert.Contains("PopupUnlockedSkills(Clone)/Desc \"[#FFFFFF]Rage fills sooner and lasts longer.\n\"", shown);
		Assert.DoesNotContain("PopupUnlockedSkills", Play("press PopupUnlockedSkills(Clone)/OK", "show"));
		GameManager.instance.curGameMode.CheckPopupNotice();
		Assert.DoesNotContain("PopupUnlockedSkills", Play("show"));

		// The items of the new level, as the result's notices show them.
		GUIEventHandler.instance.PopupUnlockedItems(GameManager.instance.curGameMode, "CheckPopupNotice");
		shown = Play("show");
		Assert.Contains("PopupUnlockedItems(Clone)/List/IronGloves \"Iron Gloves\"", shown);
		Assert.DoesNotContain("List/RedTrunks", shown);
		Assert.DoesNotContain("PopupUnlockedItems", Play("press PopupUnlockedItems(Clone)/OK", "show"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ABoosterBoughtDoublesItsPartOfTheNextRewardAndSaysWhenItHasRunOut()
	{
		const string Coin = "PopupBoostCoin(Clone)/";
		Menu(600, 3, () =>
		{
			foreach (string help in new[] { "Costume", "ArcadeMode" }) SaveData.SetEventCount("ShowHelp/" + help, 1);
			SaveData.SetShowTutorial(false);
			PlayerPrefsX.SetInt("Level", 99);
		});
		string shown = Play("press " + UI + "Panel_Main/Item", "press " + Shop + "CoinBooster", "show");
		Assert.Contains(Coin + "Buy/Name \"Coin Booster\"", shown);
		Assert.Contains(Coin + "Buy/Price \"500\"", shown);
		Assert.Contains(Coin + "Count \"Coin boosts left: 0\"", shown);
		Assert.Contains("Message \"Purchase complete!\"", Play("press " + Coin + "Buy", "show"));
		Assert.Contains("Item/Coins \"100\"", Play("press " + Box + "OK", "show"));
		Assert.Contains(Coin + "Count \"Coin boosts left: 1\"", Play("press " + Shop + "CoinBooster", "show"));
		Assert.Contains("Message \"Not enough coins. Get more coins?\"", Play("press " + Coin + "Buy", "show"));
		Play("press " + Box + "No", "press " + Shop + "Back");

		// The coins of the next match's reward are doubled, its exp (the reward before boosting) not.
		int coins = SaveData.GetCoin(), exp = SaveData.GetExp();
		shown = QuickMatch();
		Assert.Contains("Message \"Your Coin Booster has run out.\"", shown);
		Assert.Equal(0, SaveData.GetBoostCount(eBoosterType.COIN));
		int gained = SaveData.GetCoin() - coins, earned = SaveData.GetExp() - exp;
		Assert.True(0 < earned);
		Assert.Equal(2 * earned, gained);

		// An XP booster for cash doubles the exp instead.
		Play("press " + UI + "Panel_Main/Item", "press " + Shop + "XpBooster", "press PopupBoostXp(Clone)/Buy", "press " + Box + "OK", "press " + Shop + "Back");
		Assert.Equal(new[] { 0, 1 }, new[] { SaveData.GetCoco(), SaveData.GetBoostCount(eBoosterType.XP) });
		coins = SaveData.GetCoin();
		exp = SaveData.GetExp();
		Assert.Contains("Message \"Your XP Booster has run out.\"", QuickMatch());
		gained = SaveData.GetCoin() - coins;
		earned = SaveData.GetExp() - exp;
		Assert.True(0 < gained);
		Assert.Equal(2 * gained, earned);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheMegaPunchPickedIsThrownForItsOwnDamageOnceTheRageGaugeIsFull()
	{
		const string Select = "PopupSkillSelect(Clone)/";
		Menu(0, 0, () =>
		{
			SaveData.SetSkillLevel(5, 1);
			foreach (string seen in new[] { "ShowHelp/ArcadeMode", "ShowHelp/Skill", "Tutorial/Rage", "Tutorial/MegaPunch" }) SaveData.SetEventCount(seen, 1);
			SaveData.SetShowTutorial(false);
		});
		string shown = Play("press " + UI + "Panel_Main/MegaPunch", "wait 0.1", "show");
		Assert.Contains(Select + "List/DragonCombo \"Dragon Combo\"", shown);
		Assert.Contains(Select + "List/DragonCombo/Level(Clone) \"LV1\"", shown);
		Assert.Contains(Select + "List/SuperArmor/Locked(Clone) \"LOCKED\"", shown);

		// An untrained one asks first; yes goes to the skill shop.
		Play("press " + Select + "List/SuperArmor");
		Assert.Contains("Message \"You haven't learned this mega punch yet. Go to the skill shop?\"", Play("show"));
		Assert.Contains(Select + "List/DragonCombo", Play("press " + Box + "No", "show"));
		Play("press " + Select + "List/SuperArmor", "press " + Box + "Yes");
		Assert.Contains("Panel_Main_Shop_Skill [panel]", Play("show"));
		Assert.Equal(-1, SaveData.GetMegaPunchSkill());
		Play("press " + UI + "Panel_Main_Shop_Skill/Back", "press " + UI + "Panel_Main/MegaPunch", "wait 0.1", "press " + Select + "List/DragonCombo", "press " + Select + "Close");
		Assert.Equal(5, SaveData.GetMegaPunchSkill());

		// In a match the button shows once the rage gauge is full, and throws the combo.
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		GameManager gm = GameManager.instance;
		Assert.True(gm.CheckGameState(GameManager.GameStateID.FIGHTING));
		Assert.Contains("not shown", Play("press " + UI + "Panel_InGame_VS/MegaPunch"));
		gm.enemy.EnableAI(false);
		gm.player.rageGauge = 1f;
		// A finger kept on the button while the rage runs out: the button goes from under it, and lifting the
		// finger gives the fight its input back.
		Assert.Equal("", Play("hold " + UI + "Panel_InGame_VS/MegaPunch 5.5"));
		Assert.Contains("not shown", Play("press " + UI + "Panel_InGame_VS/MegaPunch"));
		Assert.True(InputManager.instance.inputEnabled);
		gm.player.rageGauge = 1f;
		Assert.Equal("", Play("press " + UI + "Panel_InGame_VS/MegaPunch", "wait 3"));
		float hit = 10f * GameEventHandler.CalcLevelPower(1);
		float taken = gm.enemy.damages[(int)GameManager.DamageType.MEGA_PUNCH];
		Assert.Equal(3 * hit, taken, 3);
		Assert.Contains("not shown", Play("press " + UI + "Panel_InGame_VS/MegaPunch"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PassiveSkillsChangeTheBoxerInAMatchAsTheirEffectsSay()
	{
		Menu(0, 0, () =>
		{
			SaveData.SetSkillLevel(1, 5);
			SaveData.SetSkillLevel(2, 3);
			SaveData.SetEventCount("ShowHelp/ArcadeMode", 1);
			SaveData.SetEventCount("Tutorial/Rage", 1);
			SaveData.SetShowTutorial(false);
		});
		Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
		GameManager gm = GameManager.instance;
		Athlete p = gm.player, e = gm.enemy;
		e.EnableAI(false);

		// Regeneration at level 3: defence +3 every 3 seconds of the round.
		p.curDP = 50f;
		GUIEventHandler.instance.UpdateHealthGauge(p);
		Assert.Contains("Panel_InGame_VS/DP1P [bar] 0.53", Play("wait 3.5", "show"));

		// Speed Jab at level 5: the player's jab plays faster than the same jab of a boxer without it.
		System.Func<Athlete, float> jab = boxer =>
		{
			boxer.DoAction(Athlete.NewActionID.DO_JAB_L);
			Engine.Run(0.1f);
			Assert.True(boxer.CheckState(Athlete.StateID.ATTACK));
			float speed = boxer.animation["JabLeft"].speed;
			Engine.Run(0.6f);
			return speed;
		};
		Assert.Equal("Speed x1.10", gm.skillManager.GetUpgradeEffectString(gm.skillManager.GetSkillAttribute(1), 5)[0]);
		Assert.Equal(1.1f * jab(e), jab(p), 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheSameHitsBringRageSoonerToABoxerWithTheRageSkillWhetherItsLevelIsBoughtOrLoaded()
	{
		// The hits a boxer takes to rage with this Rage level, saved before the start or bought (its
		// last level) in the skill shop in the same run.
		System.Func<int, bool, int> hitsToRage = (level, bought) =>
		{
			Menu(1000, 0, () =>
			{
				SaveData.SetSkillLevel(3, bought ? level - 1 : level);
				SaveData.SetUpgrade(new StatUpgradeInfo(0, 1, 0, 0, 0));
				foreach (string seen in new[] { "ShowHelp/ArcadeMode", "ShowHelp/Skill", "Tutorial/Rage", "Tutorial/MegaPunch" }) SaveData.SetEventCount(seen, 1);
				SaveData.SetShowTutorial(false);
			});
			if (bought)
			{
				const string Skills = UI + "Panel_Main_Shop_Skill/";
				Assert.Contains("Message \"Purchase complete!\"", Play("press " + UI + "Panel_Main/Skill", "press " + Skills + "List/Rage", "press " + Skills + "Buy", "press PopupSkillUpgrade(Clone)/Buy", "show"));
				Play("press " + Box + "OK", "press " + Skills + "Back");
			}
			Play("press " + UI + "Panel_Main/Play", "press " + UI + "Panel_Main_Play/QuickMatch", "press " + UI + "Panel_Main_Play_Exhibition/Start", "wait 1.2");
			GameManager gm = GameManager.instance;
			Athlete p = gm.player, e = gm.enemy;
			e.EnableAI(false);
			int hits = 0;
			while (!p.isRage && hits < 20)
			{
				e.Relax(true);
				e.DoAction(Athlete.NewActionID.DO_JAB_L);
				gm.TryToHit(e);
				p.Relax(true);
				hits++;
			}
			Assert.True(p.isRage);
			return hits;
		};
		int without = hitsToRage(0, false);
		Assert.True(hitsToRage(1, false) < without);
		Assert.Equal(hitsToRage(2, false), hitsToRage(2, true));
		Assert.Empty(Engine.Exceptions);
	}
}
