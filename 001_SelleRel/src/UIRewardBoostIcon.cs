/// <summary>
/// On enable, hidden unless the current game mode is boosted for its booster type; left alone when
/// there is no GameManager.
/// </summary>
public class UIRewardBoostIcon : PackedSprite
{
	public eBoosterType _BoostType;

	public eBoosterType boostType
	{
		get
		{
			return _BoostType;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (null != GameManager.instance)
		{
			bool active = GameManager.instance.curGameMode.IsBoosted(boostType);
			Hide(!active);
		}
	}
}
