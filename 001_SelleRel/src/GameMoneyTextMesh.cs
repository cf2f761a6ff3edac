/*
 * Shows the saved coin count with group separators and registers itself as the GUI handler's
 * current money text.
 */
using UnityEngine;

public class GameMoneyTextMesh : TextMeshUpdater
{
	protected override string GetMeshTextString()
	{
		int coin = SaveData.GetCoin();
		// The third section prints zero as "0"; the "#,#" pattern alone would print nothing for
		// zero.
		return coin.ToString("#,#;-#,#;0");
	}

	protected override void SetCurrentUpdater()
	{
		if (null != GUIEventHandler.instance)
		{
			GUIEventHandler.instance.curGameMoneyText = this;
		}
	}
}
