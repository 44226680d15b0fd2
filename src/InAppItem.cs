// 인앱 상품 코드와 해당 무기/코스튬 번호
public class InAppItem
{
	public int index;
	public string SKU;
}
