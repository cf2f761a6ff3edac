/*
 * Persistent helper that starts the news banner, the live view and profile reporting, initializes
 * NetworkGO, and processes pending gift items. Start runs Init once, then subscribes to
 * PurchaseManager.sPurchaseSuccessful so that on iPhone each successful purchase is reported over
 * a new KoccaSocket; OnDisable removes that subscription. Server address, port and test flag are
 * read from Setting on first use and cached in static fields. Gifts are taken from SaveData one at
 * a time and credited as gold or cash, and each confirmed popup pulls the next.
 */
using UnityEngine;
using SelleRel;

public class RalratiaHelper : MonoBehaviour {
    public GameObject _ListenerAndroid;
    protected static RalratiaHelper _instance;

    /// <summary>
    /// Gift item kinds as stored in SaveData; OnGiftCheck rejects any other value.
    /// </summary>
    protected enum eItemIndex
    {
        Invalid = 0,
        Gold    = 1,
        Cash    = 2,
    }

    protected bool m_started = false;

    protected static string _koccaAddress = null;
    protected static int? _koccaPort = null;
    protected static int? _isTestServer = null;

    /// <summary>
    /// Read from Setting on first access and cached for the rest of the run.
    /// </summary>
    public static int               koccaPort { get { if(_koccaPort == null) { _koccaPort = Setting.instance.GetIntValue("/setting/ralratia/kocca_port"); } return _koccaPort.Value; } }
    public static string koccaAddress
    {
        get
        {
            // Unlike the port, an empty setting is read again on every access.
            if(string.IsNullOrEmpty(_koccaAddress))
            {
                _koccaAddress = Setting.instance.GetStringValue("/setting/ralratia/kocca_server");
            }
            return _koccaAddress;
        }
    }

	public static bool isAvailable {
		get
		{
			return null != instance;
		}
	}

	public static RalratiaHelper instance 
    {
		get
		{
			return _instance;
		}
	}

	public GameObject listenerAndroid {get{return _ListenerAndroid;}}

    public static bool isTestServer
    {
        get
        {
            if(_isTestServer == null)
            {
                _isTestServer = Setting.instance.GetIntValue("/setting/ralratia/is_test_server");
            }
            // Any nonzero setting value means true.
            return _isTestServer.Value == 0 ? false : true;
        }
    }

    void Awake()
    {
		if( null == instance ) 
        {
			_instance = this;
			DontDestroyOnLoad(this);
		} else {
			Destroy(gameObject);
		}
	}

    void Start()
    {
        // Guards against running Init or subscribing twice.
        if(m_started == true) return;
        
        Init();
        m_started = true;

		PurchaseManager.sPurchaseSuccessful += OnInAppPurchaseSuccessful;
    }

    void OnDisable()
    {
		PurchaseManager.sPurchaseSuccessful -= OnInAppPurchaseSuccessful;
    }

	void ShowNewsBannerOnStart()
	{
		showNewsBanner( true );
	}

    void Init()
    {
        string server_ip = Setting.instance.GetStringValue("/setting/ralratia/profile_server_ip");
        ushort server_port = (ushort)Setting.instance.GetIntValue("/setting/ralratia/profile_server_port");
        // Profile data is sent first, to the host and port from Setting; the port setting is
        // narrowed to 16 bits.
        sendProfileData(server_ip, server_port, Constants.gameID, Constants.salesCode);

        Vector2 livePos = GetLivePos();
        createNewsBanner(Constants.newsID);
        createLive(Constants.newsID, livePos.x, livePos.y);
        // Showing is delayed by 0.1 seconds, until after the banner and live view are created.
        Invoke( "ShowNewsBannerOnStart", 0.1f );

        // NetworkGO is optional; without it network initialization is skipped.
        if(null != NetworkGO.instance)
        {
            NetworkGO.instance.Init(Constants.bundleVersion, Constants.vendor, isTestServer, Constants.salesCode, Constants.gameID, Constants.appID);
        }
    }
	
	public static void AddPurchaseItem(int itemSeq, string itemID)
	{
		RalratiaBinding.addPurchasesItem(itemSeq, itemID);
	}
	
	public static void RequestProductData(int iItem)
	{
		RalratiaBinding.requestProductData(iItem);
	}

    public void CheckGiftItem()
    {
        int itemIndex = 0;
        int itemAmount = 0;
        SaveData.PopGiftItem(ref itemIndex, ref itemAmount);
        // An index of -1 or a zero amount means no gift is pending, which ends the popup sequence.
        if(itemIndex == -1 || itemAmount == 0)
        {
            GUIEventHandler.instance.EndPopup();
            return;
        }

        if(OnGiftCheck(itemIndex, itemAmount) == false)
        {
            // A rejected gift is pushed back to SaveData and an error box is shown; that box has
            // no callback, so checking stops there.
            OnCheckGiftItemError(itemIndex, itemAmount);
            return;
        }

        OnCheckGiftItemSuccessful(itemIndex, itemAmount);
    }

    public void OnCheckGiftItemError(int itemIndex, int itemAmount)
    {
        string errorMsg = 
            string.Format(StringTable.instance.GetItem(StringTable.StringId.Common_GiftError), itemIndex, itemAmount);
        SaveData.PushGiftItem(itemIndex, itemAmount);
        UIMessageBox.instance.Begin(string.Empty, errorMsg);
    }

    public void OnCheckGiftItemSuccessful(int itemIndex, int itemAmount)
    {
        string itemName = string.Empty;
        switch(itemIndex)
        {
            case (int)eItemIndex.Gold:
                itemName = StringTable.instance.GetItem(StringTable.StringId.Common_GameMoneyName);
            break;
            case (int)eItemIndex.Cash:
                itemName = StringTable.instance.GetItem(StringTable.StringId.Common_GameCashName);
            break;
            default:
            break;
        }

        string msg = 
            string.Format(StringTable.instance.GetItem(StringTable.StringId.Common_GiftMessage), itemAmount.ToString(), itemName);
        // Confirming the box calls OnPopupCheckGiftItemOK, which checks for the next gift.
        UIMessageBox.instance.Begin(OnPopupCheckGiftItemOK, null, string.Empty, msg, UIMessageBox.MessageType.OK);
    }

    public void OnPopupCheckGiftItemOK()
    {
        // Notifies every object under the GUI camera before taking the next gift; objects without
        // the method are skipped.
        Constants.instance.guiCamera.BroadcastMessage("OnCheckGiftItem", SendMessageOptions.DontRequireReceiver);
        CheckGiftItem();
    }

    protected bool OnGiftCheck(int id, int amount)
    {
        bool cash = false;
        switch(id)
        {
            case (int)eItemIndex.Gold:
                cash = false;
            break;
            case (int)eItemIndex.Cash:
                cash = true;
            break;
            default:
                return false;
        }

        // Gold adds to the non-cash balance and cash to the cash balance, e.g. id 2 with amount 50
        // adds 50 cash.
        SaveData.SetMoney(cash, SaveData.GetMoney(cash) + amount);
        return true;
    }

	public void OnInAppPurchaseSuccessful(PurchaseItemData item)
	{
        // Only iPhone purchases are reported; each report uses a new socket registered with
        // NetEventHandler.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            KoccaSocket kocca = new KoccaSocket(NetEventHandler.instance);
            NetEventHandler.instance.AddKoccaSocket(kocca);

            // Price is rounded up, e.g. 0.99 becomes 1.
            int price = Mathf.CeilToInt(item.price);
            string version = Setting.instance.GetStringValue("/setting/build/version");
            string codeIonItemType = "1";

            int companyCode = Setting.instance.GetIntValue("/setting/ralratia/company_code");

            kocca.Start(RalratiaHelper.koccaAddress, RalratiaHelper.koccaPort, Constants.appID, string.Empty, 
                Constants.gameID, item.identifier, price, Constants.salesCode, 
                version, codeIonItemType, companyCode);
        }
	}

    public static Vector2 GetLivePos()
    {
        // Detects tablets by model name; the first two iPad generations also count as tablets by
        // generation.
        bool isTablet = SystemInfo.deviceModel.Contains("iPad");
        if(!isTablet)
        {
            switch(iPhoneSettings.generation)
            {
                case iPhoneGeneration.iPad1Gen:
                case iPhoneGeneration.iPad2Gen:
                    isTablet = true;
                break;
            }
        }

        return isTablet ? new Vector2(906.24f, 599.04f) : new Vector2(422.4f, 262.4f);
    }

    public static bool IsSupportedDevice()
    {
        // Listed older generations are unsupported and listed newer ones supported; any other
        // generation falls through to the model check, where an iPad model is unsupported and
        // everything else supported.
        switch(iPhoneSettings.generation)
        {
            case iPhoneGeneration.iPhone:
            case iPhoneGeneration.iPhone3G:
            case iPhoneGeneration.iPodTouch1Gen:
            case iPhoneGeneration.iPodTouch2Gen:
            case iPhoneGeneration.iPad1Gen:
            case iPhoneGeneration.iPad2Gen:
                return false;
            case iPhoneGeneration.Unknown:
            case iPhoneGeneration.iPhone3GS:
            case iPhoneGeneration.iPodTouch3Gen:
            case iPhoneGeneration.iPhone4:
            case iPhoneGeneration.iPodTouch4Gen:
                return true;
        }

        if(SystemInfo.deviceModel.Contains("iPad"))
        {
            return false;
        }
        return true;
    } 

    public static string getCurrentLanguage()
    {
        return RalratiaBinding.getCurrentLanguage();
    }
	
	public static int    checkDevice()
	{
		return RalratiaBinding.checkDevice();
	}
	
	public static string getDeviceUUID()
	{
        return RalratiaADBinding.getDeviceID( );
    }
	
	public static string getPhoneNumber()
	{
        return RalratiaADBinding.getPhoneNumber();
	}
	
	public static void   createNewsBanner( int newsID )
	{
		RalratiaBinding.createNewsBanner( newsID, RalratiaBinding.GVDirection.GVDirectionU );
	}

	public static void   showNewsBanner( bool show )
	{
        RalratiaADBinding.showNewsBanner( show );
        // Shows or hides the live view together with the banner.
        RalratiaADBinding.showRalratiaLive(show);
	}
	
	public static void   destoryNewsBanner()
	{
	}

    public static void   createLive( int liveID, float x, float y )
    {
        RalratiaBinding.createLive( liveID, x, y );
    }

    public static void   showLive( bool show )
    {
        RalratiaADBinding.showRalratiaLive( show );
    }
	
	public static void   destoryLive()
	{
	}
	
	public static void   sendProfileData( string host, ushort port, int gameID, int salesCode )
	{
		RalratiaBinding.sendProfileData( host, port, gameID, salesCode );
	}
}
