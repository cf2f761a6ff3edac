/*
 * Options panel that, on each enable, mirrors the saved vibration, music, sound and tutorial
 * settings onto toggle buttons and fills the version texts. Each handler writes its toggle back to
 * the options. Toggle state 0 means on and 1 means off, both when reading and when writing.
 */
using UnityEngine;

public class UIPanelOptions : UIPanel
{
	public UIStateToggleBtn _vibration;

	public UIStateToggleBtn _bgm;

	public UIStateToggleBtn _sound;

	public UIStateToggleBtn _tutorial;

	public SpriteTextHelper _version;

	public SpriteTextHelper _builds;

	public SpriteTextHelper _csode;

	private void OnEnable()
	{
		if (!m_started)
		{
			return;
		}
		if (_vibration)
		{
			if (CommonAction.isVibratable)
			{
				_vibration.SetToggleState((!Option.instance.vibrationON) ? 1 : 0);
			}
			else
			{
				// Scaled to zero rather than deactivated, which hides the toggle on devices that
				// cannot vibrate.
				_vibration.transform.localScale = Vector3.zero;
			}
		}
		if (_bgm)
		{
			_bgm.SetToggleState((!Option.instance.bgmON) ? 1 : 0);
		}
		if (_sound)
		{
			_sound.SetToggleState((!Option.instance.soundON) ? 1 : 0);
		}
		if (_tutorial)
		{
			_tutorial.SetToggleState((!SaveData.IsShowTutorial()) ? 1 : 0);
		}
		if (_version)
		{
			_version.Refresh(Constants.bundleVersion);
		}
		if (_builds)
		{
			_builds.Refresh(Constants.buildVersion);
		}
		if (_csode)
		{
			// On Android or iOS vendors the text shows the lower-cased device UUID; elsewhere its
			// object is destroyed and the field cleared, so later enables skip it.
			if ("Android" == Constants.vendor || "iOS" == Constants.vendor)
			{
				_csode.Refresh(RalratiaHelper.getDeviceUUID().ToLower());
				return;
			}
			CommonAction.SafeDestroy(_csode.gameObject);
			_csode = null;
		}
	}

	private void OnOptionBgm()
	{
		if (null != Option.instance)
		{
			Option.instance.bgmON = IsStateOn(_bgm);
		}
	}

	private void OnOptionSound()
	{
		if (null != Option.instance)
		{
			Option.instance.soundON = IsStateOn(_sound);
		}
	}

	private void OnOptionVibration()
	{
		if (null != Option.instance)
		{
			bool wasOn = Option.instance.vibrationON;
			bool isOn = IsStateOn(_vibration);
			Option.instance.vibrationON = isOn;
			// Vibrates once as feedback, only on an off-to-on change and not when the state stays
			// on.
			if (wasOn != isOn && isOn)
			{
				CommonAction.Vibrate();
			}
		}
	}

	private void OnOptionTutorial()
	{
		SaveData.SetShowTutorial(IsStateOn(_tutorial));
	}

	private bool IsStateOn(UIStateToggleBtn button)
	{
		if (null == button)
		{
			return false;
		}
		return 0 == button.StateNum;
	}
}
