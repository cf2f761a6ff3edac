/*
 * Skill shop panel built on the item panel. It lists every non-hidden skill as a sorted icon. On
 * selection it updates the skill description and the Buy/Upgrade and Preview buttons, and plays a
 * preview on the player. Buying a level-0 skill buys it outright, while a learned one opens an
 * upgrade popup. Disabling stops the preview and resets the player's reserved actions.
 */
using UnityEngine;

public class UIShopSkillPanel : UIShopItemPanel
{
	public GameObject		_LevelTextPrefab;

	protected UIShopSkillDescUpdater	_skillDesc;
	protected UIButton		_btnPreview;
	protected SpriteTextHelper	_helperBuyBtn;

	protected SkillAttribute		_previewSkill;
	
	public struct LEVELTEXT_INFO
	{
		public GameObject	gameObject;
		public PackedSprite[]	sprites;
		public SpriteText[]	texts;
	};
	
	protected override void Awake ()
	{
		base.Awake ();
		
		_skillDesc = GetComponentInChildren<UIShopSkillDescUpdater>();
		
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach( UIButton btn in buttons )
		{
			// Only the first button whose name contains "Preview" is kept.
			if( btn.name.Contains("Preview") )
			{
				_btnPreview = btn;
				break;
			}
		}
		
		// _btnBuy is found by base.Awake, so the base call must come first.
		if( null != _btnBuy )
		{
			_helperBuyBtn = _btnBuy.GetComponentInChildren<SpriteTextHelper>();
		}
	}
	
	protected override void LateUpdate ()
	{
		if( _lateUpdate )
		{
			// Runs once after the base OnEnable sets _lateUpdate, and refreshes the preview button
			// alongside the buy button.
			UpdateBuyBtn();
			UpdatePreviewBtn();
			
			_lateUpdate = false;
		}
	}
	
	/// <summary>
	/// create all item icon in the item list
	/// </summary>
	protected override void CreateItems()
	{
		if( _created )
		{
			return;
		}
		
		SkillManager manager = GameManager.instance.skillManager;
		
		//create the new set
		SkillAttribute[] sorted = new SkillAttribute[manager._skills.Length];
		// Sorting a copy leaves the manager's own _skills order untouched. Array.Sort relies on
		// SkillAttribute's comparison.
		manager._skills.CopyTo(sorted, 0);
		System.Array.Sort(sorted);

		foreach( SkillAttribute skill in sorted )
		{
			if( skill.hide )	continue;
			
			GameObject prefab = skill.GetIconPrefab();
			if( null == prefab )	continue;
			
			UIListItem container = _ListItems.CreateItem(prefab);
			container.data = skill;
			
			//remove the name of the skill!
			Transform skillName = container.transform.FindChild("STH_SkillName");
			if( null != skillName )
			{
				CommonAction.SafeDestroy(skillName.gameObject);
			}
		}
		
		_created = true;
	}
	
	/// <summary>
	/// updates the buy button
	/// 1. the button is disabled when the skill reaches to maximum level
	/// </summary>
	protected override void UpdateBuyBtn()
	{
		bool enable = false;
		StringTable.StringId strId = StringTable.StringId.Menu_Button_Buy;
		
		if( null != _ListItems.SelectedItem )
		{
			SkillAttribute skill = (SkillAttribute)_ListItems.SelectedItem.data;
			
			int curLv = SaveData.GetSkillLevel(skill.id);
			
			// For example, level 2 of 3 enables the button labelled Upgrade, level 0 keeps Buy,
			// and level 3 hides the button.
			enable = curLv < skill._MaxLevel;
			
			if( 0 < curLv )
			{
				strId = StringTable.StringId.Menu_Button_Upgrade;
			}
		}
		
		if( null != _btnBuy )
		{
			_btnBuy.gameObject.SetActiveRecursively(enable);
			_btnBuy.controlIsEnabled = enable;
		}
		
		// The label is only set while the button is shown.
		if( enable && null != _helperBuyBtn )
		{
			_helperBuyBtn.stringId = strId;
			_helperBuyBtn.Refresh();
		}
	}
	
	protected void UpdatePreviewBtn()
	{
		if( null == _btnPreview )	return;
		
		bool enable = false;
		
		SkillAttribute skill = GetSelectedSkill();
		if( null != skill )
		{
			enable = skill.preview;
		}
		
		_btnPreview.gameObject.SetActiveRecursively(enable);
		_btnPreview.controlIsEnabled = enable;
	}
	
	/// <summary>
	/// Left empty because this panel shows descriptions through _skillDesc in OnSelectShopItem
	/// instead.
	/// </summary>
	public override void UpdateItemProperty(ShopItemInfo itemInfo)
	{
	}

	/// <summary>
	/// in shop skill panel, this is just for refreshing the icon in the list
	/// </summary>
	public override void Refresh()
	{
		// Replaces the base refresh, so the status preview and the description are not rebuilt
		// here.
		RefreshItemIcons();
	}

	/// <summary>
	/// Refreshs the item icons.
	/// </summary>
	public override void RefreshItemIcons ()
	{
		for( int i=0 ; i<_ListItems.Count ; ++i )
		{
			UIListItem item = _ListItems.GetItem(i);
			if( null != item )
			{
				item.Invoke("RefreshItemIcon", 0.0f);
			}
		}
	}
	
	public void UpdateSkillDesc(SkillAttribute skill)
	{
		if( null == _skillDesc )	return;
	
		_skillDesc.Refresh(skill);
	}
	
	public override void Back()
	{
		//off the skill notice now!
		SaveData.SetNoticeNew("Skill", false);
		GUIEventHandler.instance.OnShopItemBack();
	}
	
	public override void OnSelectShopItem()
	{
		//update the item description
		SkillAttribute skill = GetSelectedSkill();
		UpdateSkillDesc(skill);

		UpdateBuyBtn();
		UpdatePreviewBtn();
		
		PlayPreview(skill);
	}
	
	public void OnBuyBtn()
	{
		SkillAttribute skill = GetSelectedSkill();
		
		if( null == skill )
		{
			return;
		}

		int	curLv	 = SaveData.GetSkillLevel(skill.id);
		// A skill at level 0 is bought directly. Any learned level goes through the upgrade popup.
		if( 0 == curLv )
		{
			GameManager.instance.BuySkill(skill.id);
		}
		else
		{
			//show the game event
			GUIEventHandler.instance.PopupSkillUpgrade(skill);
		}
	}
	
	public void OnPreviewBtn()
	{
		SkillAttribute skill = GetSelectedSkill();
		
		if( null == skill )
		{
			return;
		}
		GameManager.instance.skillManager.Preview(skill);
	}
	
	protected SkillAttribute GetSelectedSkill()
	{
		if( null == _ListItems.SelectedItem )
		{
			return null;
		}
		
		return (SkillAttribute)_ListItems.SelectedItem.data;
	}
	
	protected override void OnEnable()
	{
		if( !m_started )
		{
			return;
		}
		
		// base.OnEnable resets the scroll and selection, calls this Refresh and arms the
		// LateUpdate button refresh.
		base.OnEnable();
		
		if( null != _status )
		{
			_status.Reset();
			_status.Refresh();
		}
		
		//keep the skill icon arrangement.
		_ListItems.SetSelectedItem(-1);
	}
	
	protected override void OnDisable()
	{
		if( !m_started )
		{
			return;
		}
		
		// Replaces the base OnDisable entirely, so item icons are not removed and the player is
		// restored by StopPreview.
		StopPreview();
		CommonAction.SafeDestroy(_effect);
	}
	
	protected void PlayPreview(SkillAttribute skill)
	{
		Athlete player = GameManager.instance.player;
		
		//if it's the same, keep playing the previous one!
		if( _previewSkill == skill && 0 < player.reservedActionCount)
		{
			return;
		}
		
		// A different skill, or the same one whose reserved actions have run out, restarts: queued
		// actions are cleared and the player relaxes before the preview.
		player.ResetReservedActions();
		player.Relax(true);
			
		GameManager.instance.skillManager.Preview(skill);

		_previewSkill = skill;
	}
	
	protected void StopPreview()
	{
		Athlete player = GameManager.instance.player;
		
		player.ResetReservedActions();
		// Restores the player to a single action and turns forced actions off after a preview.
		player.maxActionCount = 1;
		player.Relax(true);
		player.EnableForceAction(false);
		_previewSkill = null;
	}
	
	public override void OnPurchaseSuccess()
	{
		base.OnPurchaseSuccess();

		//skill desc update
		SkillAttribute skill = GetSelectedSkill();
		UpdateSkillDesc(skill);
		
		UpdateBuyBtn();
		
		//when the item is purchased, we need to refresh the icon
		//because the mywear info is chaged.
		RefreshItemIcons();
	}
}
