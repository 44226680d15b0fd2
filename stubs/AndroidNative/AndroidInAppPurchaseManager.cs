// Stands in for Stan's Assets Android Native's AndroidInAppPurchaseManager (Google Play billing); only its inventory is used.
public class AndroidInAppPurchaseManager
{
	public AndroidInventory inventory = new AndroidInventory();
}
