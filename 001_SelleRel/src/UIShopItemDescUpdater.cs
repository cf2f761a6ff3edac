/*
 * Fills the name, coin icon, price and description of a shop item detail view, either from a
 * ShopItemInfo or from raw strings. Start finds the four child components by substrings of child
 * names and saves two price positions: the original one, and one aligned with the description's x.
 * It then clears everything. Each Refresh puts the price at one of those positions and picks a
 * coin animation by whether the item can be bought.
 */
using UnityEngine;

[AddComponentMenu("Updater/Item Desc")]
public class UIShopItemDescUpdater : MonoBehaviour
{
	protected SpriteText _name;
	protected PackedSprite _coin;
	protected SpriteText _price;
	protected SpriteText _desc;

	protected Vector3 _pricePos;	// save the original position.
	protected Vector3 _priceAlterPos;

	protected void Start()
	{
		Transform tr = this.transform;
		// Each child is tested in the order Name, Coco, Desc, Price and taken by its first match.
		// If several children match one substring, the last one wins.
		for (int i = 0; i < tr.GetChildCount(); ++i) {
			Transform child = tr.GetChild(i);
			if (child.name.Contains("Name")) {
				_name = child.GetComponent<SpriteText>();
				continue;
			}
			if (child.name.Contains("Coco")) {
				_coin = child.GetComponent<PackedSprite>();
				continue;
			}
			if (child.name.Contains("Desc")) {
				_desc = child.GetComponent<SpriteText>();
				continue;
			}
			if (child.name.Contains("Price")) {
				_price = child.GetComponent<SpriteText>();
				continue;
			}
		}

		// The alternate position keeps the price's y and z but takes the description's x. It is
		// computed only when both children exist.
		if (null != _price && null != _desc) {
			_pricePos = _price.transform.localPosition;
			_priceAlterPos = _pricePos;
			_priceAlterPos.x = _desc.transform.localPosition.x;
		}

		Reset();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public virtual void Refresh(UIListItem item)
	{
		ShopItemInfo info = (ShopItemInfo)item.data;
		Refresh (info);
	}

	public virtual void Reset()
	{
		if (null != _name) {
			_name.Text = string.Empty;
		}

		// set icon type
		if (null != _coin) {
			// Animation 2 is the one GetCoinAnimIndex uses for items that cannot be bought.
			_coin.PlayAnim(2/*no_use*/);
		}
		if (null != _price) {
			_price.Text = string.Empty;
		}
		if (null != _desc) {
			_desc.Text = string.Empty;
		}
	}

	public void Refresh(string name, string price, bool purchasable, bool coco, string desc)
	{
		if (null != _name) {
			_name.Text = name;
		}

		if (null != _coin) {
			_coin.PlayAnim(GetCoinAnimIndex(purchasable, coco));
		}
		if (null != _price) {
			// Both branches set the same text; only the position differs.
			if (purchasable) {
				_price.Text = price;
				_price.transform.localPosition = _pricePos;
			}
			else {
				_price.Text = price;
				_price.transform.localPosition = _priceAlterPos;
			}
		}
		if (null != _desc) {
			_desc.Text = desc;
		}
	}

	public void Refresh(ShopItemInfo item)
	{
		if (item == null) {
			Reset();
			return;
		}

		if (null != _name) {
			_name.Text = item.displayName;
		}

		// set icon type
		if (null != _coin) {
			_coin.PlayAnim(GetCoinAnimIndex(item));
		}

		if (null != _price) {
			_price.Text = item.priceText;
			// Set-only items are treated as not purchasable here and in GetCoinAnimIndex.
			if (item.purchasable && !item.setOnly) {
				_price.transform.localPosition = _pricePos;
			}
			else {
				_price.transform.localPosition = _priceAlterPos;
			}
		}

		if (null != _desc) {
			_desc.Text = item.desc;
		}
	}

	/// <summary>
	/// Not purchasable gives 2; purchasable gives 1 when coco is true and 0 otherwise. Example:
	/// purchasable true and coco false gives 0.
	/// </summary>
	protected int GetCoinAnimIndex(bool purchasable, bool coco)
	{
		if (! purchasable) {
			return 2;
		}
		return coco ? 1 : 0;
	}

	protected int GetCoinAnimIndex(ShopItemInfo item)
	{
		bool purchasable = (item.purchasable && !item.setOnly);
		// The item's cash flag stands in for coco.
		return GetCoinAnimIndex(purchasable, item.cash);
	}
}
