/*
 * Adds or removes game money of one of two kinds, chosen by _coco, scaled by the purchased
 * quantity, and formats the amount for display.
 */
using UnityEngine;

public class PurchaseGameMoney : PurchaseBase {
    public bool _coco;
	public int	_money;
	
	public bool isCoCo
	{
		get
		{
			return _coco;
		}
	}
	
	public int	money
	{
		get
		{
			return _money;
		}
	}
	
	public override void 		purchaseSuccessful(int quantity)
	{
		int currrentGameMoney = SaveData.GetMoney(isCoCo);
		// Adds money times quantity, e.g. 1000 with quantity 3 adds 3000; withdrawal subtracts the
		// same amount with no lower bound.
		currrentGameMoney += money * quantity;		
		SaveData.SetMoney(isCoCo, currrentGameMoney);
	}

    public override void         purchaseWithdraw(int quantity)
    {
        int currrentGameMoney = SaveData.GetMoney(isCoCo);
        currrentGameMoney -= money * quantity;      
        SaveData.SetMoney(isCoCo, currrentGameMoney);
    }

	public override string		desc
	{
		get
		{
			// The custom format groups digits per the current culture; zero formats as an empty
			// string.
			return money.ToString("#,#");
		}
	}

	public override string		displayName
	{
		get
		{
            StringTable.StringId nameId = isCoCo ? StringTable.StringId.Common_GameCashName : StringTable.StringId.Common_GameMoneyName;
            return string.Format("{0} {1}", StringTable.instance.GetItem(nameId), money.ToString("#,#"));
		}
	}
}
