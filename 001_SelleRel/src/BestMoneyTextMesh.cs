/// <summary>
/// Supplies a text mesh with the saved best money for the named league, with grouped thousands, a
/// leading minus for negatives and "0" for zero.
/// </summary>
public class BestMoneyTextMesh : TextMeshUpdater
{
    public string _LeagueName;

    protected override string GetMeshTextString()
    {
        return SaveData.GetLeagueBestMoney(_LeagueName).ToString("#,#;-#,#;0");
    }
}
