// Stands in for Stan's Assets Android Native's billing inventory: the store's products and the user's purchases.
// Both lists start empty (nothing purchased); a test adds entries to them.
using System.Collections.Generic;

public class AndroidInventory
{
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string sku)
	{
		for (int i = 0; i < purchases.Count; i++)
		{
			if (purchases[i].SKU == sku)
				return true;
		}
		return false;
	}
}
