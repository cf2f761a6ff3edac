/*
 * Popup announcing an unlocked skill with its name, icon, type and effect text. Begin fills these
 * before opening the popup, and Close calls the stored callback by name.
 */
using UnityEngine;

public class UIPopupSkillUnlocked : UIPanel
{
	public PackedSprite _icon;

	public SpriteText _name;

	public SpriteText _type;

	public SpriteText _desc;

	protected MonoBehaviour scriptWithMethodToInvoke;

	protected string methodToInvoke;

	protected SkillAttribute skill;

	public void Begin(SkillAttribute s)
	{
		// With no caller callback, closing calls GUIEventHandler's EndPopup, since Close does not
		// end the popup itself.
		Begin(s, GUIEventHandler.instance, "EndPopup");
	}

	public void Begin(SkillAttribute s, MonoBehaviour script, string method)
	{
		skill = s;
		scriptWithMethodToInvoke = script;
		methodToInvoke = method;
		Refresh();
		GUIEventHandler.instance.BeginPopup(this);
	}

	public void Refresh()
	{
		if (_name)
		{
			_name.Text = skill.displayName;
		}
		if (_icon)
		{
			_icon.PlayAnim(skill.name);
		}
		if (_type)
		{
			_type.Text = $"({skill.type.ToString()})";
		}
		if (_desc)
		{
			_desc.Text = GameEventHandler.GetSkillEffectString(skill);
		}
	}

	public void Close()
	{
		if (scriptWithMethodToInvoke && 0 < methodToInvoke.Length)
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		}
	}
}
