/// <summary>
/// Sequence unit that selects the inspector-chosen game mode on GameManager when its sequence
/// begins, and skips this when no GameManager exists.
/// </summary>
[UnityEngine.AddComponentMenu("Sequence/Units/Select Game Mode")]
public class SeqUnitGameMode : SeqUnit
{
    public GameModeID mode;

    public override void BeginSeq()
    {
        if (null == GameManager.instance)
        {
            return;
        }

        GameManager.instance.SelectMode(mode);
    }
}
