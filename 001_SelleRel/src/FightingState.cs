using UnityEngine;

/// <summary>
/// Match state that runs the round clock; when the clock hits exactly zero it ends the round or,
/// after the last round, goes to the decision.
/// </summary>
public class FightingState : GameState
{
	protected SpriteText _TimeLeftMesh;
	
	public FightingState(int ID) : base(ID)
	{}
	
	public override bool pausable
	{ get { return true; } }
	
	public override void Update()
	{
		GameManager manager = GameManager.instance;
		manager.curGameMode.UpdateRoundTime();			
		manager.ProcRageConsume();
		
		float leftTime = manager.leftRoundTime;
		// Exact comparison relies on the round time being clamped to zero rather than going
		// negative.
		if (0f == leftTime) {
			// curRound counts from 1: with roundCount 3, rounds 1 and 2 go to the corner and round 3
			// goes to the decision.
			if (manager.curRound + 1 > Constants.instance.roundCount) { // last round is over
				manager.StateInput(GameManager.GameStateID.DECISION);
				manager.FsmEvent("result");
			}
			else {
				GameManager.eventHandler.OnRoundEnd();
				manager.curGameMode.OnRoundEnd();
				manager.FsmEvent("round end");
				manager.StateInput(GameManager.GameStateID.CORNER);				
			}
			
			// Skip the clock text update once a transition has been requested this frame.
			return;
		}
		
		manager.UpdateRoundTimeText(_TimeLeftMesh);
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		InputManager.instance.inputEnabled = true;		
		GameManager.instance.enemy.EnableAI(GameManager.instance.curGameMode.IsNeedAI());
		
		_TimeLeftMesh = GUIEventHandler.instance._InGameVS.timeLeft;
		
		if (null != GameCamera.instance)
		{
			GameCamera.instance.followToPlayer = true;
		}
	}
	public override void OnLeaveState()
	{
		GameManager.instance.enemy.EnableAI(false);
		// Camera follow is switched on in OnEnterState only when a camera exists, and off here the
		// same way.
		if (null != GameCamera.instance)
		{
			GameCamera.instance.followToPlayer = false;
		}
	}
	
	public override void OnBackButton()
	{
		// Back is ignored while a fighter is down, so the exit popup cannot open over a knockdown.
		if (GameManager.instance.isSomeoneDown)
		{
			return;
		}
		
		base.OnBackButton();
	}
}
