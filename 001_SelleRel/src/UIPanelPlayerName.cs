/// <summary>
/// Passes the text field's contents to GameManager as the player name; Back does nothing.
/// </summary>
public class UIPanelPlayerName : UIPanel
{
	public UITextField nameInput;

	public void OnNext()
	{
		GameManager.instance.RegisterPlayerName(nameInput.text);
	}

	public void OnBack()
	{
	}
}
