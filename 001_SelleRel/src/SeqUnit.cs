/*
 * Base step of a sequence chain: SeqBundle calls Init once, then BeginSeq and EndSeq as each
 * step's _duration elapses, following nextSeqUnit to the next step.
 */
using UnityEngine;

[AddComponentMenu( "Sequence/Units/Unit Base" )]
public class SeqUnit : MonoBehaviour
{
	public string	_comment;
	public float	_duration;
	public SeqUnit	_nextSeqUnit;

	//---- Member Functions -----------
	public SeqBundle	seqBundle { get { return _seqBundle; } set { _seqBundle = value; } }


	public virtual SeqUnit nextSeqUnit { get { return _nextSeqUnit; } }


	//---- protected methods -----------
	protected virtual void	Awake ()
	{
		// Starts disabled so that a subclass's per-frame Update runs only after its BeginSeq
		// enables it.
		enabled = false;
	}

	protected virtual void	Start ()
	{
	}

	public virtual	void Init () {}

	public virtual	void BeginSeq () {}

	public virtual	void EndSeq () {}

	//---- protected variables -----------
	protected SeqBundle		_seqBundle;
}
