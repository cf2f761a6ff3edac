/*
 * Captures one frame from a child camera into an image file. Awake finds and disables the camera.
 * Save activates the object, gives the camera a temporary 256x256 render texture and renders once.
 * OnPostRender reads that frame into an RGB24 texture, writes it to TextureUtil.tempCacheFilePath
 * and notifies GUIEventHandler. The next Update then disables the camera, releases the texture and
 * deactivates the object.
 */
using UnityEngine;

public class CustomFaceCamera : MonoBehaviour {
	protected string _filename;
	protected Camera _camera;
	
	public int	size = 256;
	
	protected bool _saved;
	public void Save(string filename) {
		gameObject.SetActiveRecursively(true);
		_filename = filename;
		if(_camera) {
			_camera.enabled = true;
			_camera.targetTexture = RenderTexture.GetTemporary(256, 256, 32);
			_saved = false;
			_camera.Render();
		}
		else {
			Debug.Log("No Camera, Fuck!");
		}
	}
	
	void Awake() {
		if(null == gameObject) { return; }
		
		_camera = gameObject.GetComponentInChildren<Camera>();
		if(null == _camera) { return; }
		_camera.enabled = false;
	}
	
	void Update() {
		// Deactivating the object stops Update, so the temporary texture is released once per
		// Save.
		if(!_saved) { return; }
		_camera.enabled = false;		
		RenderTexture.ReleaseTemporary(_camera.targetTexture);
		gameObject.SetActiveRecursively(false);
	}
	
	void OnPostRender() {
		if(_saved) { return; }
		
		if(null == _camera) {
			Debug.Log("CustomFaceCamera : We don't have the camera");		
			return;
		}
		RenderTexture rt = _camera.targetTexture;
		if (null == rt) {
			Debug.Log("CustomFaceCamera : No Target Texture");
			return;
		}
		
		Texture2D txtr = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
		
		txtr.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		txtr.Apply();
		TextureUtil.Save(txtr, TextureUtil.tempCacheFilePath);
		
		Destroy(txtr);
		
		_saved = true;
		
		GUIEventHandler.instance.OnRegisterPreviewOK();
	}
}
