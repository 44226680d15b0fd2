// 업그레이드 레벨에서 열리는 패시브
public class Passive
{
	public string _passive;
	public int _unlockLevel;
}
