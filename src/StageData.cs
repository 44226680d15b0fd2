/*
 * Holds one stage's tuning values and the list of enemy kinds it can spawn.
 */
using System.Collections.Generic;

// 스테이지 하나 (StageLevelData.json 의 "StageLevelData")
public class StageData
{
	public string _name;
	public int _clearScore;
	public float _attackCP;
	public float _secondCP;
	public float _enemyHpMult;
	public float _enemyRegenCoolTime;
	public List<StagePoolData> _stagePoolData;
}
