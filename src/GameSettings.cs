/*
 * Tuning values read from the game settings data. EnemyBoss looks up the last boss by the
 * _finalBossID key here in DataManager's enemy data.
 */
using System.Collections.Generic;

// 게임 설정값 (GameSettings.json)
public class GameSettings
{
	public int _adCoolTimeSec_result;
	public int _stageJumpMax;
	public List<int> _stageJumpPrice;
	public float _stopMotionTime;
	public float _playerGuardDmgRate;
	public float _enemyGuardDmgRate;
	public float _playerHitInvincibleTime;
	public float _enemyWaitAfterPlayerHit;
	public float _justGuardStopMotionTime;
	public int _goldMonsterAppearRate;
	public int _adRatebuff;
	public int _adRateGoldDouble;
	public int _counterHelperDuration;
	public List<int> _secretHp;
	public List<int> _secretReviveSec;
	public List<int> _ghostReviveSec;
	public List<int> _hellfireHP;
	public List<int> _hellfireHPSecRegen;
	public List<int> _hellfireReviveSec;
	public int _adsShieldCount;
	public float _stageJumpPriceMult;
	/// <summary>
	/// Key into DataManager._enemyData for the boss summoned by EventCreateLastBoss.
	/// </summary>
	public string _finalBossID;
	public float _energybeamDmgMult;
}
