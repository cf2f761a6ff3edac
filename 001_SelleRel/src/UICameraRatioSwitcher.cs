/*
 * Fits the camera to the screen's aspect ratio. Awake fills a table from the inspector entries,
 * keyed by ratio. Start classifies the screen as 3:2, 4:3, 16:10 or unknown. The matching entry
 * sets this camera's orthographic size, the main camera's viewport rect and optional top and
 * bottom bars, which OnGUI draws with the cover texture. Without a matching entry nothing changes.
 */
using UnityEngine;
using System.Collections.Generic;



public class UICameraRatioSwitcher : MonoBehaviour {
	[System.Serializable]
		public class RatioSize {
		public string  name = string.Empty;
		public eResolutionRatioType ratio = eResolutionRatioType.Ratio4x3;
		public float cameraSize = 100;
		public Rect cameraRect = new Rect(0, 0, 1, 1);
		public bool cover = true;
		public float coverSize;
	}

	public enum eResolutionRatioType {
		RatioUnknown = 0,
		Ratio3x2,
		Ratio4x3,
		Ratio16x10,
	}

	public RatioSize[] _sizes;
	public Texture _coverTexture;
	public Texture coverTexture { get {return _coverTexture;}}
	protected Camera 		_camera;
	protected bool		 	_cover = false;
	protected RatioSize 	_current;
	protected Rect[]	 	_coverRect;
	protected Dictionary<eResolutionRatioType, RatioSize> _table = new Dictionary<eResolutionRatioType, RatioSize>();

	void Start() {
		Refresh();
	}

	void Awake() {
		_camera = gameObject.GetComponent<Camera>();
		foreach (RatioSize r in _sizes) {
			// Each ratio may appear only once in _sizes, because a duplicate makes Dictionary.Add
			// throw.
			_table.Add(r.ratio, r);
		}
	}

	//==================================================
	// Cover
	//==================================================

	void OnGUI() {
		if (!_cover) return;
		foreach (Rect r in _coverRect) {
			GUI.DrawTexture(r, coverTexture, ScaleMode.StretchToFill, false);
		}
	}

	//==================================================
	// Camera Size
	//==================================================

	protected eResolutionRatioType GetRatioType(float width, float height) {
		float r = width / height;
		// A ratio within 0.02 of a target matches: 1024x768 gives 1.333 (4:3), 1280x800 gives 1.6
		// (16:10), and 1920x1080 at 1.778 is unknown.
		if (Mathf.Abs(r - (4.0f / 3.0f)) <= 0.02f) return eResolutionRatioType.Ratio4x3;
		else if (Mathf.Abs(r - (3.0f / 2.0f)) <= 0.02f) return eResolutionRatioType.Ratio3x2;
		else if (Mathf.Abs(r - (16.0f / 10.0f)) <= 0.02f) return eResolutionRatioType.Ratio16x10;
		else return eResolutionRatioType.RatioUnknown;
	}

	void Refresh() {
		float currentWidth = Screen.width;
		float currentHeight = Screen.height;

		eResolutionRatioType type = GetRatioType(currentWidth, currentHeight);
		if (!_table.ContainsKey(type)) {
			return;
		}

		RatioSize size = _table[type];

		_camera.orthographicSize = size.cameraSize;

		_cover = size.cover;
		if (_cover) {
			// coverSize is a fraction of screen height; for example, 0.1 on a 768-pixel screen
			// gives 76.8-pixel bars, the lower one starting at 768 - 76.8 + 1 = 692.2.
			float newSize = size.coverSize * currentHeight;
			_coverRect = new Rect[2];
			_coverRect[0] = new Rect(0, 0, currentWidth + 1.0f, newSize);
			_coverRect[1] = new Rect(0, currentHeight - newSize + 1.0f, currentWidth + 1.0f, newSize);
		}

		Camera.main.rect = size.cameraRect;
	}
}
