/*
 * Shop button for a booster item identified by _BoostType and _ItemID. On the first Update after
 * the button has started, it looks the item up in ShopData and fills the price and name text
 * roots. On the invoke event it asks GameManager to buy that item. It sets the control state from
 * pointer events itself before base.OnInput runs.
 */
using UnityEngine;

public class UIBuyItemButton : UIButton
{
    public eBoosterType _BoostType;
    public int _ItemID;
    public GameObject _NameTextRoot;
    public GameObject _PriceTextRoot;

    protected ShopItemInfo item;
    /// <summary>
    /// Set after the first lookup attempt whether or not it found anything, so a missing ShopData
    /// or item is never looked up again and item stays null.
    /// </summary>
    protected bool _updated;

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
        if (!m_started) { return; }

        if (!_updated)
        {
            if (null != ShopData.instance)
            {
                item = ShopData.instance.GetItemInfo(_BoostType, _ItemID);
                // If the item is not found, the text roots keep whatever text they already had.
                if (item != null)
                {
                    UpdateText(_PriceTextRoot, item.priceText);
                    UpdateText(_NameTextRoot, item.displayName);
                }
            }

            _updated = true;
        }
    }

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

        // With repeat on, an active button asks GameManager to buy on every input while it is
        // held, not only on the invoke event.
        if ((repeat && m_ctrlState == UIButton.CONTROL_STATE.ACTIVE) || ptr.evt == whenToInvoke)
        {
            if (ptr.evt == whenToInvoke && soundOnClick != null)
            {
                soundOnClick.PlayOneShot(soundOnClick.clip);
            }

            // No buy request is made while item is null, but changeDelegate still fires.
            if (item != null)
            {
                GameManager.instance.BuyItem(_BoostType, item);
            }

            if (changeDelegate != null)
                changeDelegate(this);
        }
    }
}
