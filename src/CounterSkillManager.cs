using UnityEngine;

// 저스트 가드 반격 스킬. 0 : 카운터("CounterSkill"), 1 : 슈퍼 카운터("CounterSkill_Upgrade").
// 스킬이 지나가며 충돌체가 켜진 적을 모두 맞춘다. (CBaseEmemy.OnTriggerEnter2D 와 같은 피해)
public class CounterSkillManager : MonoBehaviour
{
	public void SkillActive(int type)
	{
		float multiple = 1.0f;
		if (type == 1)
		{
			multiple = GameManager.Instance.GetPlayerSuperCounter();
		}

		EnemyManager enemyManager = GameManager.Instance._enemyManager;
		if (enemyManager._bossAppear)
		{
			enemyManager._bossEnemy.UnitCounterDamaged(multiple);
			return;
		}

		for (int i = 0; i < enemyManager._enemyLive.Count; ++i)
		{
			if (enemyManager._enemyLive[i]._collider.enabled)
			{
				enemyManager._enemyLive[i].UnitCounterDamaged(multiple);
			}
		}
	}
}
