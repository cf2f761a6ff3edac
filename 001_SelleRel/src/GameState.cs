using UnityEngine;

/// <summary>
/// FSM 로 동작하는 객체들의 베이스 클래스
/// - GameController 에 해당하는 부분에 써는 GameMangager 가 가장 기초가 되는 오브젝트
/// - GameManager 위에 GameState 를 둔다. 항상 현재의 GameState 를 가지고 있는 구조.
/// </summary>

public class GameState : State { // common action in all GameModes

	/// <summary>
	/// Every state registers with the GameManager's state machine, so GameManager.instance must
	/// exist before any state is built.
	/// </summary>
	public GameState(int ID) : base(GameManager.instance.stateMachine, ID)
	{}
	
	public virtual void OnAttackEnd(Athlete hitter) {}
	
	public virtual Athlete hitter { get; set; }
	public virtual Athlete target { get; set; }
	
	public virtual bool pausable
	{ get { return false; } }
	
	/// <summary>
	/// Shows the pause button whenever this state can be paused; subclasses opt in by overriding
	/// pausable.
	/// </summary>
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		GUIEventHandler.instance.ShowPauseButton(pausable);
	}
	
	/// <summary>
	/// States that cannot be paused ignore the back button instead of opening the exit popup.
	/// </summary>
	public virtual void OnBackButton()
	{
		if (false == pausable)
		{
			return;
		}
		GUIEventHandler.instance.PopupExit();
	}
}
