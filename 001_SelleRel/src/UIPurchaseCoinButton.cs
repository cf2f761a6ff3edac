/// <summary>
/// After base setup, the button is pointed at OnPopupGoldCoins on the GUI handler.
/// </summary>
public class UIPurchaseCoinButton : UIButton {
	protected override void Start() {
		base.Start();
        
		scriptWithMethodToInvoke = GUIEventHandler.instance;
		methodToInvoke = "OnPopupGoldCoins";
    }
}
