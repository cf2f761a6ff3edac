/*
 * Swaps the renderer's main texture to a named texture for a limited time, then restores the
 * original. Start builds a lookup from the inspector list, skipping entries with an empty name or
 * no texture, and disables the component. Play switches the texture and enables Update, which
 * counts down and calls Restore.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TextureChangerParam {
	public string 			name;
	public Texture			texture;
}

public class TextureChanger : MonoBehaviour {
	public TextureChangerParam[]								_animations;
	protected Dictionary<string, Texture> 		_sorted = new Dictionary<string, Texture>();
	
	protected string				_current = string.Empty;
	protected Material 				_material;
	protected Texture 				_restore;

	protected float					_LeftTime = 0.0f;

	// Use this for initialization
	void Start () {
		foreach (TextureChangerParam param in _animations) {
			if (param.name.Length == 0 || null == param.texture)
				continue;

			// Keys are stored lower-cased, and a repeated name throws here.
			_sorted.Add(param.name.ToLower(), param.texture);
		}

		enabled = false;
	}

	void Update () {
		_LeftTime -= Time.deltaTime;
		if (_LeftTime > 0.0f)
			return;

		Restore();
	}

	public void Play(string name, float duration) {
		if (false == _sorted.ContainsKey(name)) return;

		// Playing the name already shown only resets the timer.
		if (_current == name) {
			_LeftTime = duration;
			return;
		}
		// Backup captures the texture only while none is saved, so chained plays restore the
		// texture from before the first swap.
		Backup();

		_material.mainTexture = _sorted[name];
		_current = name;
		_LeftTime = duration;
		enabled = true;
	}

	public void Backup() {
		if (null == _material) {
			_material	= gameObject.renderer.material;
		}

		if (null == _restore) {
			_restore		= _material.mainTexture;
		}
	}

	public void Restore() {
		if (null == _material || null == _restore)
			return;
			
		_material.mainTexture 	= _restore;
		enabled					= false;
		_LeftTime				= 0.0f;
		_current 				= string.Empty;
		_restore				= null;
	}
}
