/*
 * Ends a drawn match by playing the same blow animation on both fighters, then switching to the
 * game menu and the career play panel.
 */
using UnityEngine;

public class GameDrawState : GameState {
	
	public GameDrawState(int ID) : base(ID) {}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		GameManager.instance.player.PlayAnim("BlowStraight");
		GameManager.instance.enemy.PlayAnim("BlowStraight");
		
		GameManager.instance.StateInput(GameManager.GameStateID.GAME_MENU);
		UIPanelManager.instance.BringIn("Panel_Main_Play_Career");
	}
}
