/*
 * Base component for moving characters. It holds inspector tuning values, a StateMachine whose
 * current state gives curStateID, the current velocity, and a list of objects attached to the
 * character such as attack volumes. Awake caches the transform and game object, and subclasses
 * extend Awake and Start. Sounds play through indexed AudioSource slots, and only while the sound
 * option is on.
 */
using UnityEngine;
using System.Collections;

public class Character : MonoBehaviour {


	public float _moveAccel;				// 加速度
	public float _maxSpeed;					// 最大速度
	public float _moveAnimSpeed;				// 移動時のアニメの再生速度

	public Vector3 _boundCenter;							// バウンディングボックスの中心座標
	public Vector3 _boundSize;					// バウンディングボックスのサイズ

	protected Transform _TM = null;
	protected GameObject _gameObj = null;

	public AudioSource[] _audioSources = null;		// キャラクターの再生するオーディオ　０：footsteps
	/// <summary>
	/// An index outside _audioSources does nothing; a valid one replaces whatever clip that slot
	/// was playing.
	/// </summary>
	public void PlaySound(int audioIndex, AudioClip audioClip)
	{
		if(Option.instance.soundON == false)return;

		if (audioIndex >= 0 && audioIndex < _audioSources.Length)
		{
			AudioSource audioSource = _audioSources[audioIndex];
			audioSource.clip = audioClip;
			audioSource.Play();
		}
	}	
	public void StopSound(int audioIndex)
	{				
		if (audioIndex >= 0 && audioIndex < _audioSources.Length)
		{
			AudioSource audioSource = _audioSources[audioIndex];
			audioSource.Stop();
		}
	}
	
	
	// ステートマシン
	protected StateMachine	_stateMachine = new StateMachine();
	public StateMachine stateMachine {
		get { return _stateMachine; }
	}
	
	protected Vector3 _curVelocity = new Vector3();
	public Vector3 CurVelocity{
		get { return _curVelocity; }
		set { _curVelocity = value; }
	}
	
	public Vector3 boundCenter {
		get { return _boundCenter; }
	}
	
	public Vector3 boundSize {
		get { return _boundSize; }
	}
	
	public Transform TM {
		get { return _TM; }
	}
	
	public GameObject gameObj {
		get { return _gameObj; }
	}

	
	/// <summary>
	/// 攻撃判定なんかの、
	/// キャラに付属させてるゲームオブジェクトの配列
	/// </summary>
	protected ArrayList _attachedGameObjArray = new ArrayList();
	public ArrayList AttachedGameObjArray
	{
		get { return _attachedGameObjArray; }
	}
	
	public void AddAttachedGameObj(GameObject obj)
	{
		_attachedGameObjArray.Add( obj );
	}
	public void RemoveAttachedGameObj(GameObject obj)
	{
		// The list is null only while DestroyAllAttachedGameObj runs, so a removal coming from
		// that destruction is skipped.
		if (_attachedGameObjArray != null)
		{
			_attachedGameObjArray.Remove(obj);
		}
	}

	
	public void DestroyAllAttachedGameObj()
	{
		ArrayList list = _attachedGameObjArray;
		_attachedGameObjArray = null; // 先に設定しないと、攻撃判定(CharacterAttach)が、元の攻撃位置キャラクターからもう一度ここに飛んできて果てしなく再起呼び出しになり、固まる・・・
		foreach ( GameObject obj in list ){
			CommonAction.SafeDestroy(obj);
		}
		list.Clear();
		
		// The same list, now empty, is put back so AddAttachedGameObj and RemoveAttachedGameObj
		// work again afterwards.
		_attachedGameObjArray = list;
	}

	// 現在のステートID
	public int curStateID {
		// Throws if no current state has been set on the machine yet.
		get { return _stateMachine.CurState.ID; }
	}
	
	
	protected virtual void Awake()
	{
		_TM = transform;
		_gameObj = gameObject;
	}
	
	protected virtual void Start()
	{
		
	}
}
