/*
 * Builds one scroll list row per achievement on Init and, on each later enable, refreshes every
 * row's texts and the completed-of-total line; selecting a row opens that achievement's
 * description popup.
 */
using UnityEngine;
using System;

public class UIAchievementListPanel : UIPanel {
	public UIScrollList _list;
	public GameObject _prefab;
	public SpriteText[] _textCompleteTotal;
	
	public UIScrollList scrollList {
		get { return _list; }
	}
	protected override void Init ()
	{
		base.Init ();
		if(null==_list) { return; }
		
		AchievementData[] datas=Constants.instance.achievements;
		
		// Sorting a copy leaves the Constants array in its own order.
		AchievementData[] copies=new AchievementData[datas.Length];
		datas.CopyTo(copies, 0);
		
		// The order comes from AchievementData's own comparison.
		Array.Sort(copies);
		foreach(AchievementData data in copies) {
			UIListItem item=_list.CreateItem(_prefab);
			item.data=data;
		}
	}
	
	void UpdateCompleteTotal(){
		string format=StringTable.instance.GetItem(StringTable.StringId.Menu_AchievementRate);
		
		int complete=GameManager.instance.achievementManager.GetNumCompleteTotal();
		int total=Constants.instance.achievements.Length;
		
		// With 3 of 20 completed, the format's {0} and {1} get 3 and 20.
		string str=string.Format(format, complete, total);
		
		foreach(SpriteText text in _textCompleteTotal) {
			text.Text=str;
		}
	}
	
	void UpdateListItems(){
		for(int i=0; i<_list.Count; i++) {
			UIListItem item=_list.GetItem(i);
			if(null==item) { continue; }
			// Invoke reaches the rows' private update methods by name, and with a 0 delay they run
			// later rather than within this loop.
			item.Invoke("UpdateName", 0.0f);
			item.Invoke("UpdateRate", 0.0f);
		}
	}
	void OnEnable(){
		if(false==m_started) { return; }
		
		UpdateListItems();
		UpdateCompleteTotal();
	}
	public void OnSelectListItem()
	{
		UIListItem item=_list.SelectedItem;
		if(null==item || null==item.data) { return; }
		GUIEventHandler.instance.PopupAchievementDesc(item.data as AchievementData);
	}
}
