/*
 * Sprite whose Value, clamped to 0–1, picks an animation at index (count−1)×Value truncated. For
 * example, 5 animations at 0.6 give 2.4, so index 2.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Spinning Bar")]
public class UISpinningBar : PackedSprite
{
	protected float	m_value;
	
	public float Value
	{
		get { return m_value; }
		set
		{
			m_value = Mathf.Clamp01(value);
			UpdateSpinning();
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		m_value	= 1f;
		defaultAnim = Mathf.Max(animations.Length-1, 0);
	}
	
	protected void UpdateSpinning()
	{
		if( animations.Length < 1 )
		{
			return;
		}
		
		float playIdx = (animations.Length - 1) * m_value;
		PlayAnim((int)playIdx);
	}
}
