using UnityEngine;

/// <summary>
/// List row for a skill: shows a locked or available overlay and a level mark, rebuilt only when
/// they change.
/// </summary>
public class UIShopSkillIcon : UIListItem
{
	protected enum eIconState
	{
		Hide = 0,
		Available,
		Locked
	};

	protected GameObject	_gameObj;
	protected eIconState	_state = eIconState.Hide;
	
	protected GameObject	_level;
	protected GameObject	_icon;
	/// <summary>
	/// int.MinValue never equals a real level, so the first UpdateLevel always writes the text.
	/// </summary>
	protected int			_curLevel = int.MinValue;

	public virtual int		id	{ get { return null==skill ? -1 : skill.id; } }
	public	SkillAttribute	skill { get { return null != data  ? data as SkillAttribute : null; } }
	
	protected override void Start ()
	{
		base.Start ();
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		
		_gameObj = gameObject;
	}
	
	protected void CreateLevelText()
	{		
		GameObject	go = Constants.instance.shopItemIcon._level;
		_level = CommonAction.CreateGameObjectAndAttach(go, _gameObj);
	}
	
	public virtual void RefreshItemIcon()
	{
		if( null == skill )
		{
			return;
		}

		UpdateIcon();
		UpdateLevel();
	}

	protected void UpdateIcon()
	{
		GameObject	prefab	= null;
		eIconState	state	= eIconState.Hide;
		
		StatUpgradeInfo upgrade = GameManager.instance.player.upgrades;
		int	curLv	 = SaveData.GetSkillLevel(skill.id);
		
		//when it reaches to the maximum level, don't show anything!
		if( curLv < skill.maxLevel )
		{
			//which icon do you wearing?
			if( skill.IsLocked(upgrade) )
			{
				state = eIconState.Locked;
				prefab = Constants.instance.shopItemIcon._locked;
			}
			else
			{
				state = eIconState.Available;
				prefab = Constants.instance.shopItemIcon._grayed;
			}
		}

		//if it's the same, don't refresh the icon
		if( state == _state )
		{
			return;
		}
		
		//dynamic loaded equipment icon!
		//material is changed, it has to be refreshed
		RemoveIcon();
		
		//create the new icon
		if( null != prefab )
		{
			_icon = CommonAction.CreateGameObjectAndAttach(prefab, _gameObj);
			_icon.transform.localPosition += Constants.instance.shopItemIcon._offset;
		}
		
		_state = state;
	}

	protected void UpdateLevel()
	{
		int curLv = SaveData.GetSkillLevel(skill.id);

		//if there is no mark and it's able to show the level, create it!
		if( null == _level && 1 < skill.maxLevel && 0 < curLv )
		{
			CreateLevelText();
		}
		
		if( null == _level || _curLevel == curLv )
		{
			return;
		}
		
		string mark = GameEventHandler.GetSkillLevelString(curLv);

		SpriteText[] texts = _level.GetComponentsInChildren<SpriteText>();
        foreach( SpriteText text in texts )
        {
            text.Text = mark;
        }
		
		_curLevel = curLv;
	}

	public void RemoveIcon()
	{
		CommonAction.SafeDestroy(_icon);
		_icon = null;
	}
}
