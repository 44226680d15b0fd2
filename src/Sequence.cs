// AI 행동 한 단계
public class Sequence
{
	public string _stateName;
	public float _stateTime;
	public bool _seqSplit;
	public float _stateTime_range;
}
