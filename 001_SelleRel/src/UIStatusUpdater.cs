/*
 * Shows each stat type as three bars and a total number, and animates the bars toward new values.
 * The bars show level alone, training combined with level, and that total with worn item effects
 * applied. Awake finds the stat children by name and builds one animator per bar for each stat
 * index. Start sets m_started, so OnEnable resets and refreshes only on enables after the first
 * start. Refresh gives each bar a duration from its distance and _Speed, starts the animators and
 * a looping scoring sound, and Update moves the bars each frame until the longest duration has
 * passed, then stops the sound.
 */
using UnityEngine;

/// <summary>
/// Updates a progress bar
/// </summary>
[AddComponentMenu("Updater/Status")]
public class UIStatusUpdater : MonoBehaviour
{
    /// <summary>
    /// Linear tween of one UIProgressBar value from _from to _to over _duration seconds, starting
    /// at _beginTime.
    /// </summary>
    public class ProgressBarAnimator
    {
        protected UIProgressBar _bar;

        protected float _from;
        protected float _to;
        protected float _beginTime;
        protected float _duration;

        public ProgressBarAnimator(UIProgressBar bar)
        {
            _bar = bar;
            
            _from = 0f;
            _to = 1f;
            _beginTime = 0f;
            _duration = 0f;
        }

        /// <summary>
        /// The bar jumps to s at once, then moves toward d.
        /// </summary>
        public void Start(float s, float d, float duration)
        {
            _from = s;
            _to = d;
            _beginTime = Time.time;
            _duration = duration;
            _bar.Value = _from;
        }

        /// <summary>
        /// Continues from the bar's current value, so an animation already under way changes course
        /// without a jump.
        /// </summary>
        public void Start(float d, float duration)
        {
            _from = _bar.Value;
            _to = d;
            _beginTime = Time.time;
            _duration = duration;
        }

        public float Value
        {
            set
            {
                if (null != _bar)
                {
                    _bar.Value = value;
                }
            }
            get
            {
                return null != _bar ? _bar.Value : 0f;
            }
        }

        public void Update()
        {
            // Once the bar sits exactly on the target, nothing more is computed; a ratio clamped
            // at 1 makes Lerp return exactly _to.
            if (_bar.Value == _to)
            {
                return;
            }

            // Example: from 0.2 to 0.6 over 1 second, 0.5 seconds in, the ratio is 0.5 and the bar
            // shows 0.4.
            float ratio = Mathf.Clamp01((Time.time - _beginTime) / _duration);
            _bar.Value = Mathf.Lerp(_from, _to, ratio);
        }
    }

    protected bool m_started = false;
    protected UIStatusUpdater.ProgressBarAnimator[] _barBase;
    protected UIStatusUpdater.ProgressBarAnimator[] _barTraining;
    protected UIStatusUpdater.ProgressBarAnimator[] _barItem;
	protected TextMesh[] _txtTotal;
	protected SpriteText[] _spriteTotal;
	protected float _endTime = 0f;
	protected bool _animating = false;

	/// <summary>
	/// _Speed is in stat points per second and _MaxDuration caps any single bar; a 30-point move at
	/// speed 10 would take 3 seconds but is capped at 2.
	/// </summary>
	public float _Speed = 10f;
	public float _MaxDuration = 2f;

	public bool resetOnEnable = true;
	public bool refreshOnEnable = true;

    /// <summary>
    /// Zeroes every bar and text without touching _animating or the sound.
    /// </summary>
    public void Reset()
    {
        foreach (UIStatusUpdater.ProgressBarAnimator it in _barBase)
        {
            if (null == it)
            {
                continue;
            }
            it.Value = 0f;
        }

        foreach (UIStatusUpdater.ProgressBarAnimator it in _barTraining)
        {
            if (null == it)
            {
                continue;
            }
            it.Value = 0f;
        }

        foreach (UIStatusUpdater.ProgressBarAnimator it in _barItem)
        {
            if (null == it)
            {
                continue;
            }
            it.Value = 0f;
        }

        foreach (TextMesh it in _txtTotal)
        {
            if (null == it)
            {
                continue;
            }

            it.text = "0";
        }

		foreach (SpriteText it in _spriteTotal) {
			if (null == it) {
				continue;
			}

			it.Text = "0";
		}
    }

    public void Refresh()
    {
        StatUpgradeInfo level = SaveData.GetLevelStatus();
        StatUpgradeInfo training = SaveData.GetUpgrade();

        // The training value is combined with the level through Add, so its bar shows both
        // together; item starts from a Clone of that and then has worn item effects applied.
        training.Add(level);

        StatUpgradeInfo item = training.Clone();
        ShopData.ApplyItemEffect(item, SaveData.GetWearingItems());

        Refresh(level, training, item);
    }

	public void RefreshImmediately() {

        StatUpgradeInfo level = SaveData.GetLevelStatus();
		StatUpgradeInfo training = SaveData.GetUpgrade();
		
        training.Add(level);
		
		StatUpgradeInfo item = training.Clone();
		ShopData.ApplyItemEffect(item, SaveData.GetWearingItems());

		RefreshImmediately(level, training, item);
	}
	
	/// <summary>
	/// Sets bar values directly with no animation and no sound; each value is divided by
	/// _statusPointMax, so 50 points with a max of 200 gives 0.25.
	/// </summary>
	public void RefreshImmediately(StatUpgradeInfo level, StatUpgradeInfo training, StatUpgradeInfo item) {
		float max = Constants.instance._statusPointMax;

		for (int i = 0, total = (int)StatUpgradeInfo.Type.TOTAL_COUNT; i < total; ++i) {
			StatUpgradeInfo.Type type = (StatUpgradeInfo.Type)i;
			int value = item.GetValue(type);

			_barBase[i].Value = level.GetValue(type) / max;
			_barTraining[i].Value = training.GetValue(type) / max;
			_barItem[i].Value = value / max;
			
			if (null != _txtTotal[i]) {
				_txtTotal[i].text = value.ToString();
			}
			if (null != _spriteTotal[i]) {
				_spriteTotal[i].Text = value.ToString();
			}
		}

	}

    /// <summary>
    /// A null level or training leaves those bars as they are, which OnTrainingSuccess uses to keep
    /// the level bars still.
    /// </summary>
    public void Refresh(StatUpgradeInfo level, StatUpgradeInfo training, StatUpgradeInfo item)
    {

		float longestDuration = 0f;
		float max = Constants.instance._statusPointMax;
		
        for (int i = 0, total = (int)StatUpgradeInfo.Type.TOTAL_COUNT; i < total; ++i)
        {
            StatUpgradeInfo.Type type = (StatUpgradeInfo.Type)i;
            float value = item.GetValue(type);

			if (null != level)
			{
				float baseValue = level.GetValue(type);
				// Converts the bar's fraction back into points to measure the move; with a max of
				// 200, a bar at 0.25 is 50 points, a new value of 80 gives a distance of 30 and 3
				// seconds at speed 10, capped to 2.
				float baseDistance = Mathf.Abs(baseValue - _barBase[i].Value * max);
				float baseDuration = Mathf.Min(_MaxDuration, baseDistance / _Speed);
				longestDuration = Mathf.Max(baseDuration, longestDuration);
				
	            _barBase[i].Start(baseValue / max, baseDuration);
			}

			if (null != training)
			{
				float trainingValue = training.GetValue(type);
				float trainingDistance = Mathf.Abs(trainingValue - _barTraining[i].Value * max);
				float trainingDuration = Mathf.Min(_MaxDuration, trainingDistance / _Speed);
				longestDuration = Mathf.Max(trainingDuration, longestDuration);
				
	            _barTraining[i].Start(trainingValue / max, trainingDuration);
			}

			float itemDistance = Mathf.Abs(value - _barItem[i].Value * max);
			float itemDuration = Mathf.Min(_MaxDuration, itemDistance / _Speed);
			longestDuration = Mathf.Max(itemDuration, longestDuration);
            _barItem[i].Start(value / max, itemDuration);

			if (null != _txtTotal[i]) {
                // The total is shown truncated to a whole number.
                _txtTotal[i].text = ((int)value).ToString();
            }
            if (null != _spriteTotal[i])
            {
                _spriteTotal[i].Text = ((int)value).ToString();
            }
        }

		// The sound loops only if some bar moves; _endTime marks when the longest bar finishes.
		_animating = 0f < longestDuration ? true : false;
		_endTime = Time.time + longestDuration;
		if (_animating) {
			SoundManager.instance.PlaySound (SoundManager.SCORING_SOUND_NAME, true);
		}
		else {
			SoundManager.instance.StopSound (SoundManager.SCORING_SOUND_NAME);
		}
    }

    protected void OnEnable()
    {
	    // The enable that comes before Start skips the reset and refresh.
	    if (!m_started)
	    {
	        return;
	    }

		if (resetOnEnable)
		{
        	Reset();
		}

		if (refreshOnEnable)
		{
        	Refresh();
		}
    }

    /// <summary>
    /// Stops the looping sound when hidden; the null check covers a missing SoundManager instance.
    /// </summary>
    protected void OnDisable()
    {
		if (null != SoundManager.instance) {
			SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
		}
    }

    protected void Awake()
    {
	    // Arrays are sized by TOTAL_COUNT and indexed by casting StatUpgradeInfo.Type to int.
	    int n = (int)StatUpgradeInfo.Type.TOTAL_COUNT;
	    
	    _barBase = new ProgressBarAnimator[n];
	    _barTraining = new ProgressBarAnimator[n];
	    _barItem = new ProgressBarAnimator[n];
	    _txtTotal = new TextMesh[n];
		_spriteTotal = new SpriteText[n];
	    
	    Transform trans = gameObject.transform;
	    // Child names are matched by substring in this order, so a name containing both "Health"
	    // and "Jab" goes to HEALTH; unmatched children are ignored.
	    for (int i = 0; i < trans.GetChildCount(); ++i)
	    {
	        Transform child = trans.GetChild(i);
	        if (child.name.Contains("Health"))
	        {
	            Init(child, (int)StatUpgradeInfo.Type.HEALTH);
	        }
	        else if (child.name.Contains("Jab"))
	        {
	            Init(child, (int)StatUpgradeInfo.Type.JAB);
	        }
	        else if (child.name.Contains("Hook"))
	        {
	            Init(child, (int)StatUpgradeInfo.Type.HOOK);
	        }
	        else if (child.name.Contains("Uppercut"))
	        {
	            Init(child, (int)StatUpgradeInfo.Type.UPPERCUT);
	        }
	        else if (child.name.Contains("Mental"))
	        {
	            Init(child, (int)StatUpgradeInfo.Type.MENTAL);
	        }
	    }
    }

    protected void Start()
    {
        if (m_started)
        {
            return;
        }
        m_started = true;
    }

    /// <summary>
    /// Inside one stat child, grandchildren named with "Data", "LV", "Training" or "Item" fill that
    /// stat's slots, and the first match for a slot is kept.
    /// </summary>
    protected void Init(Transform parent, int index)
    {
        for (int i = 0; i < parent.GetChildCount(); ++i)
        {
            Transform child = parent.GetChild(i);

			// A "Data" child may supply a TextMesh, a SpriteText or both.
			if (child.name.Contains("Data"))
			{
				if (null == _txtTotal[index]) {
					_txtTotal[index] = child.GetComponent<TextMesh>();
				}

				if (null == _spriteTotal[index]) {
					_spriteTotal[index] = child.GetComponent<SpriteText>();
				}
			}
			else if (child.name.Contains("LV"))
			{
				if (null == _barBase[index]) {
					_barBase[index] = new ProgressBarAnimator(child.GetComponent<UIProgressBar>());
				}
			}
			else if (child.name.Contains("Training"))
			{
				if (null == _barTraining[index]) {
					_barTraining[index] = new ProgressBarAnimator(child.GetComponent<UIProgressBar>());
				}
			}
			else if (child.name.Contains("Item"))
			{
				if (null == _barItem[index]) {
					_barItem[index] = new ProgressBarAnimator(child.GetComponent<UIProgressBar>());
				}
			}

        }
    }

	protected void Update() {

		if (!_animating) {
			return;
		}

		UpdateProgressBar (_barBase);
		UpdateProgressBar (_barTraining);
		UpdateProgressBar (_barItem);

		// Stops after the longest duration; every animator's ratio clamps at 1, so the last frames
		// land on each target.
		if (Time.time >= _endTime) {
			SoundManager.instance.StopSound(SoundManager.SCORING_SOUND_NAME);
			_animating = false;
		}

	}

	protected void UpdateProgressBar(ProgressBarAnimator[] bars) {

		foreach (UIStatusUpdater.ProgressBarAnimator it in bars) {
			if (null == it) {
        		continue;
    		}

			it.Update();
		}
	}

	/// <summary>
	/// The item bars take the values in the player's upgrades rather than the saved worn items, and
	/// the level bars are left alone.
	/// </summary>
	public void OnTrainingSuccess()
	{
	    StatUpgradeInfo level = SaveData.GetLevelStatus();
	    StatUpgradeInfo training = SaveData.GetUpgrade();
	    
	    training.Add(level);

	    Refresh(null, training, GameManager.instance.player.upgrades);
	}
}
