/*
 * Fills a shop description for a skill from its saved level. It shows the name with its level,
 * then either the cost of the next level with a coin animation or a max-level label, and then the
 * description text. A null skill resets the fields.
 */
using UnityEngine;

[AddComponentMenu("Updater/Skill Desc")]
public class UIShopSkillDescUpdater : UIShopItemDescUpdater
{
	public override void Reset ()
	{
		base.Reset ();
		
		UpdateRequires(null);
	}

	public override void Refresh (UIListItem item)
	{
		SkillAttribute skill	= null;
		if( null != item && null != item.data )
		{
			// Item data is cast directly, so it must be a SkillAttribute.
			skill = (SkillAttribute)item.data;
		}
		Refresh(skill);
	}

	public void Refresh(SkillAttribute skill)
	{
		if( null==skill )
		{
			Reset();
			return;
		}
		
		int curLv = SaveData.GetSkillLevel(skill.id);
		
		UpdateName(skill);
		
		//the next level is for refund
		if( curLv < skill.maxLevel )
		{
			// Below the maximum level, the coin shows and the price is GetCost(curLv) at its
			// normal position. At the maximum, the coin hides and the label moves to the alternate
			// position.
			if( null != _coin )
			{
				_coin.Hide(false);
				_coin.PlayAnim(GetCoinAnimIndex(true, skill.coco));
			}
			if( null != _price )
			{
				_price.Text = skill.GetCost(curLv).ToString();
				_price.transform.localPosition = _pricePos;
			}
		}
		else
		{
			if( null != _coin )
			{
				_coin.Hide(true);
			}
			if( null != _price )
			{
				_price.Text = StringTable.instance.GetItem(StringTable.StringId.Shop_Skill_MaxLevel);
				_price.transform.localPosition = _priceAlterPos;
			}
		}
		
		if( null != _desc )
		{
			_desc.Text = skill.GetSkillDescString( curLv );
		}
	}
	
	protected void UpdateName(SkillAttribute skill)
	{
		string desc = string.Empty;
		
		if( null != skill )
		{
			int curLv = SaveData.GetSkillLevel(skill.id);
			desc = GameEventHandler.GetSkillNameString(skill.displayName, curLv, skill.maxLevel	);
		}
		
		if( null != _name )
		{
			_name.Text = desc;
		}
	}
	
	protected void UpdateRequires(SkillAttribute skill)
	{
		string	requires = string.Empty;
		int		requiredCount = 0;
		int		eachValue = 0;
		
		if( null != skill )
		{
			int curLv = SaveData.GetSkillLevel(skill.id);
			StatUpgradeInfo reqInfo = skill.GetRequireStatus(curLv);
			//each status equal or more than 
			if( null != reqInfo )
			{
				// Walks every stat type from HEALTH up to but not including TOTAL_COUNT and lists each one
				// with a value above zero.
				for( StatUpgradeInfo.Type i=StatUpgradeInfo.Type.HEALTH ; i<StatUpgradeInfo.Type.TOTAL_COUNT ; ++i )
				{
					eachValue = reqInfo.GetValue(i);
					if( 0 < eachValue )
					{
						// The first listed stat gets the prefix and later ones a comma. For
						// example, HEALTH at 3 starts the text as "Required : HEALTH3".
						if( requires.Length == 0 )
							requires += string.Format("Required : {0}{1}", i.ToString(), eachValue);
						else
							requires += string.Format(",{0}{1}", i.ToString(), eachValue);
						
						requiredCount++;
					}
				}
			}
		}
		
		//each status equals or more than 
		if( requiredCount == 0 )
		{
			// No stat above zero gives "Required : None".
			requires = string.Format("Required : None");
		}
		else if( requiredCount == (int)StatUpgradeInfo.Type.TOTAL_COUNT )
		{
			// When every stat type is required, the text collapses to "All" plus the value read
			// last.
			requires = string.Format("Required : All{0}", eachValue);	
		}
	}
}
