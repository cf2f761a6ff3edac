/*
 * Adds a finals effect, found by the "Finals" tag and attached to this panel, when the panel is
 * enabled after its start during a championship, and destroys it again on disable.
 */
using UnityEngine;

public class UICareerMatchReadyPanel : UIPanel
{
	protected GameObject _effectFinals=null;
	
	protected void OnEnable()
	{
		if(!m_started) { return; }
		
		if(!GameManager.leagueManager.isChampionship) {
			Debug.Log("No Championship");
			return;
		}
		// Checking for an existing effect keeps repeated enables from adding a second one.
		if(null==_effectFinals) {
			CreateFinalEffect();
		}
	}
	void CreateFinalEffect() {
		GameObject prefab=(GameObject)ResourceManager.instance.FindResourceWithTag("Finals");
		if(null==prefab) {
			Debug.LogError("No League Finals Effect");
			return;
		}
		
		_effectFinals=CommonAction.CreateGameObjectAndAttach(prefab, gameObject);
		if(null==_effectFinals) {
			Debug.LogError("Failed to create Finals Effect");
			return;
		}
	}
	protected void OnDisable() {
		if(null==_effectFinals) { return; }
		_effectFinals.SetActiveRecursively(false);
		CommonAction.SafeDestroy(_effectFinals);
		_effectFinals=null;
	}
}
