/*
 * Puts one string-table entry, optionally formatted with arguments, into every SpriteText under
 * this object, inactive ones included.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/SpriteTextHelper")]
public class SpriteTextHelper : MonoBehaviour, CustomInspectorHelper 
{
	public StringTable.StringId stringId;

	protected object[]	lastObjs;

	public string stringIdTextField;

	public void Refresh()
	{
		// Clearing the stored arguments makes a later Start apply the plain text.
		lastObjs = null;

		var str = StringTable.instance.GetItem(stringId);
		
		foreach(var textClass in GetComponentsInChildren<SpriteText>(true))
		{
			textClass.Text = str;
		}
	}

	public void Refresh(params object[] objs)
	{
		// Arguments are kept so Start re-applies the formatted text when Refresh ran before Start.
		lastObjs = objs;
		
		var str = string.Format(StringTable.instance.GetItem(stringId), objs);
		
		foreach(var textClass in GetComponentsInChildren<SpriteText>(true))
		{
			textClass.Text = str;
		}
	}

	// Use this for initialization
	void Start () 
	{
		if(lastObjs == null)
		{
			Refresh();
		}
		else
		{
			Refresh(lastObjs);
		}
	}
}
