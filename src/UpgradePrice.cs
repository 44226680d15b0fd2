using System.Collections.Generic;

// 레벨별 업그레이드 가격
public class UpgradePrice
{
	public List<int> _data;
}
