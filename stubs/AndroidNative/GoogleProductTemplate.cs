// Stands in for Stan's Assets Android Native's GoogleProductTemplate (a Google Play product's details).
public class GoogleProductTemplate
{
	public string SKU;
	public string title;
	public string price;
	public string priceCurrencyCode;
	public string originalJson;
}
