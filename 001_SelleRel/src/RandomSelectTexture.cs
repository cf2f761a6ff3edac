/*
 * Shows one region of the material's main texture, picked at random by weight.
 */
using UnityEngine;

public class RandomSelectTexture : MonoBehaviour {
	public Rect[] _textureRects;
	public float[] _selectPercentages;

	// Use this for initialization
	void Start () {
		Renderer renderer = this.renderer;
		Material mat = null;
		if( renderer ) {
			mat = renderer.material;
		}
		if( mat == null ) {
			return;
		}

		float rand = Random.value;
		// Weights are fractions tried in order. With 0.5, 0.3, 0.2 and a roll of 0.7, index 0
		// fails, 0.2 remains and index 1 is chosen.
		for( int i=0; i < _selectPercentages.Length; ++i ) {
			float p = _selectPercentages[ i ];
			if( rand <= p ) {
				if( _textureRects.Length > i ) {
					float width = mat.mainTexture.width;
					float height = mat.mainTexture.height;

					Rect rc = _textureRects[ i ];
					// Rect y counts down from the top in pixels, while the UV offset counts up
					// from the bottom.
					mat.mainTextureOffset = new Vector2( rc.x / width, 1f - (rc.y + rc.height) / height ); 
					mat.mainTextureScale = new Vector2( rc.width / width, rc.height / height ); 
					
					
				}

				break;
			}
			rand -= p;
		}
	}
}
