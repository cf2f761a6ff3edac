/*
 * Sequence unit that, when its sequence begins, resolves a GameObject for the chosen target type:
 * the main camera, the player, the enemy or an award-mode slot. It passes that object to its
 * sequence bundle through SetTarget, and leaves the bundle's target unchanged when nothing
 * resolves.
 */
using UnityEngine;

[AddComponentMenu("Sequence/Units/Target Select")]
public class SeqUnitTargetSelect : SeqUnit
{
    public enum TargetType
    {
        MAIN_CAMERA,
        MAIN_ATHLETE,
        ENEMY_ATHLETE,
        AWARD_1ST,
        AWARD_2ND,
        AWARD_3RD,
        AWARD_EXTRA,
    }
   
    public TargetType _targetType;

    override public void BeginSeq()
    {
        GameObject target = null;

        switch (_targetType)
        {
            case TargetType.MAIN_CAMERA:
                target = Camera.main.gameObject;
                break;

            case TargetType.MAIN_ATHLETE:
                target = GameManager.instance.player.gameObj;
                break;

            case TargetType.ENEMY_ATHLETE:
                target = GameManager.instance.enemy.gameObj;
                break;

            case TargetType.AWARD_1ST:
            case TargetType.AWARD_2ND:
            case TargetType.AWARD_3RD:
            case TargetType.AWARD_EXTRA:
                // Award targets resolve only in award mode; in any other mode target stays null.
                if (GameManager.instance.CheckGameMode(GameModeID.AWARD))
                {
                    AwardMode award = (AwardMode)GameManager.instance.curGameMode;
                    // The four award entries are consecutive in the enum, so subtracting AWARD_1ST
                    // gives slot 0 to 3; for example, AWARD_3RD (5) minus AWARD_1ST (3) gives 2.
                    target = award.GetTarget((int)_targetType - (int)TargetType.AWARD_1ST);
                }
                break;
        }

        if (null != target)
        {
            _seqBundle.SetTarget(target, false);
        }
    }
}
