/*
 * Sequence unit that sets one of two game flags when its sequence begins: whether GameCamera
 * follows the player, or the GameManager.LookAtEachOther state. Each setter returns silently when
 * its manager instance is missing.
 */
using UnityEngine;

[AddComponentMenu("Sequence/Units/Flag")]
public class SeqUnitFlag : SeqUnit
{
    public enum FlagType
    {
        GAME_CAMERA_FOLLOW,
        FACING_BOXER,
    }

    public FlagType _Flag;
    public bool _Enable;    

    override public void BeginSeq()
    {
        // _Enable is passed through unchanged, so the same unit type turns a flag both on and off.
        switch (_Flag)
        {
            case FlagType.GAME_CAMERA_FOLLOW:
                EnableGameCamera(_Enable);
                break;

            case FlagType.FACING_BOXER:
                EnableFacing(_Enable);
                break;
        }
    }

    protected void EnableGameCamera(bool enable)
    {
        if (null == GameCamera.instance) { return; }
        GameCamera.instance.followToPlayer = enable;
    }

    protected void EnableFacing(bool enable)
    {
        if (null == GameManager.instance) { return; }
        GameManager.instance.LookAtEachOther(enable);
    }
}
