/// <summary>
/// On enable, plays the animation whose index equals the current game mode's grade for its reward
/// type.
/// </summary>
public class UIRewardGradeIcon : PackedSprite
{
	public eRewardType _RewardType;

	public eRewardType rewardType
	{
		get
		{
			return _RewardType;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (null != GameManager.instance)
		{
			int rewardGrade = GameManager.instance.curGameMode.GetRewardGrade(rewardType);
			PlayAnim(rewardGrade);
		}
	}
}
