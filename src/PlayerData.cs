/*
 * Holds the player's base stats and a table of states by name. Clone gives a copy with its own
 * field values and a new dictionary of states.
 */
using System.Collections.Generic;

// 플레이어 기본 능력치 (PlayerData.json 의 "PlayerData" 와 "PlayerStateData")
public class PlayerData
{
	public float _hp;
	public E.DIRECTION _direction;
	public float _attack;
	public float _defence;
	public float _attackRate;
	public float _critRate;
	public float _critDmgMult;
	public float _justGuardTime;
	public float _counterAttackDmgMult;
	public float _superCcounterAttackDmgMult;
	public float _attackCP;
	public float _counterAttackCPMult;
	public float _skillShotDmgMult;
	public float _skillShotStunTime;
	public int _skillShotReloadCount;
	public int _maxSkillShotBullet;

	public int _testatklv;
	public int _testdeflv;
	public int _testspdlv;

	public Dictionary<string, PlayerStateData> _dicStateData;

	// 인게임에서 바꿔 쓸 복사본. 상태 테이블도 따로 갖는다.
	public object Clone()
	{
		// MemberwiseClone copies field values, so without the next step both copies would share
		// one dictionary. The new dictionary still holds the same PlayerStateData objects, so
		// editing one entry shows in both copies.
		PlayerData copy = (PlayerData)MemberwiseClone();
		if (_dicStateData != null)
		{
			copy._dicStateData = new Dictionary<string, PlayerStateData>(_dicStateData);
		}
		return copy;
	}
}
