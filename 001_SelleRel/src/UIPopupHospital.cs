/*
 * Popup offering the cure, showing its fee and effect from Constants through localized format
 * strings. Begin opens it and fills the texts; OK hands the cure over to GUIEventHandler, and
 * Cancel just ends the popup.
 */
using UnityEngine;

public class UIPopupHospital : UIPanel
{
	public SpriteText[] _DescTextFee;

	public SpriteText[] _DescTextEffect;

	protected static UIPopupHospital _instance;

	public static UIPopupHospital instance
	{
		get
		{
			// Created from the tagged prefab on first use; returns null when the prefab is
			// missing.
			if (null == _instance)
			{
				GameObject prefab = (GameObject)ResourceManager.instance.FindResourceWithTag("PopupHospital");
				if (prefab)
				{
					CommonAction.CreateGameObjectAndAttach(prefab, UIPanelManager.instance.gameObject);
				}
			}
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
	}

	public void Refresh()
	{
		int cureFee = Constants.instance.cureFee;
		int cureValue = Constants.instance.cureValue;
		string format = string.Empty;
		string desc = string.Empty;
		format = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_CureFee);
		desc = string.Format(format, cureFee);
		// Every text in the array gets the same formatted line; a null array is skipped.
		if (_DescTextFee != null)
		{
			foreach (SpriteText spriteText in _DescTextFee)
			{
				spriteText.Text = desc;
			}
		}
		format = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_CureEffect);
		desc = string.Format(format, cureValue);
		if (_DescTextEffect != null)
		{
			foreach (SpriteText spriteText in _DescTextEffect)
			{
				spriteText.Text = desc;
			}
		}
	}

	public void Begin()
	{
		GUIEventHandler.instance.BeginPopup(this);
		Refresh();
	}

	public void OnOK()
	{
		GUIEventHandler.instance.OnWorldSeriesCure();
	}

	public void OnCancel()
	{
		GUIEventHandler.instance.EndPopup();
	}
}
