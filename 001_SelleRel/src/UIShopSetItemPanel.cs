/// <summary>
/// Adds nothing; it is a UIShopItemPanel under its own type name.
/// </summary>
public class UIShopSetItemPanel : UIShopItemPanel
{
}
