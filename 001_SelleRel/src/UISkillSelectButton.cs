using UnityEngine;

/// <summary>
/// Button that shows the equipped mega punch and a notice mark, and opens skill select on click.
/// </summary>
public class UISkillSelectButton : UIButton
{
	public PackedSprite icon;
	public PackedSprite notice;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		if( !m_started )
		{
			return;
		}
		
		if( !Application.isPlaying )
		{
			return;
		}
		
		// The short delay lets player and save data be ready before the icon and notice are read.
		Invoke("RefreshIcon", 0.01f);
		Invoke ("RefreshNotice", 0.01f);
	}
	
	void RefreshNotice ()
	{
		if (null == notice)
		{
			return;
		}
		
		// The notice is shown only when no mega punch is equipped and at least one is learned.
		bool hideNotice = true;
		
		//when no mega punch is equipped
		if(null == GameManager.instance.player.megaPunchData )
		{
			foreach( SkillAttribute skill in GameManager.instance.skillManager.megapunches )
			{
				//when even one skill level is up, show the notice(!) icon 
				if( 0 < SaveData.GetSkillLevel(skill.id) )
				{
					hideNotice = false;
					break;
				}
			}
		}
	
		notice.Hide(hideNotice);
	}
	
	public void RefreshIcon()
	{
		if (null == icon)
		{
			return;
		}

		int			skillID	= SaveData.GetMegaPunchSkill();
		
		SkillAttribute	skillAttr
			= GameManager.instance.skillManager.GetSkillAttribute(skillID);

		if( skillID == -1 || skillAttr == null )
		{
			icon.Hide(true);
			return;
		}

		MegaPunchData	megaPunch 
			= Constants.instance.GetMegaPunchData(skillAttr.megapunchID);
		
		// With skill data but no mega punch data the icon keeps its previous state.
		if( null == megaPunch )
		{
			return;
		}
		
		icon.Hide(false);
		icon.PlayAnim(megaPunch.name);
	}
	
	public void OnSkillChanged()
	{
		RefreshIcon();
		RefreshNotice();
	}

	/// <summary>
	/// when the skill is not equipped yet, don't popup the skill select event
	/// </summary>
	private void OnClick()
	{
		//when the skill notice icon is shown
		if( null != notice && !notice.IsHidden() )
		{
			string title	= StringTable.instance.GetItem(StringTable.StringId.Tuto_MegaPunch_Ready_Title);
			string message	= StringTable.instance.GetItem(StringTable.StringId.Tuto_MegaPunch_Ready_Desc);
			UIMessageBox.instance.Begin(OnNoticeOK, null, title, message, UIMessageBox.MessageType.OK);
			return;
		}
		
		GUIEventHandler.instance.PopupSkillSelect();
	}
	
	private void OnNoticeOK()
	{
		GUIEventHandler.instance.PopupSkillSelect();
	}
}
