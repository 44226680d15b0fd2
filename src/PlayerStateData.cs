// 플레이어 상태 하나 (이름, 애니메이션, 우선순위, 캔슬 가능 시간)
public class PlayerStateData
{
	public string _name;
	public string _animName;
	public int _rank;
	public float _stateOverTime;
	public float _stateChangeTime;
}
