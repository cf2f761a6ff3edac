/*
 * Shows details of one achievement in a popup. Begin stores the data, marks it dirty and opens the
 * popup. The next Update fills the name, reward, description and progress texts once and skips any
 * text field left unassigned.
 */
using UnityEngine;

public class UIPopupAchievementInfo : UIPanel
{
	public SpriteText	_name;
	public SpriteText	_reward;
	public SpriteText	_desc;	
   	public SpriteText	_complete;
	public PackedSprite	_coin;
	
	protected AchievementData _achievement;
	protected bool	dirty = false;
	
	public void Begin(AchievementData achievement)
	{
		_achievement = achievement;
		dirty = true;
		GUIEventHandler.instance.BeginPopup(this);
	}
	
	private void Update()
	{
		if (!dirty)		return;
		
		UpdateName();
		UpdateReward();
		UpdateDesc();
		UpdateComplete();
		
		dirty = false;
	}
	
	private void UpdateName()
	{
		if (null == _name)		return;
		
		string str = StringTable.instance.GetItem(StringTable.StringId.Menu_PopUp_AchievementMissionNameData);
		string text = string.Format(str, _achievement.name);
		_name.Text = text;
	}
	
	private void UpdateReward()
	{
		if (null == _reward)		return;

		// Uses the generic reward format unless the reward type is Cash or Item, which each have
		// their own string.
		StringTable.StringId strId = StringTable.StringId.Menu_PopUp_AchievementMissionReward;
		switch (_achievement.rewardType) {
		case AchievementData.eRewardType.Cash:		strId = StringTable.StringId.Menu_PopUp_AchievementMissionRewardCash;	break;
		case AchievementData.eRewardType.Item:		strId = StringTable.StringId.Menu_PopUp_AchievementMissionRewardItem;	break;
		}

		string str = StringTable.instance.GetItem(strId);
		string text = string.Format(str, _achievement.rewardText);
		
		_reward.Text = text;
		
		if (null != _coin) {
			// The coin sprite's animation index is the reward type's enum value, so the animation
			// order must follow that enum.
			_coin.PlayAnim((int)_achievement.rewardType);
		}
	}
	
	private void UpdateDesc()
	{
		if (null == _desc)		return;
		
		_desc.Text = StringTable.instance.GetItem(_achievement.descID);
	}
	
	private void UpdateComplete()
	{
		if (null == _complete)		return;
		
		string format = StringTable.instance.GetItem(StringTable.StringId.Menu_PopUp_AchievementMissionRate);
		// Progress fills placeholder {0} with cur and {1} with count, for example 3 and 10.
		string text = string.Format(format, _achievement.cur, _achievement.count);
		_complete.Text = text;
	}
	
	private void Close()
	{
		GUIEventHandler.instance.EndPopup();
	}
}
