// 능력치 업그레이드 한 종류 (공격, 속도, 방어 순)
public class UpgradeData
{
	public Upgrade _data;
}
