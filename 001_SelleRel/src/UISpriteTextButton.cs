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
			sprites = GetComponentsInChildren<SpriteText>();
		}
	}
	
	public override void Hide (bool tf)
	{
		base.Hide(tf);
		// Hide can come before Start sets the array (base.Start hides at start), so the texts are
		// looked up here then.
		if (null == sprites)
			sprites = GetComponentsInChildren<SpriteText>();
		foreach(var sp in sprites)
		{
			sp.Hide(tf);
		}
	}
}
