using System.Collections.Generic;

// 레벨당 증가량과 레벨에 따라 열리는 패시브
public class Upgrade
{
	public float _increaseAmount;
	public List<Passive> _skillUnlock;
}
