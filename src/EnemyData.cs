// 적 한 종류 (EnemyData.json 의 "Enemy")
public class EnemyData
{
	public string _name;
	public E.DIRECTION _direction;
	public float _hp;
	public int _attack;
	public float _appearWaitingTime;
	public int _animatorIndex;
	public string _command;
	/// <summary>
	/// Key passed to DataManager.GetEnemySeqData to get the AI step list EnemyBoss follows.
	/// </summary>
	public string _aiSeq;
	public int _minGold;
	public int _maxGold;
	public string _color;
	public float _killCP;
}
