/*
 * Single persistent store controller: at Start it picks one configured item group by index,
 * indexes its items by name and by identifier, and routes purchase requests. In the editor or when
 * isTesting is set, purchases are credited at once; otherwise the TStore type sends a buy request
 * to the game server, opens the store popup when that completes, then reacts to the Android
 * listener's events. Outcomes are announced through the static sPurchaseSuccessful,
 * sPurchaseFailed and sPurchaseCancelled events, and purchasingItem carries the item across the
 * asynchronous steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurchaseManager : MonoBehaviour {
    public PurchaseItems[] data;
	
	public delegate void PurchaseEventHandler(PurchaseItemData item);
	public delegate void PurchaseStringEventHandler(string msg);
	public delegate void PurchaseEmptyEventHandler();
    public static bool isTesting = false;
	
	public static       event PurchaseEventHandler      sPurchaseSuccessful;
	public static       event PurchaseStringEventHandler sPurchaseFailed;
	public static       event PurchaseEmptyEventHandler sPurchaseCancelled;
	
	protected static  PurchaseManager _instance = null;
	protected PurchaseItems curItems = null;
	/// <summary>
	/// Item of the store purchase in progress; set before the server request and read by the
	/// request-done, withdraw, query-complete and purchase-complete callbacks, so a new purchase
	/// replaces it.
	/// </summary>
	protected PurchaseItemData purchasingItem = null;
    /// <summary>
    /// Held in fields because Invoke can only call a parameterless method.
    /// </summary>
    protected PurchaseItemData  itemToPurchase = null;
    protected int               quantityToPurchase = 0;
	protected int	 _selected = -1;
	
	protected Dictionary<string, PurchaseItemData>		itemsByName = new Dictionary<string, PurchaseItemData>();
	protected Dictionary<string, PurchaseItemData>		itemsById = new Dictionary<string, PurchaseItemData>();
	protected Dictionary<PurchaseItemData, int> 		itemsByIndex = new Dictionary<PurchaseItemData, int>();

	public static PurchaseManager instance
	{
		get
		{
			return _instance;
        }
	}
	
	public eStoreType   storeType
	{
		get
		{
			// Throws until Select has assigned curItems, e.g. when data is null or the configured
			// index is past its end.
			return curItems.type;
		}
	}

	void    Start()
	{
		int index = Setting.instance.GetIntValue("/setting/store/index");
	    Select(index);
    }

    void Awake()
    {
		// Keeps the first instance across scene loads and destroys later copies.
		if( null == instance ) 
        {
			_instance = this;
			DontDestroyOnLoad(this);
		} else {
			Destroy(gameObject);
		}

        switch(Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            break;
			case RuntimePlatform.Android:
				// Android only; OnDisable removes these same listener subscriptions.
				RalratiaADListener.sError        += OnTStoreError;
				RalratiaADListener.sDlgError     += OnTStoreDialogError;
				RalratiaADListener.sWithdraw     += OnTStoreWithdraw;
				RalratiaADListener.sItemQueryComplete  += OnTStoreQueryComplete;
				RalratiaADListener.sItemPurchaseComplete    += OnTStorePurchaseComplete;
				RalratiaADListener.sPurchaseCancel   += OnTStorePurchaseCancel;
            break;
        }
    }

    void OnDisable()
    {
        switch(Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            break;
			case RuntimePlatform.Android:
				RalratiaADListener.sError        -= OnTStoreError;
				RalratiaADListener.sDlgError     -= OnTStoreDialogError;
				RalratiaADListener.sWithdraw     -= OnTStoreWithdraw;
				RalratiaADListener.sItemQueryComplete  -= OnTStoreQueryComplete;
				RalratiaADListener.sItemPurchaseComplete    -= OnTStorePurchaseComplete;
				RalratiaADListener.sPurchaseCancel   -= OnTStorePurchaseCancel;
            break;
        }
    }
    
	bool    GetItemIndex(PurchaseItemData item, out int index)
	{
		return itemsByIndex.TryGetValue(item, out index);
	}

    void Select(int index)
    {
        // An index past the end leaves the previous selection and maps untouched.
        if(null == data || index >= data.Length)
            return;

        itemsByName.Clear();
        itemsById.Clear();

        curItems = data[index];
        string bundleID = Constants.bundleID;
        foreach(PurchaseItemData item in curItems.items)
        {
            item.Init(bundleID);
            // On duplicate names or identifiers the first item wins; later ones are reachable only
            // through the item array.
            if(false == itemsByName.ContainsKey(item.name))
            {
                itemsByName.Add(item.name, item);
            }

            if(false == itemsById.ContainsKey(item.identifier))
            {
                itemsById.Add(item.identifier, item);
            }
        }

        _selected = index;
    }

    protected void Purchase()
    {
        Purchase(itemToPurchase, quantityToPurchase);
        // Clearing afterwards means that when a second delayed request has overwritten these
        // fields, the first timer buys the second item and the second timer logs Nothing To
        // Purchase.
        itemToPurchase = null;
    }

    protected void Purchase(PurchaseItemData item, int quantity)
    {
        if(item == null)
        {
            Debug.Log("Nothing To Purchase");
            return;
        }

		// Editor and test runs credit the item immediately, with the requested quantity, without
		// contacting any store.
		bool isTest = Application.isEditor || isTesting;
        if(isTest)
        {
            OnPurchaseSuccessful(item, quantity);
            return;
        }

        switch (curItems.type)
        {
			case eStoreType.TStore:
				purchasingItem = item;
				// Price is rounded up to whole units, e.g. 1.2 becomes 2; on completion
				// OnTStoreBuyItemRequestDone opens the store popup for purchasingItem.
				NetworkGO.instance.BuyItemRequest( 0, 0, item.name, item.identifier, Mathf.CeilToInt( item.price ), "0", 0, OnTStoreBuyItemRequestDone );
				Debug.Log ("Purchase Request : " + item.identifier);
				break;
			case eStoreType.OllehMarket:
			case eStoreType.OZStore:
				Debug.Log("Not Done Yet");
				break;
        }
    }

    public void Purchase(string name)
    {
        Purchase(name, 1, 0);
    }

    public void Purchase(string name, int quantity, float delayTime)
    {
        PurchaseItemData item = null;
        // Names are looked up in the current selection only.
        if(itemsByName.TryGetValue(name, out item) == false)
        {
            Debug.Log("PurchaseManager : Can't find item(" + name + ")");
            return;
        }

        if(delayTime > 0)
        {
            itemToPurchase = item;
            quantityToPurchase = quantity;
            Invoke("Purchase", delayTime);
        }
        else
        {
            Purchase(item, quantity);
        }
    }

    public PurchaseItemData FindByName(string name)
    {
        PurchaseItemData item = null;
        itemsByName.TryGetValue(name, out item);
        return item;
    }

    protected void OnPurchaseCheatSuccesful()
    {
        OnPurchaseSuccessful(purchasingItem, 1);
    }

    /// <summary>
    /// Crediting path for test purchases and identifier callbacks: credits the item, counts the
    /// purchase and raises sPurchaseSuccessful.
    /// </summary>
    protected void OnPurchaseSuccessful(PurchaseItemData item, int quantity)
    {
        if(item == null)
            return;
        
        item.purchaseSuccessful(quantity);
        SaveData.AddEventCount("InAppPurchase", 1);

        if(sPurchaseSuccessful != null)
            sPurchaseSuccessful(item);
    }

    public void OnPurchaseCracked()
    {
        string msg = StringTable.instance.GetItem(StringTable.StringId.Common_PurchaseCracked);
        if(sPurchaseFailed != null)
            sPurchaseFailed(msg);
    }

    protected void OnPurchaseFailed(string msg)
    {
        if(sPurchaseFailed != null)
            sPurchaseFailed(msg);
    }

    protected void OnPurchaseCancelled()
    {
        if(sPurchaseCancelled != null)
            sPurchaseCancelled();
    }

    public void purchaseSuccessful(string productIdentifier)
    {
        PurchaseItemData item = null;
        // Unknown identifiers are ignored; known ones are credited with quantity 1.
        if(itemsById.TryGetValue(productIdentifier, out item) == false)
            return;
        
        OnPurchaseSuccessful(item, 1);
    }

    public void purchaseFailed(string error)
    {
        OnPurchaseFailed(error);
    }

    public void purchaseCancelled(string error)
    {
        OnPurchaseCancelled();
    }
    
	public void OnTStoreBuyItemRequestDone()
	{
		if((null != RalratiaHelper.instance))
		{
			RalratiaADBinding.PopPurchaseTStore(RalratiaHelper.instance.listenerAndroid, purchasingItem.identifier );
		}
		
		Debug.Log("OnTStoreBuyItemRequestDone" );
	}
	
	public void OnTStoreError( int code, int subcode )
	{
        string errorMsg = 
            string.Format( StringTable.instance.GetItem( StringTable.StringId.Shop_InAppPurchase_Fail ),
			code, subcode );
		OnPurchaseFailed( errorMsg );
		// Reports the failure to the game server with result 0 and the store's codes.
		NetworkGO.instance.BuyItemResult( Constants.gameID, (byte)0, code, subcode, null );
	}
	
	public void OnTStoreDialogError( int code, int subcode )
	{
		OnPurchaseCancelled();
	}
	
	public void OnTStoreWithdraw( int code, int subcode )
	{
		// Withdraw and query-complete act on purchasingItem with quantity 1, whatever quantity was
		// requested.
		if( purchasingItem == null )
		{
			return;
		}
		purchasingItem.purchaseWithdraw( 1 );
	}

    public void OnTStorePurchaseCancel( int code, int subcode )
    {
        OnPurchaseCancelled();
    }
	
	public void OnTStoreQueryComplete( int code, int subcode )
	{
		if( purchasingItem == null )
		{
			return;
		}
		
		// Credits directly through the item, so no event count is added and no success event is
		// raised here.
		purchasingItem.purchaseSuccessful( 1 );
	}

	public void OnTStorePurchaseComplete( int result, int checkCode )
	{
		if( sPurchaseSuccessful != null )
		{
			// This handler announces success but credits nothing itself; OnTStoreQueryComplete
			// does the crediting. The server is told result 1 with the check code.
			sPurchaseSuccessful( purchasingItem );
		}
		NetworkGO.instance.BuyItemResult( Constants.gameID, (byte)1, checkCode, 0, null );
	}
}
