// 웨이브 구분 (마지막 스테이지 점수와 다음 웨이브 첫 스테이지 이름)
public class StageGoldMonster
{
	public int _clearScore;
	public string _stageSplit;
}
