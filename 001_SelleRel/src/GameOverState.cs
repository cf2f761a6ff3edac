/*
 * Ends a lost match: the enemy plays its win clip, an idle player plays a random defeat clip,
 * camera follow stops and the enemy becomes winner. Then rewards, the result report, and the mode
 * and event game-over hooks run before the FSM gets "result".
 */
using UnityEngine;

public class GameOverState : GameState
{	
	public GameOverState(int ID) : base(ID)
	{}

	public override void OnEnterState()
	{
		base.OnEnterState();
		
		GameManager.instance.enemy.PlayAnim("Win");
		
		Athlete player = GameManager.instance.player;
		if (player.CheckState(Athlete.StateID.IDLE))
		{
			int defeatVariant = CommonAction.RandomValue(0, 1);
			player.PlayAnim("Defeat"+defeatVariant.ToString());
		}
		
		GameCamera.instance.followToPlayer = false;
		
		GameManager.instance.winner = GameManager.instance.enemy;

		GameManager.instance.MatchReward();
		GameManager.instance.ReportGameResult();
		
		GameManager.instance.curGameMode.OnGameOver();

		GameManager.eventHandler.OnGameOver();

		GameManager.instance.FsmEvent("result");
	}
}
