using UnityEngine;

//---------------------------
[AddComponentMenu("Sequence/Sequence Bundle")]
public class SeqBundle : MonoBehaviour
{
	/// <summary>
	/// Unit the chain starts from on Init, Reset and SelectStartSeqUnit; null means the bundle
	/// never begins a unit.
	/// </summary>
	public SeqUnit _startSeqUnit; // Don't change this directly.

	//---- Member Functions -----------
	public Sequence sequence { get { return _sequence; } set { _sequence = value; } }
	public GameObject target { get { return _target; } }

	//---- protected methods -----------
	protected virtual void	Awake ()
	{
		_gameObj = gameObject;
	}

	protected virtual void	Start ()
	{
	}

	/// <summary>
	/// Registers every SeqUnit on this GameObject with the bundle, so all units must sit beside the
	/// bundle, not on children.
	/// </summary>
	public virtual void	Init ()
	{
		// Add SeqUnit component
		Component[] comps = _gameObj.GetComponents( typeof( SeqUnit ) );
		foreach( SeqUnit seqUnit in comps ) {
			_seqUnits.Add( seqUnit );
			seqUnit.seqBundle = this;
			seqUnit.Init();
		}
		
		// Init must run before Begin, or Begin finds no current unit and does nothing.
		_curSeqUnit = _startSeqUnit;
	}

	public virtual void	Begin ()
	{
		if ( _curSeqUnit != null ) {
			_curSeqUnit.BeginSeq();
			_curSeqUnitBeginTime = Time.realtimeSinceStartup;
		}	
	}

	public virtual void	End ()
	{
		if ( _curSeqUnit != null ) {
			_curSeqUnit.EndSeq();
			_curSeqUnit = null;
		}
		
		if ( _destroyTargetOnEnd ) {
			CommonAction.SafeDestroy( _target );
			_target = null;
			_destroyTargetOnEnd = false;
		}
	}

	/// <summary>
	/// End runs before the restart so the running unit gets EndSeq and a target created with
	/// destroy-on-end is removed first.
	/// </summary>
	public virtual void Reset ()
	{
		End();
		_curSeqUnit = _startSeqUnit;
		Begin();
	}
	
	public void SelectStartSeqUnit ()
	{
		_curSeqUnit = _startSeqUnit;
	}


	/// <summary>
	/// Keeps destroyOnEnd for End; a target kept for destroy-on-end is destroyed when another
	/// takes its place.
	/// </summary>
	public void	SetTarget ( GameObject newTarget, bool destroyOnEnd )
	{ 
		if ( _destroyTargetOnEnd && _target != null ) {
			CommonAction.SafeDestroy( _target );
		}
		_target = newTarget;
		_destroyTargetOnEnd = destroyOnEnd;
	}

	protected virtual void	Update ()
	{
		// Loops so several units whose durations have already elapsed (or are zero) are all passed
		// in one frame; each new unit restarts the clock.
		while ( null != _curSeqUnit ) {
			// Uses real time, so unit durations ignore Time.timeScale.
			if ( Time.realtimeSinceStartup - _curSeqUnitBeginTime < _curSeqUnit._duration ) {
				break;
			}

			// 次の SeqUnit へ 
			_curSeqUnit.EndSeq();
			
			_curSeqUnit = _curSeqUnit.nextSeqUnit;
			if ( _curSeqUnit != null ) {
				_curSeqUnit.BeginSeq();
				_curSeqUnitBeginTime = Time.realtimeSinceStartup;
			}
		}
	}


	//---- protected variables -----------
	protected SeqUnit				_curSeqUnit; // Don't change this directly.
	protected System.Collections.ArrayList	_seqUnits = new System.Collections.ArrayList(); // List of SeqUnit
	protected float					_curSeqUnitBeginTime;

	protected GameObject			_gameObj; // GameObject attached this script
	protected Sequence				_sequence = null;
	
	protected GameObject			_target = null;		// Create target of SeqUnitCreateGameObject
	protected bool					_destroyTargetOnEnd = false;
}
