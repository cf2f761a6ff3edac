/*
 * Once per _updateCycle real-time seconds, optionally unloads unused assets. It then writes counts
 * of loaded objects by type (all, textures, audio clips, meshes, materials, GameObjects,
 * components) into this object's GUIText.
 */
using UnityEngine;

public class DetectLeaks : MonoBehaviour {
	public bool _unloadUnusedAssets;
	public float _updateCycle = 1f;

	protected float _lastUpdateTime = -1f;

	protected void Update() {
		// The -1 start value makes the first frame refresh at once; real time keeps the cycle
		// running even when the time scale is zero.
		if( _lastUpdateTime == -1f || _lastUpdateTime + _updateCycle < Time.realtimeSinceStartup ) {
			_lastUpdateTime = Time.realtimeSinceStartup;

			if( _unloadUnusedAssets ) {
				Resources.UnloadUnusedAssets();
			}

			string text = string.Empty;
			text += "All " + Resources.FindObjectsOfTypeAll( typeof(Object) ).Length + "\n";
			text += "Textures " + Resources.FindObjectsOfTypeAll( typeof( Texture ) ).Length + "\n";
			text += "AudioClips " + Resources.FindObjectsOfTypeAll( typeof( AudioClip ) ).Length + "\n";
			text += "Meshes " + Resources.FindObjectsOfTypeAll( typeof( Mesh ) ).Length + "\n";
			text += "Materials " + Resources.FindObjectsOfTypeAll( typeof( Material ) ).Length + "\n";
			text += "GameObjects " + Resources.FindObjectsOfTypeAll( typeof( GameObject ) ).Length + "\n";
			text += "Components " + Resources.FindObjectsOfTypeAll( typeof( Component ) ).Length + "\n";

			guiText.text = text;
		}
	}
}
