// Stands in for EZ GUI's controls (AutoSpriteControlBase, UIButton, UIListItem, UIStateToggleBtn, UIProgressBar, UITextField) and their input types.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG, DRAG_MOVE, RELOAD_PRESS, REPEAT_PRESS }

	/// <summary>
	/// This stub's pointer info carries only the event and inputDelta. EZ GUI's POINTER_INFO also
	/// holds the pointer's screen position, its ray and the object it hit.
	/// </summary>
	public INPUT_EVENT evt;
	public Vector3 inputDelta;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IUIObject
{
	bool controlIsEnabled { get; set; }
	void OnInput(POINTER_INFO ptr);
}

public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;
	/// <summary>The label child that shows the control's text, if any.</summary>
	public SpriteText spriteText;

	protected bool m_controlIsEnabled = true;
	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;
	object m_data;

	public object data { get { return m_data; } set { m_data = value; } }

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public virtual string Text
	{
		get { return spriteText != null ? spriteText.Text : ""; }
		set { if (spriteText != null) spriteText.Text = value; }
	}

	public virtual void OnInput(POINTER_INFO ptr) { }

	/// <summary>Runs what the control was set up to run: methodToInvoke on scriptWithMethodToInvoke after delay, then changeDelegate.</summary>
	protected void InvokeTarget()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
		if (changeDelegate != null) changeDelegate(this);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public bool repeat;
	public AudioSource soundOnClick;
	public AudioSource soundOnOver;

	protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;

	public override bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			m_controlIsEnabled = value;
			SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED);
		}
	}

	public void SetControlState(CONTROL_STATE s)
	{
		m_ctrlState = s;
		SetState((int)s);
	}

	public override void OnInput(POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled || IsHidden()) return;
		if (inputDelegate != null) inputDelegate(ref ptr);

		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.MOVE:
				if (m_ctrlState != CONTROL_STATE.OVER)
				{
					SetControlState(CONTROL_STATE.OVER);
					if (soundOnOver != null) soundOnOver.PlayOneShot(soundOnOver.clip);
				}
				break;
			case POINTER_INFO.INPUT_EVENT.PRESS:
			case POINTER_INFO.INPUT_EVENT.DRAG:
				SetControlState(CONTROL_STATE.ACTIVE);
				break;
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				SetControlState(UIManager.instance.pointerType == UIManager.POINTER_TYPE.TOUCHPAD ? CONTROL_STATE.NORMAL : CONTROL_STATE.OVER);
				break;
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				SetControlState(CONTROL_STATE.NORMAL);
				break;
		}

		if (repeat ? m_ctrlState == CONTROL_STATE.ACTIVE : ptr.evt == whenToInvoke)
		{
			if (ptr.evt == whenToInvoke && soundOnClick != null) soundOnClick.PlayOneShot(soundOnClick.clip);
			InvokeTarget();
		}
	}
}

public class UIListItem : UIButton
{
	/// <summary>The list that made this item; it is told when the item is chosen.</summary>
	public UIListBase list { get; internal set; }

	bool m_selected;

	public bool selected
	{
		get { return m_selected; }
		set { m_selected = value; SetControlState(value ? CONTROL_STATE.ACTIVE : m_controlIsEnabled ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED); }
	}

	public override void OnInput(POINTER_INFO ptr)
	{
		base.OnInput(ptr);
		if (m_controlIsEnabled && !IsHidden() && ptr.evt == whenToInvoke && list != null) list.DidSelect(this);
	}
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	/// <summary>How many states the button steps through, 0 to stateCount-1.</summary>
	public int stateCount = 2;

	protected int curStateIndex;

	public int StateNum { get { return curStateIndex; } }

	public virtual void SetToggleState(int s)
	{
		curStateIndex = s;
		SetState(s);
	}

	public override void OnInput(POINTER_INFO ptr)
	{
		if (!m_controlIsEnabled || IsHidden()) return;
		if (inputDelegate != null) inputDelegate(ref ptr);
		if (ptr.evt != whenToInvoke) return;
		SetToggleState((curStateIndex + 1) % Mathf.Max(1, stateCount));
		InvokeTarget();
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
	public float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

public class UITextField : AutoSpriteControlBase
{
	public string text = "";
	/// <summary>Most characters kept; 0 keeps all.</summary>
	public int maxLength;

	public override string Text
	{
		get { return text; }
		set { SetInputText(value, (value ?? "").Length); }
	}

	/// <summary>Takes the keyboard's text, cut to maxLength, and shows it; returns the text kept.</summary>
	public virtual string SetInputText(string inputText, int insertPt)
	{
		inputText = inputText ?? "";
		if (0 < maxLength && maxLength < inputText.Length) inputText = inputText.Substring(0, maxLength);
		text = inputText;
		if (spriteText != null) spriteText.Text = text;
		return text;
	}

	/// <summary>The keyboard closed with this text: it is set, then changeDelegate and the commit method run, as EZ GUI does.</summary>
	public void Commit(string inputText)
	{
		SetInputText(inputText, (inputText ?? "").Length);
		InvokeTarget();
	}
}
