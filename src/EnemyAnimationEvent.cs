/*
 * Relays animation events to the enemy held in _baseEnemy. Unity animation events call public
 * methods on the animated object by name, and each method here only forwards to its counterpart on
 * _baseEnemy.
 */
using UnityEngine;

public class EnemyAnimationEvent : MonoBehaviour 
{
	/// <summary>
	/// Set in the Inspector. No relay checks it for null, so if it is unset the first event that
	/// fires throws.
	/// </summary>
	public CBaseEmemy _baseEnemy;

	public void EventPreAttackNotice()
	{
		_baseEnemy.EventPreAttackNotice();
	}

	public void EventAttackNotie()
	{
		_baseEnemy.EventAttackNotie();
	}

	/// <summary>
	/// An animation event passes its float parameter here, and a direct call with no argument
	/// passes 0.
	/// </summary>
	public void EventAttackNoticeDisable(float time = 0)
	{
		_baseEnemy.EventAttackNoticeDisable(time);
	}

	public void EventReadyToNextAttack()
	{
		_baseEnemy.ReadyToNextAttack();
	}

	public void EventAttackActive()
	{
		_baseEnemy.AttackActive();
	}

	public void EventMonsterSkill1()
	{
		_baseEnemy.MonsterSkill1();
	}

	public void EventSwordAttack()
	{
		_baseEnemy.EventSwordAttack();
	}

	public void EventSwordAttack2()
	{
		_baseEnemy.EventSwordAttack2();
	}

	public void EventWolfAttack()
	{
		_baseEnemy.EventWolfAttack();
	}

	public void MonsterSkillMeteoStart()
	{
		_baseEnemy.MonsterSkillMeteoStart();
	}

	public void MonsterSkillMeteoEnd()
	{
		_baseEnemy.MonsterSkillMeteoEnd();
	}

	public void EventMonsterSkill2()
	{
		_baseEnemy.MonsterSkill2();
	}

	public void EventWolfMonsterPreAttack()
	{
		_baseEnemy.EventWolfMonsterPreAttack();
	}

	public void EventMonsterPreAttack()
	{
		_baseEnemy.EventMonsterPreAttack();
	}

	public void EventMonsterEndPreAttack()
	{
		_baseEnemy.EventMonsterEndPreAttack();
	}

	public void EventMonsterSkill3()
	{
		_baseEnemy.MonsterSkill3();
	}

	public void EventDeadEffect()
	{
		_baseEnemy.EventDeadEffect();
	}

	/// <summary>
	/// Reaches the same enemy method as EventReadyToNextAttack, just as AttackActive matches
	/// EventAttackActive, so a clip may name either one.
	/// </summary>
	public void ReadyToNextAttack()
	{
		_baseEnemy.ReadyToNextAttack();
	}

	public void AttackActive()
	{
		_baseEnemy.AttackActive();
	}
}
