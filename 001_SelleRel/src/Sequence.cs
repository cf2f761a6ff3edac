/*
 * Root of a sequence: on Start it finds every SeqBundle below it, including inactive ones, wires
 * and initializes each, then begins them all together. After _duration it either restarts the
 * bundles from their start units when looping, or destroys its GameObject. OnDestroy then ends
 * every bundle and, if enabled, restores the saved global settings.
 */
using UnityEngine;

// シーケンスの基本
[AddComponentMenu( "Sequence/Sequence Base" )]
public class Sequence : MonoBehaviour
{
	public float _duration; // 継続時間
	public bool _loop;
	public bool _restoreGlobalValues = true; // 終了時に、元に戻せるように保存しておいたUnityの設定を戻す
	public bool _ClearBeforeBegin;

	//---- Member Functions -----------
	protected virtual void	Awake ()
	{
		_gameObj = gameObject;
	}

	protected virtual void	Start ()
	{
		Init();
	}

	public virtual void	Init ()
	{
		Component[] comps = _gameObj.GetComponentsInChildren( typeof( SeqBundle ), true );
		foreach( SeqBundle seqBundle in comps ) {
			_seqBundles.Add( seqBundle );
			seqBundle.sequence = this;
			seqBundle.Init();
		}
		
		BeginSequence();
	}

	// Sequence の実行開始（最初の SeqUnit から順に実行していく)
	protected void	BeginSequence ()
	{
		foreach ( SeqBundle seqBundle in _seqBundles ) {
			seqBundle.Begin();
		}

		_beginTime = Time.realtimeSinceStartup;

		foreach ( SeqBundle seqBundle in _seqBundles ) {
			seqBundle.Invoke( "Update", 0.0f );
		}
	}

	protected void	EndSequence ()
	{
		foreach ( SeqBundle seqBundle in _seqBundles ) {
			seqBundle.End();
		}
		
		if ( _restoreGlobalValues ) {
			CommonAction.RestoreGlobalValues();
		}
	}

	public void		ResetSequence ()
	{
		// Ending first lets the units clean up; the loop below only selects the start units, and
		// BeginSequence then restarts them and the clock.
		EndSequence();
		
		foreach ( SeqBundle seqBundle in _seqBundles ) {
			seqBundle.SelectStartSeqUnit();
		}
		
		BeginSequence();
	}

	public void OnDestroy ()
	{
		EndSequence();
	}

	protected void	Update ()
	{
		// Measured in real time since startup, so the duration is unaffected by Time.timeScale
		// changes such as those SeqUnitTimeScale requests.
		if ( Time.realtimeSinceStartup - _beginTime > _duration ) {
			if ( _loop ) {
				ResetSequence();
			}
			else {
				CommonAction.SafeDestroy( _gameObj );
			}
		}
	}

	//---- protected variables -----------
	protected float _beginTime;
	protected GameObject	_gameObj; // GameObject attached this script
	protected System.Collections.ArrayList	_seqBundles = new System.Collections.ArrayList(); // List of SeqBundle
}
