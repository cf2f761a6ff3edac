/*
 * Describes what unlocks a boxer: defeating a named opponent and owning a set of shop items. Check
 * tests a defeated name against it, and ToString builds the localized description shown to the
 * player.
 */
using UnityEngine;

[System.Serializable]
public class BoxerUnlockCondition
{
    public string               defeat = null;
    public int[]                items = null;

    public bool Check(string name)
    {
        // The name must match defeat ignoring case and every listed item must be purchased; an
        // empty item list needs only the name.
        if (name.Equals(defeat, System.StringComparison.CurrentCultureIgnoreCase) == false)
        {
            return false;
        }

        foreach (int item in items)
        {
            if (SaveData.IsItemPurchased(item) == false)
            {
                return false;
            }
        }
        return true;
    }

    public override string ToString()
    {
        string message = string.Empty;
        if (defeat.Length == 0)
        {
            return message;
        }

        if (items == null || items.Length == 0)
        {
            string format = StringTable.instance.GetItem(StringTable.StringId.Exhibition_UnlockCondition_Desc);
            message = string.Format(format, defeat);
        }
        else
        {
            string format = StringTable.instance.GetItem(StringTable.StringId.Exhibition_UnlockCondition_ItemDesc);
            message = string.Format(format, defeat);

            ShopData shop = ShopData.instance;
            if (null != shop)
            {
                foreach (int item in items)
                {
                    ShopItemInfo itemInfo = shop.GetItemInfo(item);
                    if (null == itemInfo)
                    {
                        continue;
                    }

                    // Item names are appended after the formatted text, each followed by a space;
                    // ids the shop doesn't know are skipped.
                    message += string.Format("{0} ", itemInfo.referenceName);
                }
            }
        }
        return message;
    }
}
