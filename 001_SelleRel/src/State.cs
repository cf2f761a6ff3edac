/*
 * A State is one node of a StateMachine. It keeps its ID, its begin and end times, and a
 * transition table indexed by input ID that names the state to enter. Input looks up the table and
 * asks the owning machine to change state. Subclasses override the enter, leave, Update and
 * FixedUpdate hooks.
 */
using UnityEngine;
using System.Collections;

// 概　要
// 状態管理クラス
// 状態を行列で管理しているので、入力の数だけ遷移テーブルに格納されるので注意

public class State {
	
	// データ
	protected StateMachine				_stateMachine;									// 状態を管理するステートマシン
	protected int						_ID;											// 状態の番号
	protected float						_stateBeginTime = 0;							// ステート開始時間
	protected float						_stateEndTime = 0;								// ステート終了時間

	protected ArrayList					_transitionTable = new ArrayList(); 			// 遷移テーブル　入力に対しての状態の変化を表す

	// コンストラクタ
	public State(StateMachine stateMachine, int ID)
	{
		// データの初期化
		_stateMachine = stateMachine;
		_ID = ID;

		// テーブルの作成		
		for(int i = 0; i < 10; i++) {
			// The table starts with ten empty slots, so input IDs 0 to 9 work without resizing.
			_transitionTable.Add(null);
		}
	}

	// 開始、終了時間
	public float stateBeginTime {
		get { return _stateBeginTime; }
		set { _stateBeginTime = value; }
	}
	public float stateEndTime {
		get { return _stateEndTime; }
		set { _stateEndTime = value; }
	}

	public int ID {
		get { return _ID; }
	}

	// テーブルを構築する
	public void SetStateChangeByInput(int inputID, State destState) {
		// テーブルサイズが足りなければ、拡張
		if (inputID >= _transitionTable.Count) {
			// The table grows to ten slots past the input and keeps existing entries; for example,
			// input 12 in a ten-slot table gives 22 slots.
			ResizeTable(inputID + 10);
		}

		// テーブルの書き換え
		_transitionTable[inputID] = destState;
	}
	
	protected void ResizeTable(int size)
	{
		ArrayList resized = new ArrayList(size);
		int i = 0;

		// 状態が登録されているところまでコピー
		for (; i < _transitionTable.Count; i++) {
			resized.Add(_transitionTable[i]);
		}

		// 残りの穴を埋める
		for (; i < size; i++) {
			resized.Add(null);
		}

		_transitionTable = resized;
	} 
	
	
	// 入力を処理
	public virtual void Input(int inputID)
	{
		// A negative input ID or one beyond the table throws, and an empty slot means the input is
		// ignored.
		State destState = (State)_transitionTable[inputID];
		if (destState != null) {
			_stateMachine.ChangeState(destState);
		}
	}

	// 状態に入ったときの処理
	public virtual void OnEnterState() {

	}
	// 状態から出たときの処理
	public virtual void OnLeaveState() {

	}
	// 毎フレームの処理
	public virtual void Update() {

	}
	// 毎物理フレームの処理
	public virtual void FixedUpdate() {

	}

}// class State
