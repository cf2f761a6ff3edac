/*
 * Builds a trail of particle objects that follow this object with a delay. Start creates the
 * particles at the current position, with scales falling from 1 to 0.3 along the trail. Every
 * _particleInterval seconds each particle moves to where the one ahead of it was, and the first
 * takes this object's position. Disabling destroys the particles and enabling builds them again.
 */
using UnityEngine;
using System.Collections;

public class TrailEffect : MonoBehaviour {
	
	public int _particleCount;
	public GameObject _particlePrefab;
	public float _particleInterval;

	protected GameObject _gameObj;
	protected Transform _tm;
	
	protected ArrayList _particles = new ArrayList();
	protected float _timeSinceLastTMUpdate = 0;
	
	// Use this for initialization
	void Start () {	
		_gameObj = gameObject;
		_tm = transform;

		Vector3 childPos = _tm.position;

		for (int i = 0; i < _particleCount; i++)
		{
			GameObject obj = (GameObject)Instantiate(_particlePrefab);
			_particles.Add(obj);

			// Example with 5 particles: i = 2 gives 1 - 2/4 = 0.5, then 0.5 * 0.7 + 0.3 = 0.65; a
			// lone particle gets scale 1.
			float scale = (_particleCount > 1) ? 1.0f - ((float)i / (float)(_particleCount - 1)) : 1.0f;
			scale = scale * 0.7f + 0.3f;

			obj.transform.position = childPos;
			obj.transform.localScale = new Vector3(scale, scale, 1.0f);

			obj.SendMessage("SpriteTransform");
		}
	}
	
	// Update is called once per frame
	void Update () {	
		_timeSinceLastTMUpdate += Time.deltaTime;
		
		if (_timeSinceLastTMUpdate >= _particleInterval)
		{
			UpdateParticleTransform();
			_timeSinceLastTMUpdate = 0;
		}
	}

	
	void UpdateParticleTransform()
	{
		Vector3 childPos = _tm.position;
		
		foreach(GameObject childObj in _particles)
		{	
			Vector3 oldPos = childObj.transform.position;
			
			childObj.transform.position = childPos;
			
			// Handing on each old position shifts the whole chain one step per tick.
			childPos = oldPos;
	
			childObj.SendMessage("SpriteTransform");
		}
	}

	// 表示切り替え検知
	void OnDisable () {
		// Disabling destroys the particles; OnEnable makes them again.
		OnDestroy();
	}

	void OnEnable () {
		// The first enable comes before Start, which makes the particles itself.
		if (_tm != null) {
			Start();
		}
	}

	public void OnDestroy()
	{
		foreach(GameObject childObj in _particles)
		{
			childObj.SendMessage("OnDestroy");
			Destroy(childObj);
		}
		_particles.Clear();
	}

}// class TrailEffect : MonoBehaviour
