/*
 * Runs delayed one-shot and timed callbacks from one MonoBehaviour's Update, using Time.time in
 * seconds. Each frame every queued operation is polled, and those returning false are dropped
 * after the loop.
 */
using UnityEngine;
using System.Collections;

public class Scheduler : MonoBehaviour {
	public class IOperation
	{
		protected float _endTime;
		public float endTime { 
			get{return _endTime;}
			set{_endTime = value;}
		}
		
		/// <summary>
		/// Calls Do once when the deadline is reached, then reports itself finished.
		/// </summary>
		public virtual bool Update () {	// Return false for completed
			if(Time.time >= _endTime)
			{
				Do();
				return false;
			}
			return true;
		}
		
		public virtual void Do() {}
	}
	
	public class IPeriodOperation : IOperation
	{
		protected float _startTime;
		protected float _t;
		
		public float startTime {
			get{return _startTime;}
			set{_startTime = value;}
		}
		
		public override bool Update () {
			if(Time.time >= _startTime)
			{
				// Progress runs from 0 to 1: start 2, end 4, time 3 gives 0.5. It is clamped on
				// the last frame, and Do is not called before the start.
				_t = (Time.time - _startTime) / (_endTime - _startTime);
				if(_t > 1.0f)
					_t = 1.0f;
				
				Do();
			}
			
			// OnEnd runs in the same call as the final Do.
			if(Time.time < _endTime)
			{
				return true;
			}
			
			OnEnd();
			return false;
		}
		
		// On end of Operation
		public virtual void OnEnd() {
		}
	}
	
	public static Scheduler instance;
	
	protected ArrayList _operations = new ArrayList();
	protected ArrayList _removeList = new ArrayList();
	
	public IOperation AddOperation(IOperation op, float delayTime)
	{
		op.endTime = Time.time + delayTime;
		_operations.Add(op);
		return op;
	}
	
	public IOperation AddPeriodOperation(IPeriodOperation op, float delayTime, float duration)
	{
		op.startTime = Time.time + delayTime;
		op.endTime = op.startTime + duration;
		_operations.Add(op);
		
		return op;
	}
	
	public void RemoveOperation(IOperation op)
	{
		_operations.Remove(op);
	}
	
	public void Clear()
	{
		_operations.Clear();
		_removeList.Clear();
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		if(_operations.Count == 0)
			return;
		
		foreach(IOperation op in _operations)
		{
			if(!op.Update())
			{
				// Removal is deferred because changing an ArrayList during foreach makes the
				// enumerator throw.
				_removeList.Add(op);
			}
		}
		
		if(_removeList.Count > 0)
		{
			foreach(IOperation op in _removeList)
			{
				_operations.Remove(op);
			}
			_removeList.Clear();
		}
	}
}
