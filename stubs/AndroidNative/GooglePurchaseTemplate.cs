// Stands in for Stan's Assets Android Native's GooglePurchaseTemplate (a Google Play purchase).
public class GooglePurchaseTemplate
{
	public string SKU;
	public string originalJson;
	public string signature;
}
