/*
 * Shows or hides its own object by the saved new-notice flag for _EventName, applying it at Start
 * and again on each later enable or Refresh call.
 */
using UnityEngine;

public class ShowHideNewIcon : MonoBehaviour
{
	public string _EventName=string.Empty;
	
	protected GameObject gameObj=null;
	protected bool m_started=false;
	
	void Start(){
		m_started=true;
		Show(IsShow());
	}
	void Awake(){
		gameObj=transform.gameObject;
	}
	void OnEnable(){
		if(false==m_started){
			return;
		}
		Refresh();
	}
	protected virtual bool IsShow(){
		return SaveData.GetNoticeNew(_EventName);
	}
	public void Show(bool show){
		if(gameObj.active==show) { return; }
		gameObj.SetActiveRecursively(show);
	}
	public void Refresh(){
		Show(IsShow());
	}
}
