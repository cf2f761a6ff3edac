// Stands in for EZ GUI's panels (UIPanelBase, UIPanel, UIPanelManager) and UIManager: a panel is shown by activating its objects, hidden by deactivating them.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelBase : MonoBehaviour, IUIObject
{
	[System.NonSerialized] protected bool m_started;
	protected bool m_controlIsEnabled = true;

	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	protected virtual void Start()
	{
		if (m_started) return;
		m_started = true;
		Init();
	}

	protected virtual void Init() { }

	public virtual void OnInput(POINTER_INFO ptr) { }

	/// <summary>Bringing in shows the panel and everything under it; dismissing hides it all. Nothing is animated.</summary>
	public virtual void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		bool show = mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack;
		gameObject.SetActiveRecursively(show);
	}
}

public class UIPanel : UIPanelBase { }

public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack }

	static UIPanelManager s_instance;
	public static UIPanelManager instance { get { return s_instance; } }

	/// <summary>The panel brought in when the manager starts, if any.</summary>
	public UIPanelBase initialPanel;
	/// <summary>When set, every panel under the manager but the initial one is deactivated at start.</summary>
	public bool deactivateAllButInitialAtStart;

	[System.NonSerialized] UIPanelBase curPanel;
	[System.NonSerialized] bool hiddenAtStart;
	readonly List<UIPanelBase> history = new List<UIPanelBase>();

	public UIPanelBase CurrentPanel { get { return curPanel; } }

	void Awake() { s_instance = this; }

	void OnDestroy() { if (s_instance == this) s_instance = null; }

	void Start()
	{
		if (initialPanel != null) BringIn(initialPanel);
	}

	/// <summary>The panels are deactivated at the end of the first frame, once those set up active in the scene have had their
	/// Start, as panels made active in the editor have when the manager's Start comes after theirs; a panel brought in
	/// meanwhile stays.</summary>
	void LateUpdate()
	{
		if (hiddenAtStart) return;
		hiddenAtStart = true;
		if (deactivateAllButInitialAtStart)
			foreach (UIPanelBase p in GetComponentsInChildren<UIPanelBase>(true)) { if (p != initialPanel && p != curPanel) p.gameObject.SetActiveRecursively(false); }
	}

	/// <summary>Brings in the panel of that name among the manager's children, shown or not.</summary>
	public void BringIn(string panelName)
	{
		foreach (UIPanelBase p in GetComponentsInChildren<UIPanelBase>(true))
		{
			if (p.name == panelName) { BringIn(p); return; }
		}
		Debug.LogError("UIPanelManager: no panel named " + panelName);
	}

	/// <summary>Hides the current panel and shows this one. A panel met earlier in the history is gone back to, dropping what came after it.</summary>
	public void BringIn(UIPanelBase panel)
	{
		if (panel == null) return;
		int back = history.IndexOf(panel);
		if (curPanel != null && curPanel != panel) curPanel.StartTransition(0 <= back ? SHOW_MODE.DismissBack : SHOW_MODE.DismissForward);
		if (0 <= back) history.RemoveRange(back + 1, history.Count - back - 1);
		else history.Add(panel);
		curPanel = panel;
		panel.StartTransition(0 <= back ? SHOW_MODE.BringInBack : SHOW_MODE.BringInForward);
	}

	/// <summary>Hides the current panel and leaves none shown; it leaves the history, so the one before it is the last there.</summary>
	public void Dismiss()
	{
		if (curPanel == null) return;
		curPanel.StartTransition(SHOW_MODE.DismissBack);
		history.Remove(curPanel);
		curPanel = null;
	}
}

public class UIManager : MonoBehaviour
{
	public enum POINTER_TYPE { MOUSE, TOUCHPAD, AUTO_TOUCHPAD, RAY, MOUSE_AND_RAY, TOUCHPAD_AND_RAY, CROSS }

	public POINTER_TYPE pointerType = POINTER_TYPE.TOUCHPAD;

	static UIManager s_instance;

	/// <summary>The scene's UIManager; one is made when the scene has none.</summary>
	public static UIManager instance
	{
		get
		{
			if (s_instance == null) s_instance = new GameObject("UIManager").AddComponent<UIManager>();
			return s_instance;
		}
	}

	void Awake() { if (s_instance == null) s_instance = this; }
}
