/*
 * Popup announcing a completed achievement and its reward. On first use the instance property
 * creates the popup from a tagged prefab under the panel manager. Begin stores the achievement and
 * opens the popup, and the next Update fills the name and reward texts. Close either shows the
 * next queued completion or ends the popup and calls the stored callback.
 */
using UnityEngine;

public class UIPopupAchievementComplete : UIPanel
{
	public SpriteText _name;

	public SpriteText _rewardName;

	public PackedSprite _rewardIcon;

	protected static UIPopupAchievementComplete _instance;

	protected MonoBehaviour scriptWithMethodToInvoke;

	protected string methodToInvoke;

	protected AchievementData _achievement;

	protected bool dirty;

	public static UIPopupAchievementComplete instance
	{
		get
		{
			// Returns null if no prefab carries the tag; otherwise it relies on the new object's
			// Awake having set _instance during creation.
			if (null == _instance)
			{
				GameObject prefab = (GameObject)ResourceManager.instance.FindResourceWithTag("PopupAchievementComplete");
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

	public void Begin(AchievementData achievement, MonoBehaviour script, string method)
	{
		scriptWithMethodToInvoke = script;
		methodToInvoke = method;
		Begin(achievement);
	}

	public void Begin(AchievementData achievement)
	{
		// The texts are filled in the next Update rather than here, once per Begin.
		dirty = true;
		_achievement = achievement;
		GUIEventHandler.instance.BeginPopup(this);
	}

	private void Update()
	{
		if (dirty)
		{
			UpdateName();
			UpdateReward();
			dirty = false;
		}
	}

	private void UpdateName()
	{
		if (null != _name)
		{
			string format = StringTable.instance.GetItem(StringTable.StringId.Menu_AchievementListName);
			_name.Text = string.Format(format, _achievement.name);
		}
	}

	private void UpdateReward()
	{
		if (null != _rewardName)
		{
			StringTable.StringId stringId = StringTable.StringId.Menu_PopUp_AchievementMissionReward;
			// Reward types other than Cash and Item keep the generic reward string.
			switch (_achievement.rewardType)
			{
			case AchievementData.eRewardType.Cash:
				stringId = StringTable.StringId.Menu_PopUp_AchievementMissionRewardCash;
				break;
			case AchievementData.eRewardType.Item:
				stringId = StringTable.StringId.Menu_PopUp_AchievementMissionRewardItem;
				break;
			}
			string format = StringTable.instance.GetItem(stringId);
			_rewardName.Text = string.Format(format, _achievement.rewardText);
			if (_rewardIcon)
			{
				// The icon's frame index is the reward type's numeric value.
				_rewardIcon.PlayAnim((int)_achievement.rewardType);
			}
		}
	}

	public void OnOK()
	{
		Close();
	}

	public void Close()
	{
		// Queued completions are shown one after another in this same popup. EndPopup and the
		// callback run only after the queue is empty, and the callback is then let go.
		AchievementData achievementData = GameManager.instance.achievementManager.DequeueComplete();
		if (achievementData != null)
		{
			Begin(achievementData);
			return;
		}
		GUIEventHandler.instance.EndPopup();
		// The callback is invoked by method name with zero delay, and only when a name is set.
		if (scriptWithMethodToInvoke && 0 < methodToInvoke.Length)
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		}
		scriptWithMethodToInvoke = null;
	}
}
