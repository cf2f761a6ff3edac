/*
 * Game mode for the menu screen. Selecting it brings in the menu panel once the game has started,
 * relaxes both boxers, shows only the player and forces the GAME_MENU state.
 */
using UnityEngine;

public class MenuMode : GameMode
{
    public MenuMode() : base()
    {
        // Set in the constructor, so modeName reports MENU as soon as the component exists.
        _modeID = GameModeID.MENU;
    }
    
    // Use this for initialization
    public void Start()
    {}

    public override bool IsPlayable()
    {
        return true;
    }

    public override void OnGameStart()
    {
        enabled = true;
    }

    public virtual void BringInPanel()
    {
        if (GameManager.instance.started)
        {
            GUIEventHandler.instance.BringInMenuPanel();
        }
    }

    public override void OnSelected()
    {
        BringInPanel();
        GameManager.instance.LookAtEachOther(false);
        GameCamera.instance.followToPlayer = false;

        GameManager.instance.player.Relax(true);
        GameManager.instance.enemy.Relax(true);

        GameManager.instance.player.Show(true);
        GameManager.instance.enemy.Show(false);

        GameManager.instance.StateInputForce(GameManager.GameStateID.GAME_MENU);

        GameManager.eventHandler.OnGameSelect();
    }

    /// <summary>
    /// A shorter popup chain with only achievements and unlocks; when neither applies it ends the
    /// popup instead of bringing in a result panel.
    /// </summary>
    public override void CheckPopupNotice()
    {
        if (CheckPopupNoticeAchievements())
            return;

        if (CheckPopupNoticeUnlock())
            return;

        GUIEventHandler.instance.EndPopup();
    }

	public override NewAttackResult CalcAttackResult(Athlete hitter, Athlete target)
	{
		// Returns null, so no attack result is computed in the menu.
		return null;
	}
}
