/*
 * Popup summarising a league's prize. When enabled after start, Refresh resolves the league: the
 * leagueID set from outside, or else the league now in play. It then plays that league's mark
 * animation, fills the prize and next-league texts, and spawns one icon per prize item, centred on
 * _IconOffset. OnDisable destroys the icons, so each enable builds them anew.
 */
using System;

using UnityEngine;


public class UIPopupCareer: UIPanel
{
	public PackedSprite	_LeagueMark;
	
	public SpriteText[]	_DescTextPrize;		// 상금
	public SpriteText[]	_DescTextMsg;		// 다음 리그는
	
	public Vector3 _IconOffset;
	
	
	protected string	_LeagueID;
	
	protected GameObject[]	_ItemIcons;
	
	
	
	public string	leagueID
	{ 
		get { return _LeagueID; }
		set { _LeagueID = value; }
	}
	
	
	private LeagueInfo GetLeagueInfo ()
	{
			LeagueInfo	info = null;

			// A null or empty id, or an id that returns no info, falls back to the league
			// manager's current league.
			if (_LeagueID != null && 0 < _LeagueID.Length) {
					info = Constants.instance.GetLeagueInfo (_LeagueID);
			}

			if (info == null) {
					info = GameManager.leagueManager.leagueInfo;
			}

			return info;
	}
	
	private void OnEnable()
	{
		if (!m_started)		return;

		Refresh();
	}
	
	private void OnDisable()
	{
		RemoveItemIcons();
	}
	
	
	public void Refresh()
	{
		LeagueInfo info = GetLeagueInfo();

		if (null != _LeagueMark) {
			_LeagueMark.PlayAnim(info.id);
		}
			
		// prize desc
		String	str = String.Empty;
		str = StringTable.instance.GetItem( StringTable.StringId.WorldSeries_PrizeDesc );
		SetPrizeDescText( string.Format( str, info.prizeMoney ) );
		// continue desc str
		str = StringTable.instance.GetItem( StringTable.StringId.WorldSeries_Continue );
		SetDescText( string.Format( str, info.displayName ) );
		
		
		// item icons
		CreateItemIcons(info.prizeItems);
	}	
	
	
	
	private void SetDescText(string str)
	{
		foreach (SpriteText sprite in _DescTextMsg) {
			sprite.Text = str;	
		}
		
	}
	
	private void SetPrizeDescText(string str)
	{
		foreach (SpriteText sprite in _DescTextPrize) {
			sprite.Text = str;	
		}
		
	}
	
	
	
	private void CreateItemIcons(int[] prizeItems)
	{
		// 목록 생성
		_ItemIcons = new GameObject[prizeItems.Length];
		
		for (int i = 0; i < prizeItems.Length; i++) {
			
			ShopItemInfo	iteminfo = ShopData.instance.GetItemInfo(prizeItems[i]);
		    
			GameObject prefab = iteminfo.GetIconPrefab();
			// An item without an icon prefab leaves a null slot that still counts in the layout,
			// leaving a gap where it would sit.
			if (null == prefab)		continue;
		
			_ItemIcons[i] = CommonAction.CreateGameObjectAndAttach( prefab, gameObject );
			
			UIListItem	listitem = _ItemIcons[i].GetComponent<UIListItem>();
			if (null != listitem) {
				// 비활성화
				listitem.controlIsEnabled = false;
				// 체크상태
				listitem.selected = true;
			}

		}
		
		// 정렬
		float itemWidth = 0f;
		// Width is taken from the first icon only; if that slot is empty, the width is 0 and every
		// icon lands on the same spot.
		if (0 < _ItemIcons.Length && null != _ItemIcons[0]) {
			UIListItem _listitem = _ItemIcons[0].GetComponent<UIListItem>();
			if (null != _listitem) {
				itemWidth = _listitem.width;
			}
		}
		Vector3		iconPosition = _IconOffset;
			
		float		numIcons = (float)_ItemIcons.Length;
		float		iconSpaceWidth = itemWidth * 0.1f;
		float		totalWidth = (numIcons * itemWidth) + ((numIcons - 1f) * iconSpaceWidth);
		// Centring example: 3 icons 100 wide give spacing 10 and a total of 320, so the first x is
		// offset − 110, then offset and offset + 110.
		iconPosition.x += (- totalWidth + itemWidth) * 0.5f;
		
		foreach (GameObject icon in _ItemIcons) {
			if (null != icon) {
				icon.transform.localPosition = iconPosition;
			}
			iconPosition.x += itemWidth + iconSpaceWidth;
		}
		
	}
	
	private void RemoveItemIcons()
	{
		if (_ItemIcons != null) {
			for (int i=0; i<_ItemIcons.Length; i++) {
				CommonAction.SafeDestroy (_ItemIcons [i]);
				// Slots are cleared after destroying, so the array no longer references destroyed
				// objects.
				_ItemIcons [i] = null;
			}
		}
	}
}
