/*
 * Destroys its game object once more than destroyTime seconds, one by default, have passed since
 * Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class Effect : MonoBehaviour
{
	public float destroyTime;
	protected float creationTime;

	public Effect()
	{
		destroyTime = 1f;
	}

	public virtual void Awake()
	{
		creationTime = Time.time;
	}

	public virtual void Update()
	{
		if (Time.time - creationTime > destroyTime)
		{
			Destroy(gameObject);
		}
	}
}
