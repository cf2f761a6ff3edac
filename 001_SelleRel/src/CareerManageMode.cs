/*
 * Career hub shown between league matches. When selected it shows the player alone with the saved
 * condition and exhausted fatigue, hides the enemy, enters the game menu state and brings in the
 * league panel; it is playable only in the paid app.
 */
using UnityEngine;

public class CareerManageMode : GameMode
{
    public CareerManageMode()
    {
        _modeID = GameModeID.CAREER_MANAGE;
    }

    public void Start()
    {
    }

    public override bool IsPlayable()
    {
        return SaveData.IsPaidApp();
    }

    public override void OnGameStart()
    {
        enabled = true;
    }

    public override void OnSelected()
    {
        GameManager.instance.LookAtEachOther(false);
        GameCamera.instance.followToPlayer = false;
        GameManager.instance.player.SetCondition(SaveData.GetCondition());
        GameManager.instance.player.Exhaust(); // exhaust fatigue
        GameManager.instance.player.Show(true);
        GameManager.instance.enemy.Show(false);
        
        GameManager.instance.StateInput(GameManager.GameStateID.GAME_MENU);
        GameManager.eventHandler.OnGameSelect();
        GUIEventHandler.instance.BringLeaguePanel();
    }

    public override void CheckPopupNotice()
    {
        // Only achievement notices are checked; the base notice chain is never called.
        if (CheckPopupNoticeAchievements())
            return;
    }
}
