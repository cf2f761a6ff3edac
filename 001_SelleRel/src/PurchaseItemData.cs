/*
 * Describes one store item as serialized data and, after Init, hands crediting and withdrawal to a
 * PurchaseBase component found on a prefab loaded from Resources by the _prefab path. Texts fall
 * back to that component when the item has no description of its own.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseItemData
{
    public string _name;
    public string _desc;
    public string _identifier;
    public string _itemSeq;
    public float _price;
    public float  _discountRate;
    public string _prefab;

    protected string productIdentifier;
    protected PurchaseBase eventHandler;

    public string   name
    {
        get
        {
            return _name;
        }
    }

    public string   desc
    {
        get
        {
            // With an empty _desc this reads from the handler, so it needs a prefab that loaded
            // during Init.
            if(string.IsNullOrEmpty(_desc))
            {
                return eventHandler.desc;
            }
            return _desc;
        }
    }
    public string   displayName
    {
        get
        {
            return eventHandler.displayName;
        }
    }

    public string identifier
    {
        get
        {
            // Null until Init copies _identifier.
            return productIdentifier;
        }
    }
	
	public string   prefab { get { return _prefab; } }    
    public float    price { get { return _price; } }

    public float    discountRate
    {
        get
        {
            return _discountRate;
        }
    }

    public int itemSeq { get{ return 0; } }

    public string   discountText {
        get
        {
            return GameEventHandler.GetItemDiscountString(_discountRate);
        }
    }

    public void Init(string bundleID)
    {
        // The component is taken from the loaded prefab asset without instantiating it; a missing
        // prefab leaves eventHandler null and the purchase calls become no-ops.
        GameObject eventHandlerDummy = Resources.Load(prefab, typeof(GameObject)) as GameObject;
        if(null != eventHandlerDummy)
        {
            eventHandler = eventHandlerDummy.GetComponent<PurchaseBase>();
        }

        productIdentifier = _identifier;
    }

    public void purchaseSuccessful(int quantity)
    {
        if(null == eventHandler)
            return;

        eventHandler.purchaseSuccessful(quantity);
    }

    public void purchaseWithdraw(int quantity)
    {
        if(null == eventHandler)
            return;

        eventHandler.purchaseWithdraw(quantity);
    }
}
