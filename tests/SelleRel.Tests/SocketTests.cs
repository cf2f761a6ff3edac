using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.Stub;
using Xunit;
using static Typed;

// The game's two sockets against the stand-in servers, run here on the settings' ports: gifts asked for at each launch and
// paid out on the main menu, and each iPhone sale registered.
public class SocketTests : IDisposable
{
	const string UI = "/UI/PanelManager/";
	readonly string device = Engine.DeviceId;

	public SocketTests()
	{
		Engine.DataDir = Path.Combine(Path.GetTempPath(), "sellerel-socket-" + Guid.NewGuid().ToString("N"));
		Engine.Language = SystemLanguage.English;
		// A phone of its own, so that no other run of the game on this machine asks for its gifts.
		Engine.DeviceId = "socket-test-" + Guid.NewGuid().ToString("N");
		// A player registered on this phone earlier.
		File.WriteAllText(Path.Combine(Engine.DataDir, "prefs.json"), "{\"ints\":{\"EventCount/UseGameCenter\":1},\"strings\":{\"DeviceID\":\"" + Engine.DeviceId + "\",\"ID\":\"Rocky\",\"Country\":\"us\"}}");
	}

	public void Dispose()
	{
		Engine.DeviceId = device;
	}

	// The sockets answer in real time: frames run while waiting for it.
	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 100 && !done(); i++) { Thread.Sleep(20); Play("wait 0.1"); }
		Assert.True(done());
	}

	[Fact]
	public void GiftsQueuedForThisPhoneArriveAtLaunchAndTheMainMenuPaysCoinsAndCashOnce()
	{
		// No gift server: the launch goes on to the main menu.
		Program.Start(RuntimePlatform.IPhonePlayer);
		Thread.Sleep(100);
		Assert.Contains("Panel_Main [panel]", Play("wait 0.2", "touch 240 160", "wait 0.5", "show"));
		Assert.Equal(0, SaveData.GetGiftItemCount());

		string gifts = Path.Combine(Engine.DataDir, "gifts.txt");
		File.WriteAllLines(gifts, new[] { Engine.DeviceId + " 1 500", "another-phone 1 900", Engine.DeviceId + " 2 7", Engine.DeviceId + " 9 3" });
		GiftServer server = new GiftServer(gifts);
		server.Start();
		try
		{
			Program.Start(RuntimePlatform.IPhonePlayer);
			Until(() => 3 == SaveData.GetGiftItemCount());
			Assert.Equal(new[] { "another-phone 1 900" }, File.ReadAllLines(gifts));
			int coins = SaveData.GetMoney(false), cash = SaveData.GetMoney(true);

			Assert.Contains("Message \"You received a gift: 500 Coins!\"", Play("touch 240 160", "wait 0.5", "show"));
			Assert.Contains("Message \"You received a gift: 7 Cash!\"", Play("press " + UI + "MessageBox/OK", "show"));
			Assert.Contains("Message \"This gift can't be received (item 9, amount 3).\"", Play("press " + UI + "MessageBox/OK", "show"));
			Play("press " + UI + "MessageBox/OK");
			Assert.Equal(coins + 500, SaveData.GetMoney(false));
			Assert.Equal(cash + 7, SaveData.GetMoney(true));

			// The unknown gift is kept and shown again; the next launch gets nothing more.
			Program.Start(RuntimePlatform.IPhonePlayer);
			Thread.Sleep(100);
			Assert.Contains("(item 9, amount 3)", Play("wait 0.2", "touch 240 160", "wait 0.5", "show"));
			Assert.Equal(1, SaveData.GetGiftItemCount());
			Assert.Equal(coins + 500, SaveData.GetMoney(false));
			Assert.Equal(cash + 7, SaveData.GetMoney(true));
		}
		finally
		{
			server.Stop();
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnIPhoneSaleIsRegisteredWithItsFieldsAndTheSocketClosesOnTheReply()
	{
		SaleServer server = new SaleServer(null);
		server.Start();
		try
		{
			Program.Start(RuntimePlatform.IPhonePlayer);
			Play("touch 240 160", "wait 0.5");
			// The App Store's answer, paid: only the test can give it.
			PurchaseItemData item = new PurchaseItemData { _name = "Coins", _identifier = "coins.1000", _price = 0.99f, _prefab = "" };
			item.Init(Constants.bundleID);
			RalratiaHelper.instance.OnInAppPurchaseSuccessful(item);
			Until(() => null != server.Sales.Find(s => Engine.DeviceId == s["_uuid"]));
			Until(() => 0 == server.Clients);

			Dictionary<string, string> sale = server.Sales.Find(s => Engine.DeviceId == s["_uuid"]);
			Assert.Equal("0", sale["_phoneNumber"]);
			Assert.Equal("0", sale["_udid"]);
			Assert.Equal(SystemInfo.deviceModel, sale["_phoneModel"]);
			Assert.Equal(Constants.gameID.ToString(), sale["_gid"]);
			Assert.Equal("coins.1000", sale["_itemName"]);
			Assert.Equal("1", sale["_itemPrice"]);
			Assert.Equal("", sale["_itemPayCode"]);
			Assert.Equal(Constants.salesCode.ToString(), sale["_saleCode"]);
			Assert.Equal(Constants.appID, sale["_appId"]);
			Assert.Equal(Setting.instance.GetStringValue("/setting/build/version"), sale["_appVer"]);
			Assert.Equal("1", sale["_lvStage"]);
			Assert.Equal("0", sale["_curSlot"]);
			Assert.Equal(Setting.instance.GetIntValue("/setting/ralratia/company_code").ToString(), sale["_companyCode"]);
		}
		finally
		{
			server.Stop();
		}
		Assert.Empty(Engine.Exceptions);
	}
}
