/*
 * Holds the mega punch wind-up for the length of the hitter's start clip, with the hitter set by
 * the caller beforehand. Entry restores time scale, turns input off, pauses and hides the target
 * for that length and spawns the player or enemy start effect. When the time has passed, Update
 * fires the hitter's MegaPunch, switches to FIGHTING and turns input back on; OnLeaveState shows
 * and resumes the target, removes the effect and clears the references.
 */
using UnityEngine;

public class MegaReadyState : GameState {
	
	protected Athlete _hitter = null;
	protected Athlete _target = null;
	protected GameObject _effect = null;
	
	protected float _beginTime = 0.0f;
	protected float _endTime = 0.0f;
	protected float _duration = 0.0f;
	protected string _animName = "MegapunchStart";
	
	public MegaReadyState(int ID) : base(ID) {}
	
	public override Athlete hitter
	{ get { return _hitter; } set { _hitter = value; } }
	public override Athlete target
	{ get { return _target; } set { _target = value; } }
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		_duration = hitter.GetAnimationClipLength(_animName);
		_beginTime = Time.time;
		_endTime = _beginTime + _duration;
		
		TimeScaleManager.instance.Restore(0f);
		InputManager.instance.inputEnabled = false; // stays disabled until complete
		
		hitter.Relax(true);
		hitter.PlayAnim(_animName);
		
		// The target is always recomputed as the hitter's opponent, so any value set from outside
		// is replaced.
		target = GameManager.instance.GetOpponent(hitter);
		target.Pause(_duration);
		target.Show(false);
		MegaPunchStartEffect megaPunchEffect = Constants.instance._MegaPunchStartEffects;
		GameObject prefab
			= GameManager.instance.IsPlayer(hitter) ? megaPunchEffect.forPlayer : megaPunchEffect.forEnemy;
		if (null != prefab)
		{
			_effect = CommonAction.CreateGameObjectAutoAttach(prefab);
		}
		
		GameManager.eventHandler.OnMegaPunchReady(hitter);
		
		GameManager.instance.FsmEvent("MegaReadyEnter");
	}
	
	public override void Update()
	{
		if (Time.time < _endTime)
			return;
		
		hitter.MegaPunch();
		GameManager.instance.StateInput(GameManager.GameStateID.FIGHTING);
		InputManager.instance.inputEnabled = true;
	}
	
	public override void OnLeaveState()
	{
		target.Show(true);
		target.Resume();
		
		GameManager.instance.FsmEvent("MegaReadyLeave");
		
		CommonAction.SafeDestroy(_effect);
		_effect = null;
		_hitter = null;
		_target = null;
	}
}
