/*
 * A row of the achievement list: Start finds the child texts whose names contain "Name" or "Rate",
 * and UpdateName and UpdateRate fill them from the row's AchievementData according to the saved
 * completion flag.
 */
using UnityEngine;

public class UIAchievementListItem : UIListItem
{
	protected SpriteText _textName=null;
	protected SpriteText _textRate=null;
	
	protected override void Start()
	{
		if(m_started) { return; }
		base.Start();

		SpriteText [] texts=GetComponentsInChildren<SpriteText>();
		foreach(SpriteText text in texts) {
			// Because of the else, a child whose name holds both words becomes the name text only.
			if(0<=text.name.IndexOf("Name")) {
				_textName=text;
			}
			else if(0<=text.name.IndexOf("Rate")) {
				_textRate=text;
			}
		}
	}
	
	/// <summary>
	/// The list panel calls this and UpdateRate by name through Invoke on each of its later
	/// enables.
	/// </summary>
	void UpdateName()
	{
		if(null==data) { return; }
		AchievementData achieve=(AchievementData)data;
		bool isComplete=SaveData.GetAchievementComplete(achieve._id);
		// A completed achievement uses the complete format, an open one the plain list format.
		StringTable.StringId strId=(true==isComplete) ? StringTable.StringId.Menu_AchievementListNameComplete : StringTable.StringId.Menu_AchievementListName;
		string format=StringTable.instance.GetItem(strId);
		_textName.Text=string.Format(format, achieve.name);
	}
	void UpdateRate() {
		if(null==data) { return; }
		AchievementData achieve=(AchievementData)data;
		bool isComplete=SaveData.GetAchievementComplete(achieve._id);
		StringTable.StringId strId=(true==isComplete) ? StringTable.StringId.Menu_AchievementListRateComplete : StringTable.StringId.Menu_AchievementListRate;
		string format=StringTable.instance.GetItem(strId);
		// The percent is rounded up, so 12.1 shows as 13.
		_textRate.Text=string.Format(format, Mathf.CeilToInt(achieve.percentComplete));
	}
}
