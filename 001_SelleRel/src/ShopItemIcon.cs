/// <summary>
/// State marks laid over a shop item icon. The values index Constants.shopItemIcon, in the order of
/// UIShopItem.IconState: nothing, owned, worn, not bought, locked.
/// </summary>
public class ShopItemIcon
{
	public enum Type
	{
		None	= 0,
		New		= 1,
		Checked	= 2,
		Grayed	= 3,
		Locked	= 4,
	}
}
