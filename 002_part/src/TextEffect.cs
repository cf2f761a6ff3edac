/*
 * Grows a text mesh's object from zero to full size over scaleAnimTime seconds, counted from Awake
 * or the latest StartEffect call, while SetText and ShowHide change its text and active state.
 */
using System;
using UnityEngine;

[Serializable]
public class TextEffect : MonoBehaviour
{
	public float scaleAnimTime;
	protected TextMesh textMesh;
	protected Transform transformObj;
	protected float effectBeginTime;

	public virtual void Awake()
	{
		textMesh = gameObject.GetComponent<TextMesh>();
		transformObj = transform;
		effectBeginTime = Time.time;
	}

	public virtual Transform GetTransform()
	{
		return transformObj;
	}

	// Call the StartEffect function to reset the effect behavior.
	public virtual void StartEffect()
	{
		effectBeginTime = Time.time;
	}

	public virtual void SetText(string textString)
	{
		textMesh.text = textString;
	}

	public virtual void ShowHide(bool isShow)
	{
		gameObject.active = isShow;
	}

	public virtual void FixedUpdate()
	{
		float timeSoFar = Time.time - effectBeginTime;
		// Example: 0.25 s into a 0.5 s animation gives scale 0.5; after the end the clamp holds it
		// at 1.
		float ratio = timeSoFar / scaleAnimTime;
		if (ratio > 1.0f)
		{
			ratio = 1.0f;
		}
		transformObj.localScale = new Vector3(ratio, ratio, ratio);
	}
}
