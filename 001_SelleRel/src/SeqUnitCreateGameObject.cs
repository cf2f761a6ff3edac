using UnityEngine;

//-------------------------
[AddComponentMenu("Sequence/Units/Create GameObject")]
public class SeqUnitCreateGameObject : SeqUnit
{
	public GameObject	_prefab; // オブジェクトの Prefab
	public bool			_attachToBundleTarget; // Bundle の Target にアタッチする？
	/// <summary>
	/// Objects kept past unit end may become the bundle target and live until the target changes or
	/// the bundle ends.
	/// </summary>
	public bool			_destroyOnUnitEnd; // SeqUnit 終了時に Destroy する
	public bool			_setBundleTarget; // Bundle の Target にする

	//---- Member Functions -----------
	public override	void BeginSeq ()
	{
		if ( _prefab != null ) {
			if ( _attachToBundleTarget ) {
				_createdObj = CommonAction.CreateGameObjectAndAttach( _prefab, _seqBundle.target );
			}
			else {
				_createdObj = (GameObject)Instantiate( _prefab );
			}

			// Target をセット
			if ( _setBundleTarget ) {
				_seqBundle.SetTarget( _createdObj, !_destroyOnUnitEnd ); // 次の Target 切り替えまで保持しておく
			}
		}
	}

	/// <summary>
	/// Always clears the reference, so the next BeginSeq starts fresh even when the object was
	/// kept.
	/// </summary>
	public override	void EndSeq ()
	{
		if ( _destroyOnUnitEnd && _createdObj != null ) {
			CommonAction.SafeDestroy( _createdObj );
		}
		_createdObj = null;
	}

	//---- Member Variables -----------
	protected GameObject	_createdObj;
}
