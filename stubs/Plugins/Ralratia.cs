// Stands in for the Ralratia SDK (news banner, live, T store purchase) and its NetworkGO: calls are recorded, purchases answer unpaid.
using System.Collections.Generic;
using UnityEngine;

public class RalratiaBinding
{
	public enum GVDirection { GVDirectionU, GVDirectionD }

	/// <summary>Every call made, one line each, e.g. "createNewsBanner 3 GVDirectionU".</summary>
	public static readonly List<string> calls = new List<string>();
	/// <summary>Items registered for purchase, by sequence number.</summary>
	public static readonly Dictionary<int, string> purchaseItems = new Dictionary<int, string>();

	public static void addPurchasesItem(int itemSeq, string itemID)
	{
		purchaseItems[itemSeq] = itemID;
		calls.Add("addPurchasesItem " + itemSeq + " " + itemID);
	}

	public static void requestProductData(int iItem) { calls.Add("requestProductData " + iItem); }

	/// <summary>0: the device is neither rooted nor jailbroken.</summary>
	public static int checkDevice() { return 0; }

	public static void createLive(int liveID, float x, float y) { calls.Add("createLive " + liveID + " " + x + " " + y); }

	public static void createNewsBanner(int newsID, GVDirection direction) { calls.Add("createNewsBanner " + newsID + " " + direction); }

	public static string getCurrentLanguage() { return Application.systemLanguage.ToString(); }

	public static void sendProfileData(string host, ushort port, int gameID, int salesCode)
	{
		calls.Add("sendProfileData " + host + " " + port + " " + gameID + " " + salesCode);
	}
}

public class RalratiaADBinding
{
	/// <summary>Tests only: the T store answers paid. The game never sets it.</summary>
	public static bool answerPaidForTest;

	public static bool newsBannerShown;
	public static bool liveShown;
	/// <summary>Product IDs of the purchase dialogs popped, in order.</summary>
	public static readonly List<string> purchasesAsked = new List<string>();

	public static string getDeviceID() { return SystemInfo.deviceUniqueIdentifier; }

	/// <summary>This phone has no line, so no number.</summary>
	public static string getPhoneNumber() { return ""; }

	public static void showNewsBanner(bool show) { newsBannerShown = show; }

	public static void showRalratiaLive(bool show) { liveShown = show; }

	/// <summary>The T store dialog: unpaid, so the purchase is cancelled, unless a test made it answer paid.</summary>
	public static void PopPurchaseTStore(GameObject listener, string productID)
	{
		purchasesAsked.Add(productID);
		if (answerPaidForTest)
			NativeCallbacks.Post(delegate { RalratiaADListener.PurchaseComplete(0, 0); RalratiaADListener.QueryComplete(0, 0); });
		else
			NativeCallbacks.Post(delegate { RalratiaADListener.PurchaseCancel(0, 0); });
	}
}

public class RalratiaADListener : MonoBehaviour
{
	public static event System.Action<int, int> sError;
	public static event System.Action<int, int> sDlgError;
	public static event System.Action<int, int> sWithdraw;
	public static event System.Action<int, int> sItemQueryComplete;
	public static event System.Action<int, int> sItemPurchaseComplete;
	public static event System.Action<int, int> sPurchaseCancel;

	internal static void PurchaseCancel(int code, int subcode) { Raise(sPurchaseCancel, code, subcode); }
	internal static void PurchaseComplete(int result, int checkCode) { Raise(sItemPurchaseComplete, result, checkCode); }
	internal static void QueryComplete(int code, int subcode) { Raise(sItemQueryComplete, code, subcode); }

	/// <summary>The answer reaches the game now running: a handler left by the objects of an earlier start in the same process (tests) is skipped.</summary>
	static void Raise(System.Action<int, int> handlers, int a, int b)
	{
		if (handlers == null) return;
		foreach (System.Action<int, int> h in handlers.GetInvocationList())
		{
			if (!(h.Target is Object o) || o) h(a, b);
		}
	}
}

public class NetworkGO : MonoBehaviour
{
	static NetworkGO s_instance;

	/// <summary>The SDK's network object; made when first asked for.</summary>
	public static NetworkGO instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("NetworkGO");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<NetworkGO>();
			}
			return s_instance;
		}
	}

	/// <summary>Every call made, one line each, e.g. "BuyItemRequest coins100 com.x.coins100 1000".</summary>
	public readonly List<string> sent = new List<string>();

	public void Init(string bundleVersion, string vendor, bool isTestServer, int salesCode, int gameID, string appID)
	{
		sent.Add("Init " + bundleVersion + " " + vendor + " " + isTestServer + " " + salesCode + " " + gameID + " " + appID);
	}

	/// <summary>Registers the purchase about to be asked of the T store; the payment itself is the store's answer.</summary>
	public void BuyItemRequest(int a, int b, string itemName, string productID, int price, string s, int c, System.Action onDone)
	{
		sent.Add("BuyItemRequest " + itemName + " " + productID + " " + price);
		if (onDone != null) NativeCallbacks.Post(onDone);
	}

	public void BuyItemResult(int gameID, byte result, int code, int subcode, System.Action onDone)
	{
		sent.Add("BuyItemResult " + gameID + " " + result + " " + code + " " + subcode);
		if (onDone != null) NativeCallbacks.Post(onDone);
	}
}
