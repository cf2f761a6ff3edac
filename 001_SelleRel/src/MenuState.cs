/*
 * Stops player input and enemy AI on entry while keeping the pause button shown.
 */
using UnityEngine;

public class MenuState : GameState {
	
	public MenuState(int ID) : base(ID) {}
	
	public override bool pausable
	{ get { return true; } }
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		InputManager.instance.inputEnabled = false;
		GameManager.instance.enemy.EnableAI(false);
	}
}
