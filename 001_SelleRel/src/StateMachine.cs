/*
 * Holds the current State and forwards Update, FixedUpdate and Input to it. AddState registers
 * states by insertion order and by ID. ChangeState runs the leave hook, swaps states, runs the
 * enter hook and stamps the end and begin times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 概　要
// 状態管理クラス
// 状態を行列で管理しているので、入力の数だけ遷移テーブルに格納されるので注意

// ステートマシン
public class StateMachine {
	

	// データ
	protected State _curState							= null;							// 現在の状態
	public State CurState {
		get { return _curState; }
		set { _curState = value; }
	}

	// 更新関数
	public void Update() {
		// CurState must be set through its setter before any of these calls, including
		// ChangeState, or they throw.
		_curState.Update();
	}
	public void FixedUpdate() {
		_curState.FixedUpdate();
	}

	// 入力を処理
	public void Input(int inputID) {
		_curState.Input(inputID);
	}

	// ステートを変更する
	public void ChangeState(State destState) {
		// 今までの状態の後処理
		_curState.OnLeaveState();
		
		// 状態終了時間
		_curState.stateEndTime = Time.time;		
		
		_curState = destState;					
		
		// 新しい状態の初期処理を行う
		_curState.OnEnterState();
		
		// 状態開始時間
		_curState.stateBeginTime = Time.time;
	}


	protected Dictionary<int, State> _stateSearch = new Dictionary<int, State>();
	
	// ステートを追加する
	
	protected ArrayList _stateArray = new ArrayList();


	public State AddState(State newState)
	{
		_stateArray.Add(newState);

		// A duplicate ID makes Dictionary.Add throw after the state has already been appended to
		// _stateArray.
		_stateSearch.Add (newState.ID, newState);
		
		
		return newState;
	}
	
	// ステートを探す
	public State GetState(int stateID) {
		
		if (_stateSearch.ContainsKey(stateID)) {
			return _stateSearch[stateID];
		}
		
		return null;
	}
	
	// 指定されたインデックスのステートを探す
	public State GetStateAtIndex(int index) {
		if (index >= 0 && index < _stateArray.Count) {
			return (State)_stateArray[index];
		}
		return null;
	}

}// class StateMachine
