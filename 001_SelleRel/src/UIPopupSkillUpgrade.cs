/// <summary>
/// Shows a popup describing one skill's current and next level and lets the player buy the upgrade.
/// Begin stores the skill, fills the labels through Refresh and then opens the popup; after a
/// purchase, OnPurchaseSucces runs Refresh again so the labels follow the newly saved level.
/// </summary>
public class UIPopupSkillUpgrade : UIPanel {
	public PackedSprite _icon;
	public SpriteText _name;
	public SpriteText _type;
	public SpriteText _curLv;
	public SpriteText _curEffect;
	public SpriteText _nextLv;
	public SpriteText _nextEffect;

	protected SkillAttribute skill;

	public void Begin(SkillAttribute s) {
		this.skill = s;
		Refresh();
		GUIEventHandler.instance.BeginPopup(this);
	}

	public void Refresh() {
		// Each label is optional, and a null field is simply left out.
		if (null != _name) {
			_name.Text = skill.displayName;
		}
		if (null != _icon) {
			_icon.PlayAnim(skill.name);
		}
		if (null != _type) {
			_type.Text = string.Format("({0})", skill.type.ToString());
		}

		// Level label
		int curLevel = SaveData.GetSkillLevel(skill.id);
		if (null != _curLv) {
			_curLv.Text = string.Format("LV {0}", curLevel);
		}
		if (null != _nextLv) {
			// The next level is the saved level plus one, so saved level 2 shows "LV 2" and "LV
			// 3".
			_nextLv.Text = string.Format("LV {0}", curLevel + 1);
		}

		// Index 0 of the returned array holds the current effect text and index 1 holds the next
		// one.
		string[] desc = GameManager.instance.skillManager.GetUpgradeEffectString(skill, curLevel);
		if (null != _curEffect) {
			_curEffect.Text = desc[0];
		}
		if (null != _nextEffect) {
			_nextEffect.Text = desc[1];
		}
	}// void Refresh()

	public void Close() {
		GUIEventHandler.instance.EndPopup();
	}

	public void OnBuyBtn() {
		if (this.skill == null)
			return;

		GameManager.instance.BuySkill(this.skill.id);
	}

	public void OnPurchaseSucces() {
		Refresh();
	}
}
