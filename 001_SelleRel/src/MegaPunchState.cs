/*
 * Plays a mega punch whose hitter and target must be set before entry; if either is missing it
 * goes straight back to FIGHTING. Entry queues the combo, holds the target groggy for combos or
 * extra groggy time, and turns off camera follow, enemy AI and input while the sequence effect
 * plays. OnAttackEnd returns to FIGHTING once no reserved actions remain, and OnLeaveState
 * restores the hitter, gives a standing target the extra groggy time and clears the references.
 */
using UnityEngine;

public class MegaPunchState : GameState {
	
	protected Athlete _hitter = null;
	protected Athlete _target = null;
	
	protected float _damageDP = 0.0f;
	protected float _damageHP = 0.0f;
	protected GameObject _effect = null;
	
	public MegaPunchState(int ID) : base(ID) {}
	
	public override Athlete hitter
	{ get { return _hitter; } set { _hitter = value; } }
	public override Athlete target
	{ get { return _target; } set { _target = value; } }
	
	public float damageDP
	{ get { return _damageDP; } set { _damageDP = value; } }
	public float damageHP
	{ get { return _damageHP; } set { _damageHP = value; } }
	
	public override void OnEnterState()
	{
		if (null == hitter || null == target)
		{
			GameManager.instance.StateInput(GameManager.GameStateID.FIGHTING);
			return;
		}
		
		base.OnEnterState();
		
		hitter.EnableForceAction(true);
		
		hitter.ResetReservedActions(); // all clear
		target.ResetReservedActions(); // all clear
		
		MegaPunchData megaPunch = hitter.megaPunchData;
		// The first command is left out of the queue; example: commands A, B, C set maxActionCount
		// to 2 and reserve B then C.
		if (1 < megaPunch.commands.Length) // combo
		{
			bool skipFirst = false;
			hitter.maxActionCount = hitter.megaPunchData.commands.Length - 1;
			foreach (Athlete.NewActionID commandID in hitter.megaPunchData.commands)
			{
				if (false == skipFirst)
				{
					skipFirst = true;
				}
				else
				{
					hitter.ReserveAction(commandID);
				}
			}
		}
		
		if (megaPunch.extraGroggyTime > 0.0f || 1 < megaPunch.commands.Length)
		{
			// float.MaxValue keeps the target groggy for the whole combo; OnLeaveState calls
			// Groggy again with extraGroggyTime unless the target is down.
			target.Groggy(float.MaxValue);
		}
		
		GameCamera.instance.followToPlayer = false;
		GameManager.instance.enemy.runAI = false;
		InputManager.instance.inputEnabled = false;
		
		_effect = CommonAction.CreateGameObjectAutoAttach(hitter.megaPunchData.sequence);
	}
	
	public override void OnLeaveState()
	{
		hitter.EnableForceAction(false);
		hitter.maxActionCount = 1;
		
		if (false == target.down)
		{
			target.Groggy(hitter.megaPunchData.extraGroggyTime);
		}
		GameManager.instance.enemy.runAI = true;
		
		InputManager.instance.inputEnabled = true;
		CommonAction.SafeDestroy(_effect);
		_effect = null;
		_hitter = null;
		_target = null;
	}
	
	public override void OnAttackEnd(Athlete hitter)
	{
		if (0 < hitter.reservedActionCount) // combo still going
		{
			return;
		}
		
		GameManager.instance.StateInput(GameManager.GameStateID.FIGHTING);
	}
}
