/*
 * Base component for purchasable rewards; by default it has empty texts and does nothing on
 * purchase or withdrawal.
 */
using UnityEngine;

public class PurchaseBase : MonoBehaviour {
	virtual public string		desc
	{
		get
		{
			return string.Empty;
		}
	}

	virtual public string		displayName
	{
		get
		{
			return string.Empty;
		}
	}

	virtual public void 		purchaseSuccessful(int quantity){}
	virtual public void         purchaseWithdraw(int quantity){}
}
