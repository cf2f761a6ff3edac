/*
 * Prepares a new round: the timer text shows the full fight time, the round label updates, camera
 * follow turns on, the round-start event fires and the FSM gets "continue".
 */
using UnityEngine;

public class RoundState : GameState
{ // before round start...
	protected float _enterTime = 0.0f;
	protected float _leaveTime = 0.0f;
	
	public RoundState(int ID) : base(ID) {}
	
	public override bool pausable
	{ get { return true; } }

	public override void OnEnterState()
	{
		base.OnEnterState();
		
		float roundTime = Constants.instance._GameStateTimeTable.roundTime;
		
		_enterTime = Time.time;
		_leaveTime = _enterTime + roundTime;
		
		GameManager.instance.UpdateRoundTimeText(GUIEventHandler.instance._InGameVS.timeLeft, Constants.instance.gameStateTimeTable.fightTime);
		GameManager.instance.UpdateRoundText(GUIEventHandler.instance._InGameVS.round);
		GameCamera.instance.followToPlayer = true;

		GameManager.eventHandler.OnRoundStart();

		GameManager.instance.FsmEvent("continue");
	}
}
