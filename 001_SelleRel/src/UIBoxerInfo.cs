/*
 * Fills a panel with the name and five stats of the player's or the enemy's athlete, chosen by
 * _Target, on each enable or Refresh call; each stat shows as a number and as a gauge that fills
 * from 0 over the duration.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Boxer Info")]
public class UIBoxerInfo : MonoBehaviour
{
	public enum TargetType { PLAYER, ENEMY }
	public TargetType _Target=TargetType.PLAYER;
	public float _Duration=0.0f;
	public bool _ApplyItems=true;
	
	public Transform _StatTM=null;
	protected Transform _TM=null;
	
	public float duration {
		get { return _Duration; }
	}
	public Transform statTM {
		get { return _StatTM; }
	}
	
	void OnEnable(){
		Refresh();
	}
	public void Awake()
	{
		_TM=transform;
	}
	public void Refresh()
	{
		Athlete boxer=GetBoxer();
		// With no GameManager or no athlete on that side, the panel keeps its old texts.
		if(null==boxer) { return; }
		
		GUIEventHandler.SetPanelText(_TM, "Data_Name", boxer.name);
		// The name goes under this object's own transform; the stat lines are written only when a
		// stat root is assigned.
		if(null!=statTM) {
			StatUpgradeInfo stat=boxer.upgrades;
			GUIEventHandler.SetPanelText(statTM, "3DText_Health/Data_Health", stat.health.ToString());
			// Each stat is scaled by 0.01 for the gauge, so a health of 75 fills it to 0.75.
			GUIEventHandler.SetPanelProgressValue(statTM, "3DText_Health/Guage_Health", 0.0f, stat.health*0.01f, 0.0f, duration);
			GUIEventHandler.SetPanelText(statTM, "3DText_Stamina/Data_Stamina", stat.stamina.ToString());
			GUIEventHandler.SetPanelProgressValue(statTM, "3DText_Stamina/Guage_Stamina", 0.0f, stat.stamina*0.01f, 0.0f, duration);
			GUIEventHandler.SetPanelText(statTM, "3DText_Power_Jab/Data_Jab", stat.jab.ToString());
			GUIEventHandler.SetPanelProgressValue(statTM, "3DText_Power_Jab/Guage_Jab", 0.0f, stat.jab*0.01f, 0.0f, duration);
			GUIEventHandler.SetPanelText(statTM, "3DText_Power_Hook/Data_Hook", stat.hook.ToString());
			GUIEventHandler.SetPanelProgressValue(statTM, "3DText_Power_Hook/Guage_Hook", 0.0f, stat.hook*0.01f, 0.0f, duration);
			GUIEventHandler.SetPanelText(statTM, "3DText_Power_Uppercut/Data_Uppercut", stat.uppercut.ToString());
			GUIEventHandler.SetPanelProgressValue(statTM, "3DText_Power_Uppercut/Guage_Uppercut", 0.0f, stat.uppercut*0.01f, 0.0f, duration);
		}
	}
	Athlete GetBoxer() {
		if(null==GameManager.instance) { return null; }
		
		switch(_Target) {
		case TargetType.PLAYER: return GameManager.instance.player;
		case TargetType.ENEMY: return GameManager.instance.enemy;
		}
		
		return null;
	}
}
