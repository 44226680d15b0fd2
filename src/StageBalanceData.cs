// 적 생성 쿨타임과 게이지 밸런스 (StageLevelData.json 의 "StageBalanceData")
public class StageBalanceData
{
	public int _initialEnemyRegenCooltime;
	public float _enemyRegenCooltimeDecreaseMult;
	public int _minEnemyRegeonCooltime;
	public float _maxCP;
	public float _hitCP;
	public int _justGuardAttackDamage;
}
