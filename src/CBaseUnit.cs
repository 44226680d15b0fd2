using UnityEngine;
using System.Collections.Generic;

// 유닛 공통 (플레이어, 일반 몬스터, 보스).
// 상태 이름(StateToKey)은 애니메이터 트리거 이름이자 PlayerStateData 의 이름이고, 몬스터 AI 시퀀스의 stateName 이다.
public class CBaseUnit : MonoBehaviour
{
	public Animator _animator;
	public AnimationClip[] _animation;

	public float _hp;
	public float _attack;
	public E.DIRECTION _direction;
	public E.UNITSTATE _state;

	// 지금 동작을 끊고 다른 상태로 바꿀 수 있는지 (EventCanChangeState 가 켜고, 상태가 바뀌면 꺼진다)
	public bool _canChangeState;
	public bool _isDamaged;
	public bool _isNoDamageMode;
	public bool _isGuardMode;
	public bool _isCounterAttack;
	public bool _isActivedCounterAttack;
	public bool _isLive = true;

	// 가드를 올린 시각 (저스트 가드 판정)
	public float _guardTime;

	public virtual bool PlayerStateChange(E.UNITSTATE state)
	{
		_state = state;

		string key = StateToKey(state);
		_animator.SetTrigger(key);

		// 가드는 버튼을 떼기 전까지 유지 (EventGuardOff 가 끈다)
		if (state == E.UNITSTATE.GUARD)
		{
			_animator.SetBool(key + "_Bool", true);
			_isGuardMode = true;
		}

		_canChangeState = false;
		return true;
	}

	// 0 보다 크면 next 가 cur 를 끊을 수 있다.
	public int CheckStateRank(E.UNITSTATE cur, E.UNITSTATE next)
	{
		Dictionary<string, PlayerStateData> stateData = DataManager.Instance._playerData._dicStateData;

		return stateData[StateToKey(next)]._rank - stateData[StateToKey(cur)]._rank;
	}

	public string StateToKey(E.UNITSTATE state)
	{
		switch (state)
		{
			case E.UNITSTATE.IDLE: return "Idle";
			case E.UNITSTATE.PREATTACK: return "PreAttack";
			case E.UNITSTATE.ATTACK: return "Attack";
			case E.UNITSTATE.ATTACK_2: return "Attack2";
			case E.UNITSTATE.ATTACK_3: return "Attack3";
			case E.UNITSTATE.ATTACK_4: return "Attack4";
			case E.UNITSTATE.ATTACK_5: return "Attack5";
			case E.UNITSTATE.CRITICAL_1: return "Critical1";
			case E.UNITSTATE.CRITICAL_2: return "Critical2";
			case E.UNITSTATE.SATTACK_1: return "SAttack1";
			case E.UNITSTATE.SATTACK_2: return "SAttack2";
			case E.UNITSTATE.SATTACK_3: return "SAttack3";
			case E.UNITSTATE.COUNT_ATTACK: return "CountAttack";
			case E.UNITSTATE.GUARD: return "Guard";
			case E.UNITSTATE.DAMAGED: return "Damaged";
			case E.UNITSTATE.STUN: return "Stun";
			case E.UNITSTATE.DEAD: return "Dead";
			case E.UNITSTATE.TIME_OUT_DEAD: return "TimeOutDead";
			case E.UNITSTATE.JUMPUP: return "JumpUp";
			case E.UNITSTATE.JUMPDOWN: return "JumpDown";
			case E.UNITSTATE.SKIPACTION: return "SkipAction";
		}
		return state.ToString();
	}

	public E.UNITSTATE StringToState(string stateName)
	{
		foreach (E.UNITSTATE state in System.Enum.GetValues(typeof(E.UNITSTATE)))
		{
			if (StateToKey(state) == stateName)
			{
				return state;
			}
		}

		// PreAttack2, PreAttack3 은 따로 된 상태가 없어 PreAttack 으로 본다.
		if (stateName.StartsWith("PreAttack"))
		{
			return E.UNITSTATE.PREATTACK;
		}
		return E.UNITSTATE.IDLE;
	}
}
