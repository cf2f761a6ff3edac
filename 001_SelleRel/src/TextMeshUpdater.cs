/*
 * Base for components that write one string from the overridable GetMeshTextString into every
 * TextMesh on the same object.
 */
using UnityEngine;

public class TextMeshUpdater : MonoBehaviour
{
	protected bool m_started=false;
	
	protected TextMesh[] m_meshes=null;
	
	void Start(){
		if(null!=gameObject) {
			m_meshes=gameObject.GetComponents<TextMesh>();
		}
	}
	void OnEnable(){
		// The first enable comes before Start has found the meshes, so only later enables refresh
		// the text and then call the SetCurrentUpdater hook.
		if(false==m_started){
			m_started=true;
			return;
		}
		Refresh();
		SetCurrentUpdater();
	}
	public void Refresh(){
		if(null==m_meshes || 0==m_meshes.Length) {
			return;
		}
		string text=GetMeshTextString();
		foreach(TextMesh mesh in m_meshes) {
			mesh.text=text;
		}
	}
	protected virtual string GetMeshTextString() { return string.Empty;	}
	protected virtual void SetCurrentUpdater() {}
}
