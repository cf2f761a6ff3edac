/*
 * Ends a won match: the player plays its win clip, an idle enemy plays a random defeat clip,
 * camera follow stops and the player becomes winner. Then rewards, the result report, and the mode
 * and event win hooks run before the FSM gets "result".
 */
using UnityEngine;

public class GameWinState : GameState
{
	public GameWinState(int ID) : base(ID) {}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		GameManager.instance.player.PlayAnim("Win");
		
		Athlete enemy = GameManager.instance.enemy;
		if (enemy.CheckState(Athlete.StateID.IDLE))	
		{
			int defeatVariant = CommonAction.RandomValue(0, 1);
			enemy.PlayAnim("Defeat"+defeatVariant.ToString());
		}
		
		GameCamera.instance.followToPlayer = false;
		
		GameManager.instance.winner = GameManager.instance.player;
		
		GameManager.instance.MatchReward();
		GameManager.instance.ReportGameResult();
		
		GameManager.instance.curGameMode.OnGameWin();
		
		GameManager.eventHandler.OnGameWin();
		
		GameManager.instance.FsmEvent("result");
	}
}
