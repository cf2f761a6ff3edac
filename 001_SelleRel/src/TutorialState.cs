/*
 * Enables input for the tutorial and disables it on leaving, resetting both fighters and the VS
 * display unless the game is paused then.
 */
using UnityEngine;

public class TutorialState : GameState
{	
	public TutorialState(int ID) : base(ID)
	{}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		InputManager.instance.inputEnabled = true;
	}
	
	public override void OnLeaveState()
	{
		if (false == GameManager.instance.paused)
		{
			GameManager.instance.player.Reset();
			GameManager.instance.enemy.Reset();
			
			GUIEventHandler.instance._InGameVS.Reset();
		}
		
		InputManager.instance.inputEnabled = false;
	}
}
