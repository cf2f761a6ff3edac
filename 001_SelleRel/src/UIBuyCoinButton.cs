/*
 * Shop button for an in-app purchase item found by _ItemName in PurchaseManager. After Init and
 * each enable, the next Update fills the name, price and discount text roots from the purchase
 * data, or destroys the button when the item is unknown. On the invoke event, three store types
 * first show a yes/no confirmation box. Other stores start the purchase at once, showing a waiting
 * box while PurchaseManager handles it.
 */
using System;
using UnityEngine;

public class UIBuyCoinButton : UIButton
{
    public string _ItemName;
    public GameObject _NameTextRoot;
    public GameObject _PriceTextRoot;
    public GameObject _DiscountTextRoot;

    /// <summary>
    /// Set by Init and OnEnable and cleared by Update before the refresh, so purchase data is read
    /// again each time the button is enabled.
    /// </summary>
    protected bool dirty;
    /// <summary>
    /// Popup that was open when the confirmation box replaced it, reopened if the user declines.
    /// </summary>
    protected UIPanelBase prevPopup;
    /// <summary>
    /// Kept from the last refresh, because the confirmation message reuses it together with
    /// displayName; both are unset until Update has run once.
    /// </summary>
    protected string priceText;
    protected string displayName;

    public string itemName
    {
        get { return _ItemName; }
    }

    protected override void 
    Init()
    {
        base.Init();
        dirty = true;
    }

    /// <summary>
    /// Writes the same string into every SpriteText under parent; a root left unassigned is
    /// ignored.
    /// </summary>
    void UpdateText(GameObject parent, string str)
    {
        if (null == parent)
        {
            return;
        }

        SpriteText[] spriteTexts = parent.GetComponentsInChildren<SpriteText>();
        foreach (SpriteText sp in spriteTexts)
        {
            sp.Text = str;
        }
    }

    void Update()
    {
        // Purchase data is not read until the base button has started.
        if (!m_started) { return; }

        if (dirty)
        {
            dirty = false;
            PurchaseItemData data = PurchaseManager.instance.FindByName(itemName);
            // An item name that PurchaseManager does not know removes the whole button object.
            if (data == null)
            {
                CommonAction.SafeDestroy(gameObject);
                return;
            }

            // Dollar format is the default. The three stores below use the won format, flooring
            // the price and grouping thousands, so 1200.7 gives "1,200" and a price below 1 gives
            // an empty number. Other stores use two decimals, so 0.99 gives "0.99".
            StringTable.StringId priceFormatId = StringTable.StringId.IAP_Price_Dollar;
            switch (PurchaseManager.instance.storeType)
            {
                case eStoreType.TStore:
                case eStoreType.OllehMarket:
                case eStoreType.OZStore:
                    priceFormatId = StringTable.StringId.IAP_Price_Won;
                    priceText = string.Format(StringTable.instance.GetItem(priceFormatId), Mathf.FloorToInt(data.price).ToString("#,#"));
                    break;
                default:
                    priceText = string.Format(StringTable.instance.GetItem(priceFormatId), data.price.ToString("F2"));
                    break;
            }

            displayName = data.displayName;

            UpdateText(_PriceTextRoot, priceText);
            UpdateText(_NameTextRoot, data.desc);
            // Discount text is written only for a positive rate, but the root is shown or hidden
            // on every refresh, so an item without a discount hides any old discount text.
            bool isDiscount = (data.discountRate > 0.0f);
            if (isDiscount)
            {
                UpdateText(_DiscountTextRoot, data.discountText + "Free");
            }
            if (null != _DiscountTextRoot)
            {
                _DiscountTextRoot.SetActiveRecursively(isDiscount);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        dirty = true;
    }

    /// <summary>
    /// Sets the control state from the pointer event before base.OnInput also handles it, then runs
    /// OnClick and the click sound only on the whenToInvoke event.
    /// </summary>
    public override void OnInput(POINTER_INFO ptr)
    {
        if (!m_controlIsEnabled)
            return;

        // The delegate receives ptr by reference and can change the event before the switch below
        // reads it.
        if (inputDelegate != null)
            inputDelegate(ref ptr);

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.MOVE:
                if (m_ctrlState != UIButton.CONTROL_STATE.OVER)
                {
                    SetControlState(UIButton.CONTROL_STATE.OVER);
                    if (soundOnOver != null)
                    {
                        soundOnOver.PlayOneShot(soundOnOver.clip);
                    }
                }
                break;

            case POINTER_INFO.INPUT_EVENT.PRESS:
            case POINTER_INFO.INPUT_EVENT.RELOAD_PRESS:
                SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                break;

            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.REPEAT_PRESS:
                // Sprite hover state is used with hover, so it should not call back state.
                if (UIManager.instance.pointerType != UIManager.POINTER_TYPE.CROSS)
                    SetControlState(UIButton.CONTROL_STATE.OVER);
                else
                    SetControlState(UIButton.CONTROL_STATE.NORMAL);
                break;

            case POINTER_INFO.INPUT_EVENT.TAP:
                SetControlState(UIButton.CONTROL_STATE.NORMAL);
                break;
        }

        base.OnInput(ptr);

        // With repeat on, changeDelegate fires on every input while the button is active, but
        // OnClick runs only on the whenToInvoke event.
        if ((repeat && m_ctrlState == UIButton.CONTROL_STATE.ACTIVE) || ptr.evt == whenToInvoke)
        {
            if (ptr.evt == whenToInvoke)
            {
                OnClick();

                if (soundOnClick != null)
                {
                    soundOnClick.PlayOneShot(soundOnClick.clip);
                }
            }

            if (changeDelegate != null)
                changeDelegate(this);
        }
    }

    /// <summary>
    /// The three listed store types get a confirmation popup first; any other store buys
    /// immediately.
    /// </summary>
    void OnClick()
    {
        switch (PurchaseManager.instance.storeType)
        {
            case eStoreType.TStore:
            case eStoreType.OllehMarket:
            case eStoreType.OZStore:
                PopupNotify();
                break;
            default:
                Buy();
                break;
        }
    }

    void PopupNotify()
    {
        // The current popup is saved before the message box replaces it, so RestorePopup can
        // reopen it on "no"; "yes" calls Buy.
        prevPopup = GUIEventHandler.instance.currentPopup;
        string msg = string.Format(StringTable.instance.GetItem(StringTable.StringId.IAP_Popup_Notify), displayName, priceText);
        UIMessageBox.instance.Begin(Buy, RestorePopup, string.Empty, msg, UIMessageBox.MessageType.YESNO);
    }

    void RestorePopup()
    {
        GUIEventHandler.instance.BeginPopup(prevPopup);
    }

    /// <summary>
    /// An empty item name aborts. Otherwise a waiting box with no callbacks is shown and the
    /// outcome is left to PurchaseManager.
    /// </summary>
    void Buy()
    {
        if (String.IsNullOrEmpty(itemName))
        {
            return;
        }
        string msg = StringTable.instance.GetItem(StringTable.StringId.Shop_InAppPurchase_Waiting);
        UIMessageBox.instance.Begin(null, null, string.Empty, msg, UIMessageBox.MessageType.NONE);
        PurchaseManager.instance.Purchase(itemName);
    }
}
