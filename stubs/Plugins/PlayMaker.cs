// Stands in for PlayMaker (PlayMakerFSM, PlayMakerGUI, Fsm, FsmState): a state machine run from the data the scene files give.
//
// Data shape, as a scene or prefab file gives PlayMakerFSM's public fields:
//   PlayMakerFSM {
//     startState: "Title",                          // entered when the FSM starts
//     globalTransitions: [ { event: "match", toState: "Round" } ],   // taken from any state
//     states: [ {
//       name: "Title",
//       actions: [                                   // run in order each time the state is entered
//         { kind: "SendMessage", target: "GUIEventHandler", method: "BringInTitlePanel" },
//         { kind: "SendMessage", method: "OnStart", argType: "Int", intArg: 2 },   // target "" = own object
//         { kind: "Wait", seconds: 1.5 },            // FINISHED fires that long after entering
//         { kind: "SendEvent", eventName: "continue" } // fires an event in this FSM
//       ],
//       transitions: [ { event: "continue", toState: "Menu" }, { event: "FINISHED", toState: "Next" } ]
//     } ]
//   }
// target is a path as GameObject.Find takes it; argType is None, String, Int or Float (stringArg/intArg/floatArg).
// A state with no Wait fires FINISHED as soon as its actions have run. An event with no transition
// from the active state (nor a global one) is ignored.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public string startState = "";
	public FsmState[] states = new FsmState[0];
	public FsmTransition[] globalTransitions = new FsmTransition[0];

	[NonSerialized] Fsm m_fsm;

	public Fsm Fsm
	{
		get
		{
			if (m_fsm == null || m_fsm.Owner != this) m_fsm = new Fsm(this);
			return m_fsm;
		}
	}

	void Start() { Fsm.Start(); }

	void Update() { Fsm.Update(Time.deltaTime); }
}

public class PlayMakerGUI : MonoBehaviour
{
	public bool drawGizmos = true;
	public bool drawStateLabels = true;
}

namespace HutongGames.PlayMaker
{
	public enum FsmActionKind { SendMessage, Wait, SendEvent }
	public enum FsmArgType { None, String, Int, Float }

	[Serializable]
	public class FsmTransition
	{
		public string @event = "";
		public string toState = "";
	}

	[Serializable]
	public class FsmAction
	{
		public FsmActionKind kind;
		public string target = "";
		public string method = "";
		public FsmArgType argType;
		public string stringArg = "";
		public int intArg;
		public float floatArg;
		public float seconds;
		public string eventName = "";
	}

	[Serializable]
	public class FsmState
	{
		public string name = "";
		public FsmAction[] actions = new FsmAction[0];
		public FsmTransition[] transitions = new FsmTransition[0];

		public string Name { get { return name; } }
	}

	public class Fsm
	{
		public const string FINISHED = "FINISHED";

		readonly PlayMakerFSM owner;
		FsmState active;
		float finishIn = -1f;
		bool started;

		internal Fsm(PlayMakerFSM owner) { this.owner = owner; }

		internal PlayMakerFSM Owner { get { return owner; } }

		public FsmState ActiveState { get { return active; } }

		internal void Start()
		{
			if (started) return;
			started = true;
			Enter(Find(owner.startState));
		}

		internal void Update(float dt)
		{
			if (finishIn < 0f) return;
			finishIn -= dt;
			if (finishIn <= 0f) { finishIn = -1f; Event(FINISHED); }
		}

		/// <summary>Takes the active state's transition for the event, else a global one.</summary>
		public void Event(string fsmEventName)
		{
			if (!started) Start();
			FsmState to = null;
			if (active != null) to = Target(active.transitions, fsmEventName);
			if (to == null) to = Target(owner.globalTransitions, fsmEventName);
			if (to != null) Enter(to);
		}

		FsmState Target(FsmTransition[] transitions, string evt)
		{
			if (transitions == null) return null;
			foreach (FsmTransition t in transitions)
			{
				if (t != null && t.@event == evt) return Find(t.toState);
			}
			return null;
		}

		FsmState Find(string stateName)
		{
			if (owner.states == null) return null;
			foreach (FsmState s in owner.states)
			{
				if (s != null && s.name == stateName) return s;
			}
			return null;
		}

		void Enter(FsmState state)
		{
			active = state;
			finishIn = -1f;
			if (state == null) return;
			float wait = 0f;
			if (state.actions != null)
			{
				foreach (FsmAction a in state.actions)
				{
					if (a == null) continue;
					switch (a.kind)
					{
						case FsmActionKind.SendMessage: Send(a); break;
						case FsmActionKind.Wait: wait = Math.Max(wait, a.seconds); break;
						case FsmActionKind.SendEvent: Event(a.eventName); break;
					}
					if (active != state) return;
				}
			}
			if (0f < wait) finishIn = wait;
			else Event(FINISHED);
		}

		void Send(FsmAction a)
		{
			GameObject go = string.IsNullOrEmpty(a.target) ? owner.gameObject : GameObject.Find(a.target);
			if (go == null) { Debug.LogError("PlayMakerFSM: no object " + a.target); return; }
			switch (a.argType)
			{
				case FsmArgType.String: go.transform.SendMessage(a.method, a.stringArg); break;
				case FsmArgType.Int: go.transform.SendMessage(a.method, a.intArg); break;
				case FsmArgType.Float: go.transform.SendMessage(a.method, a.floatArg); break;
				default: go.SendMessage(a.method); break;
			}
		}
	}
}
