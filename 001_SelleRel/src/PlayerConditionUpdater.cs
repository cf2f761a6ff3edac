/*
 * Shows the player's saved condition as a fraction on a child progress bar. The value is either
 * set at once or animated over _duration by a scheduled SetProgressBarValue operation; _endTime
 * marks when that animation ends, so disabling earlier stops its sound.
 */
using UnityEngine;

[AddComponentMenu("Updater/Player Condition")]
public class PlayerConditionUpdater : MonoBehaviour
{
	public float _duration;

	public int _soundIndex = -1;

	public int _soundChannel;

	protected float _endTime;

	protected UIProgressBar _conditionBar;

	public UIProgressBar conditionBar
	{
		get
		{
			return _conditionBar;
		}
	}

	private void Start()
	{
		if (null != gameObject)
		{
			_conditionBar = gameObject.GetComponentInChildren<UIProgressBar>();
		}
		// The first OnEnable ran before the bar was found, so the bar is filled here.
		Refresh();
	}

	private void OnEnable()
	{
		Refresh();
	}

	private void OnDisable()
	{
		if (!(Time.time >= _endTime) && _soundIndex != -1)
		{
			SoundManager.instance.StopSound(_soundChannel);
		}
	}

	public virtual float GetValue()
	{
		// The float cast keeps the division fractional: a condition of 70 with a maximum of 100
		// gives 0.7.
		return (float)SaveData.GetCondition() / Athlete.MAX_CONDITION_VALUE;
	}

	public void Refresh()
	{
		Refresh(animate: false);
	}

	public void Refresh(bool animate)
	{
		if (null != _conditionBar)
		{
			if (animate)
			{
				float startValue = conditionBar.Value;
				// Animates from wherever the bar stands now by the difference to the new value, so
				// repeated calls continue from the current position.
				float deltaValue = GetValue() - startValue;
				Scheduler.instance.AddPeriodOperation(new SetProgressBarValue(conditionBar, startValue, deltaValue, _soundChannel, _soundIndex), 0f, _duration);
				_endTime = Time.time + _duration;
			}
			else
			{
				_conditionBar.Value = GetValue();
			}
		}
	}
}
