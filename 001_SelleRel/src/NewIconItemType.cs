using UnityEngine;

/// <summary>
/// Shows the new-item icon while the shop has new items of _type.
/// </summary>
public class NewIconItemType : ShowHideNewIcon
{
	public ShopItemInfo.ItemType _type;

	protected override bool IsShow()
	{
		return ShopData.instance.HasNewItem(_type);
	}
}
