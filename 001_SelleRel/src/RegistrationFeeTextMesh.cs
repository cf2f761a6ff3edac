/// <summary>
/// Shows the registration fee on the meshes, using the fee from Constants when it exists and 500
/// otherwise.
/// </summary>
public class RegistrationFeeTextMesh : TextMeshUpdater
{
	public string _LeagueName=string.Empty;
	protected override string GetMeshTextString()
	{
		int cost=500;
		
		if(null!=Constants.instance) {
			cost=Constants.instance.registrationFee;
		}
		return GameEventHandler.GetRegistrationFeeString(cost);
	}
}
