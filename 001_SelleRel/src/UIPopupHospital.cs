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
			if (null == _instance)
			{
				GameObject gameObject = (GameObject)ResourceManager.instance.FindResourceWithTag("PopupHospital");
				if ((bool)gameObject)
				{
					GameObject gameObject2 = UIPanelManager.instance.gameObject;
					CommonAction.CreateGameObjectAndAttach(gameObject, gameObject2);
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
		string text = string.Empty;
		string text2 = string.Empty;
		text = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_CureFee);
		text2 = string.Format(text, cureFee);
		if (_DescTextFee != null)
		{
			SpriteText[] descTextFee = _DescTextFee;
			foreach (SpriteText spriteText in descTextFee)
			{
				spriteText.Text = text2;
			}
		}
		text = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_CureEffect);
		text2 = string.Format(text, cureValue);
		if (_DescTextEffect != null)
		{
			SpriteText[] descTextEffect = _DescTextEffect;
			foreach (SpriteText spriteText2 in descTextEffect)
			{
				spriteText2.Text = text2;
			}
		}
	}

	public void Begin()
	{
		// The popup is opened first; the fee and effect texts come from Constants on every Begin.
		GUIEventHandler.instance.BeginPopup(this);
		Refresh();
	}

	public void OnOK()
	{
		// The cure itself is handled by GUIEventHandler; this popup does not end itself here.
		GUIEventHandler.instance.OnWorldSeriesCure();
	}

	public void OnCancel()
	{
		GUIEventHandler.instance.EndPopup();
	}
}
