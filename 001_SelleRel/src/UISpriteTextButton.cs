using UnityEngine;

/// <summary>
/// Button whose child SpriteTexts hide and show along with it.
/// </summary>
public class UISpriteTextButton : UIButton
{
	protected SpriteText[] sprites;
	
	protected override void Start ()
	{		
        base.Start();
		// Active 되지 않은 오브젝트는 Start 가 불리지 않으므로 이를 체크
		if (Application.isPlaying)
		{
			sprites = base.GetComponentsInChildren<SpriteText>();
		}
	}
	
	public override void Hide (bool tf)
	{
		base.Hide(tf);
		// The array is set only in Start at runtime; Hide called before that would iterate a null
		// array.
		foreach(var sp in sprites)
		{
			sp.Hide(tf);
		}
	}
}
