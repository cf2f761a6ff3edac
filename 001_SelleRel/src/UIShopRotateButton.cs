using UnityEngine;

/// <summary>
/// UIShopRotateButton:
/// 1. the class must have the UIButton.isDraggable to true
/// 2. scrip the 360 degree smoothly
/// 3. back to normal when press dobule
/// </summary>
public class UIShopRotateButton : UIButton
{
	/// <summary>
	/// Degrees of turn per unit of horizontal drag.
	/// </summary>
	public	float	_RotateSpeed = 1.0f;
	
	/// <summary>
	/// Total turn since the last reset, so a double tap can undo it in one step.
	/// </summary>
	protected float		_deltaAngle = 0f;
	protected float		_tappedTime	= 0f;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		_deltaAngle = 0f;
	}
	
	public override void OnInput(POINTER_INFO ptr)
	{
		switch( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.DRAG_MOVE:
			//pointer down => keep the MouseDown, invoked in every frame
			Rotate(ptr.inputDelta.x);
			break;
		case POINTER_INFO.INPUT_EVENT.TAP:
			//double tap => restore the angle
			if( Time.time - _tappedTime < 1f )
			{
				ResetRotate();
			}
			_tappedTime = Time.time;
			break;
		}
	}
	
	private void Rotate(float delta)
	{
		float angle = delta * _RotateSpeed;
		GameManager.instance.player.TM.Rotate(0f, angle, 0f);
		_deltaAngle += angle;
	}
	
	private void ResetRotate()
	{
		// Turns back by the summed angle instead of setting a rotation, keeping whatever facing
		// the player had before dragging.
		GameManager.instance.player.TM.Rotate(0, -_deltaAngle, 0);
		_deltaAngle = 0f;
	}
}
