/*
 * Runs the player unit in a Unity combat scene: it reads stats and upgrade levels in Start, turns
 * input from keys, buttons and force touch into attack, skill-shot and guard actions, and resolves
 * incoming hits as a skill-shot block, a just guard, a normal guard, a shield break or a real hit.
 * Start also adds animation events to the clips, and the animator then calls back into
 * EventCanChangeState and EventChangeState to open cancel windows and end states. Shared flags
 * such as _isGuardMode, _isNoDamageMode, _isCounterAttack, _canChangeState and _isDamaged tie
 * these paths together, so each handler checks and resets them in a set order. Normal hits fill
 * the skill gauge through the Skillgauge property, and each skill shot uses one reload's worth of
 * it. Many coroutines are started and stopped by string name, so their method names must stay
 * unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UnitPlayer : CBaseUnit
{
	/// <summary>
	/// Assigned in Start from DataManager's player data Clone(). Every calc method reads base stats
	/// from here, so it must be set before the first Skillgauge assignment or any attack.
	/// </summary>
	private PlayerData _currentPlayerStat;
	// 게이지
	[HideInInspector] public int _skillgauge;
	private int _skillBulletCount;

	private int _atkLv;
	private int _spdLv;
	private int _defLv;

	public MeshRenderer _skillWeaponMeshRenderer;
	private List<SkinnedMeshRenderer> _playerBodyMeshRenderers = new List<SkinnedMeshRenderer>();
	private List<MeshRenderer> _normalWeaponMeshRenderer = new List<MeshRenderer>();
	[HideInInspector] public List<Animator> _adShieldEffect = new List<Animator>();

	/// <summary>
	/// Multiplier where 1 means no buff. AttackCalc multiplies by it, and DefenceCalc adds
	/// (_adsBuff - 1) to the defence bonus.
	/// </summary>
	private float _adsBuff = 1;

	// 치명타 여부 변수
	private bool _isCritical;
	/// <summary>
	/// Set by Counter and cleared when JustGuardBuff ends. While it is true, PlayerStateChange
	/// plays attack and critical states at AttackSpeedAfterJustGuardCalc speed.
	/// </summary>
	private bool _spdUpBuff;
	public GameObject _spdUpBuffEffect;

	private PassiveEffect _passiveEffect;
	private float _weaponAtk;

	/// <summary>
	/// Hit-stop length in seconds, loaded in Start from game settings. Both JustGuardDelay and
	/// SkillshotDelay use it.
	/// </summary>
	private float _justGuardStopMotionTime;

	public ParticleSystem[] _skipGunEffect;
	public ParticleSystem _leftGunEffect;
	public ParticleSystem _leftCriGunEffect;
	public ParticleSystem _rightGunEffect;
	public ParticleSystem _rightCriGunEffect;
	public ParticleSystem[] _guardEffect;
	public ParticleSystem _skillGunEffect;
	public ParticleSystem _damagedEffect;
	public ParticleSystem _jguardEffect;
	public ParticleSystem _adAuraEffect;
	public GameObject _adShieldObject;
	public ParticleSystem _adShieldCrashEffect;
	public GameObject _adShieldEffectLine;
	public ParticleSystem _fireballDamage;
	public ParticleSystem _meteoDamaged;
	public ParticleSystem _windKnifeDamaged;
	public ParticleSystem _deathScytheDamaged;
	public ParticleSystem _bombDamaged;
	public ParticleSystem _darkballDamaged;

	private bool _tutorialSkillCheck;
	public int _adsShieldCount;
	/// <summary>
	/// Round-robin index into _csMgr, wrapped to 0 in JustGuardDelay before use.
	/// </summary>
	private int _csPoolOrder;
	public CounterSkillManager[] _csMgr;
	private string _lastCommand;
	public EnemyManager _emTest;
	public CommandManager _commandManager;
	public TextAsset _playerJson;
	public ParticleSystem _crptParticle;
	public bool _isAttackBtnHold;
	public bool _isShieldClick;

	private static int atakState = Animator.StringToHash( "Base.Atak1" );


	// 계산 부분---------------------------------------------------------------------------------------------------------
	private float AttackCalc()
	{
		// Flat attack is base plus upgrade step times level plus weapon bonus, then scaled by the
		// passive bonus and the ads buff. With attack 10, step 2, level 3, weapon 4, bonus 0.5 and
		// buff 1: (10 + 6 + 4) × 1.5 × 1 = 30.
		return ( _currentPlayerStat._attack + DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._increaseAmount * _atkLv + _weaponAtk ) * 
			( 1 + _passiveEffect._totalDmgUp ) * _adsBuff;
	}

	private float CriticalAttackCalc()
	{
		// With attack 30 and a crit multiplier of 1.5, a critical hit does 45.
		return AttackCalc() * _currentPlayerStat._critDmgMult;
	}

	private float CriticalRateCalc()
	{
		// Returned as a fraction. OnUnitAttack multiplies it by 100 to compare against a 0–99
		// roll.
		return _currentPlayerStat._critRate + _passiveEffect._critUp;
	}

	public float CounterAttackCalc()
	{
		// The multiplier gets 1 added, so with a stat multiplier of 1.5 and a passive of 0.2 a
		// counter does 2.7 × AttackCalc().
		return AttackCalc() * ( _currentPlayerStat._counterAttackDmgMult + 1 + _passiveEffect._caDmgUp );
	}

	public float SuperCounterAttackMult()
	{
		return _currentPlayerStat._superCcounterAttackDmgMult;
	}

	private float AttackSpeedPerSecCalc()
	{
		// Attacks per second. Start uses it to shorten the cancel point of attack clips, and
		// JustGuard speed is built on top of it.
		return ( _currentPlayerStat._attackRate + DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._increaseAmount * _spdLv ) * ( 1 + _passiveEffect._speedUp );
	}

	private float SkillAttackSpeedCalc()
	{
		// Used directly as animator speed for the three skill-attack states, so 1 means normal
		// playback.
		return ( 1 + _passiveEffect._fastSkillMotion );
	}

	private float AttackSpeedAfterJustGuardCalc()
	{
		return AttackSpeedPerSecCalc() * ( 1+_passiveEffect._spdUpAfterJguard );
	}

	private float JDBuffTimeCalc()
	{
		return _passiveEffect._spdUpAfterJguard;
	}

	public int SkillShotReloadCalc()
	{
		// Gauge points needed for one skill bullet, e.g. a base of 5 minus a passive of 1 gives 4
		// hits per bullet. The Skillgauge setter divides by this value, so it must stay above
		// zero.
		return _currentPlayerStat._skillShotReloadCount - _passiveEffect._reloadHitDecrease;
	}
	
	private float JustGuardTimeCalc()
	{
		// Length in seconds of the just-guard window, measured from _guardTime.
		return _currentPlayerStat._justGuardTime + _passiveEffect._jguardTimeIncrease;
	}

	private float DefenceCalc( float damage )
	{
		// Defence percent is base plus upgrades, scaled by passive and ads bonus, and then taken
		// off damage. With defence 10 + 2×5, bonus 0.5 and buff 1 the reduction is 30%, so 100
		// becomes 70. Mathf.Max keeps the result at 0 or more when the reduction passes 100%.
		return Mathf.Max( damage * ( 1 - ( ( _currentPlayerStat._defence + DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._increaseAmount * _defLv ) * ( 1 + _passiveEffect._totalDefUp + ( _adsBuff - 1 ) ) ) * 0.01f ), 0 );
	}

	private float SkillAttackCalc()
	{
		return AttackCalc() * _currentPlayerStat._skillShotDmgMult * ( 1 + _passiveEffect._totalSkillDmgUp );
	}

	// 데미지 계산식
	private float AttackDmg()
	{
		// Reading a critical result also clears _isCritical, so each roll from OnUnitAttack
		// affects one hit only.
		float dmg = AttackCalc();

		if ( _isCritical )
		{
			dmg = CriticalAttackCalc();
			_isCritical = false;
		}
		
		return dmg;
	}
	//---------------------------------------------------------------------------------------------------------

	// 게이지 셋팅
	private int Skillgauge
	{
		get { return _skillgauge; }
		set
		{
			// Sets the raw value, then clamps it and derives the bullet count before refreshing
			// the UI. The tutorial callback below gets the value before the clamp.
			_skillgauge = value;
			if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL )
			{
				GameManager.Instance.RefreshTutorialSkillBulletCount( _skillgauge );
			}
			int reload = SkillShotReloadCalc();


			// Caps the gauge at one reload past the bullet maximum. With reload 4 and a maximum of
			// 4 bullets the cap is 20.
			_skillgauge = Mathf.Min( reload * (_currentPlayerStat._maxSkillShotBullet + 1), _skillgauge );
			if ( _skillgauge == 0 )
			{
				_skillBulletCount = 0;
			}
			else
			{
				// Whole reloads become bullets, capped at the maximum. A gauge of 13 with reload 4
				// gives 3 bullets.
				_skillBulletCount = Mathf.Min( _skillgauge / reload, _currentPlayerStat._maxSkillShotBullet );
			}

			// _tutorialSkillCheck makes the tutorial skill prompt fire only the first time a
			// bullet becomes available.
			if (_skillBulletCount == 1 && _tutorialSkillCheck == false && GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
			{
				_tutorialSkillCheck = true;
				GameManager.Instance.TutorialSkillGo();
			}

			// The second argument is the part-filled segment. It is normally the remainder (13 % 4
			// = 1), but when the quotient is exactly 4 the full reload value is passed instead of
			// 0.
			if ((_skillgauge / reload) == 4)
			{
				GameManager.Instance.DisplaySkillGauge(_skillBulletCount, reload);
			}
			else
			{
				GameManager.Instance.DisplaySkillGauge(_skillBulletCount, _skillgauge % reload);
			}
		}
	}

	public int SkillBulletCount()
	{
		return _skillBulletCount;
	}

	// 피격 여부
	public bool IsDamaged()
	{
		return _isDamaged;
	}

	private void Awake()
	{
		DataManager dataManager = DataManager.Instance;

		var N = SimpleJSON.JSON.Parse( _playerJson.text );

		SimpleJSON.JSONNode cells = N["PlayerData"];
	}

	void Start()
	{
		// Body renderers are chosen by material-name substrings. DamagedEffect and the blink
		// coroutines act only on renderers found here.
		SkinnedMeshRenderer[] bodymr = _animator.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		for ( int i = 0; i < bodymr.Length; i++ )
		{
			if ( bodymr[i].material.name.Contains( "player_front" ) || bodymr[i].material.name.Contains( "player_back" ) )
			{
				_playerBodyMeshRenderers.Add( bodymr[i] );
			}
		}

		// The one renderer matching the skill-gun material becomes _skillWeaponMeshRenderer, and
		// it replaces any Inspector value. Matching normal-weapon renderers are collected for
		// swapping and blinking.
		MeshRenderer[] weaponmr = _animator.gameObject.GetComponentsInChildren<MeshRenderer>();
		for ( int i = 0; i < weaponmr.Length; i++ )
		{
			if ( weaponmr[i].material.name.Contains( "gun_large_01" ) )
			{
				_skillWeaponMeshRenderer = weaponmr[i];
			}
			else if ( weaponmr[i].material.name.Contains( "shopImg_wep_basic" ) )
			{
				_normalWeaponMeshRenderer.Add( weaponmr[i] );
			}
		}

		// Begins with the skill gun hidden and the normal guns shown.
		EventSwapToNormalWeapon();

		_crptParticle.Stop();

		// Stats, levels and passives must be loaded before the clip loop below, because that loop
		// calls AttackSpeedPerSecCalc.
		_currentPlayerStat = ( DataManager.Instance._playerData.Clone() ) as PlayerData;
		_atkLv = DataManager.Instance.PlayerAtkLv;
		_spdLv = DataManager.Instance.PlayerSpeedLv;
		_defLv = DataManager.Instance.PlayerDefLv;

		_passiveEffect = PassiveManager.Instance.GetPassiveData();
		_weaponAtk = PassiveManager.Instance._weaponDamage;


		// State 정보 가져와서 설정
		Dictionary<string, PlayerStateData> stateData = DataManager.Instance._playerData._dicStateData;

		_animation = _animator.runtimeAnimatorController.animationClips;

		for ( int i = 0; i < _animation.Length; ++i )
		{
			// Each clip name needs at least one underscore, and the token after it must be a key
			// in the state dictionary. Otherwise this line or the lookup below throws.
			string[] tokens = _animation[i].name.Split( '_' );
			string stateString = tokens[1];

			PlayerStateData state = stateData[stateString];
			float stateChangeTime = state._stateChangeTime;

			if ( stateString.CompareTo( "Attack1" ) == 0
				|| stateString.CompareTo( "Attack2" ) == 0
				|| stateString.CompareTo( "Attack3" ) == 0
				|| stateString.CompareTo( "Attack4" ) == 0
				|| stateString.CompareTo( "Attack5" ) == 0
				|| stateString.CompareTo( "Critical1" ) == 0
				|| stateString.CompareTo( "Critical2" ) == 0)
			{
				// Faster attacks open the cancel window sooner. A 0.8 s clip at 2 attacks per
				// second becomes cancellable at 0.4 s, and the value is never later than the clip
				// length.
				stateChangeTime = _animation[i].length / AttackSpeedPerSecCalc();
				if ( _animation[i].length < stateChangeTime )
					stateChangeTime = _animation[i].length;
			}

			// These states get no events added here, so they neither open a cancel window nor end
			// through EventChangeState.
			if ( stateString.CompareTo( "Dead" ) == 0
				|| stateString.CompareTo( "GuardOn" ) == 0
				|| stateString.CompareTo( "Guard" ) == 0
				|| stateString.CompareTo( "GuardOff" ) == 0
				|| stateString.CompareTo( "JumpDown" ) == 0)
			{
				continue;
			}

			// These states can't be cancelled. They only end through EventChangeState at the
			// clip's last frame.
			if ( stateString.CompareTo( "Damaged" ) == 0
				|| stateString.CompareTo("JumpUp") == 0
				|| stateString.CompareTo("SkipAction") == 0)
			{
				// 강제로 종료하는 state
				AnimationEvent evt = new AnimationEvent();
				evt.time = _animation[i].length;
				evt.functionName = "EventChangeState";
				evt.stringParameter = stateString;

				// AnimationClip.events returns a copy, so an existing EventChangeState is retimed
				// in the copy and written back instead of being added twice when Start runs again
				// on shared clips.
				AnimationEvent[] curEvent = _animation[i].events;
				bool bAdded = true;
				for ( int j = 0; j < curEvent.Length; ++j )
				{
					if ( curEvent[j].functionName.CompareTo( evt.functionName ) == 0 )
					{
						bAdded = false;
						if ( !Mathf.Approximately( curEvent[j].time, evt.time ) )
							curEvent[j].time = evt.time;
					}
				}
				_animation[i].events = curEvent;

				if ( bAdded )
					_animation[i].AddEvent( evt );

				continue;
			}
			else
			{
				// 캔슬 가능한 State
				AnimationEvent evt = new AnimationEvent();
				// Cancel point at stateChangeTime. It is added unless an EventCanChangeState
				// already sits at that same time.
				evt.time = Mathf.Min( stateChangeTime, _animation[i].length );
				evt.functionName = "EventCanChangeState";
				AnimationEvent[] curEvent = _animation[i].events;

				bool bAdded = true;
				for ( int j = 0; j < curEvent.Length; ++j )
				{
					if ( curEvent[j].functionName.CompareTo( evt.functionName ) == 0 )
					{
						if ( Mathf.Approximately( curEvent[j].time, evt.time ) )
							bAdded = false;
					}
				}
				if ( bAdded )
					_animation[i].AddEvent( evt );
				// The array is read again after AddEvent so that the end-event check below also
				// sees the cancel event just added.
				curEvent = _animation[i].events;


				// 강제로 종료하는 state
				bAdded = true;
				AnimationEvent endEvt = new AnimationEvent();
				endEvt.time = _animation[i].length;
				endEvt.functionName = "EventChangeState";
				endEvt.stringParameter = stateString;

				for ( int j = 0; j < curEvent.Length; ++j )
				{
					if ( curEvent[j].functionName.CompareTo( endEvt.functionName ) == 0 )
					{
						bAdded = false;
						if ( !Mathf.Approximately( curEvent[j].time, endEvt.time ) )
							curEvent[j].time = endEvt.time;
					}
				}
				_animation[i].events = curEvent;
				if ( bAdded )
					_animation[i].AddEvent( endEvt );
			}

		}
		
		// 스킬 게이지 세팅.
		GameManager.Instance.InitSkillGauge(SkillShotReloadCalc());
		// Runs after InitSkillGauge so the setter's first DisplaySkillGauge call draws an empty
		// gauge on the freshly set UI.
		Skillgauge = 0;

		// Hit invincibility length and the guard damage factor come from game settings. Damaged
		// and UnbeatableTime depend on these values.
		_unbeatableTime = DataManager.Instance._gameSettings._playerHitInvincibleTime;
		_guardDmgRate = DataManager.Instance._gameSettings._playerGuardDmgRate;

		_justGuardStopMotionTime = DataManager.Instance._gameSettings._justGuardStopMotionTime;
	}
	public void DisplayAdsBuff()
	{
		// Shield count is the passive shield bonus plus the ad bonus when the ad buff flag is set.
		// Calling this again adds more clones on top of the ones already in _adShieldEffect.
		_adsShieldCount = _passiveEffect._shieldUp;
		// The template is switched on only while it is cloned, so the clones start active while
		// the template itself ends up hidden.
		_adShieldObject.gameObject.SetActive( true );
		if ( PassiveManager.Instance.AdsBuffFlag )
		{
			_adsShieldCount += DataManager.Instance._gameSettings._adsShieldCount;
		}

		if ( _adsShieldCount > 0 )
		{
			_adShieldEffectLine.SetActive(true);
			_adShieldCrashEffect.gameObject.SetActive(true);
		}

		for ( int i = 0; i < _adsShieldCount; ++i )
		{
			GameObject shield = Instantiate( _adShieldObject );
			shield.transform.SetParent( this.gameObject.transform, false );

			_adShieldEffect.Add(shield.GetComponent<Animator>());
		}
		_adShieldObject.gameObject.SetActive( false );
		if ( _adsShieldCount > 0 )
			AdsShieldEffectPlay();
	}

	private bool CanPlayerStateChange(E.UNITSTATE state)
	{
		// Same checks as the start of PlayerStateChange, but it changes nothing. OnUnitAttack uses
		// it to decide whether to roll an attack.
		bool bResult = false;

		if ( state == E.UNITSTATE.IDLE && _state == E.UNITSTATE.IDLE )
			return bResult;

		// 캔슬 가능인게 아니면
		if ( !_canChangeState && state != E.UNITSTATE.IDLE )
		{
			int stateRank = CheckStateRank( _state, state );

			// 기존에 하던 액션을 풀 수 없으면
			if ( stateRank <= 0 )
			{
				return bResult;
			}
		}

		bResult = true;

		return bResult;
	}

	public override bool PlayerStateChange(E.UNITSTATE state)
	{
		// An IDLE request while already idle is refused. When the state can't be cancelled, only a
		// request that CheckStateRank ranks above the current state gets through, and IDLE
		// requests skip the rank check.
		bool bResult = false;

		if ( state == E.UNITSTATE.IDLE && _state == E.UNITSTATE.IDLE )
			return bResult;

		// 캔슬 가능인게 아니면
		if ( !_canChangeState && state != E.UNITSTATE.IDLE)
		{
			int stateRank = CheckStateRank(_state, state);

			// 기존에 하던 액션을 풀 수 없으면
			if(stateRank <= 0)
			{
				return bResult;
			}
		}

		// Speed and weapon changes apply only when the base class accepts the new state.
		if(base.PlayerStateChange(state))
		{
			if ( state == E.UNITSTATE.SATTACK_1 || state == E.UNITSTATE.SATTACK_2 || state == E.UNITSTATE.SATTACK_3 )
			{
				// Skill states keep the skill weapon, because the normal-weapon swap below is
				// skipped for them.
				_animator.speed = SkillAttackSpeedCalc();
			}
			else
			{
				if ( _spdUpBuff
					&& ( state == E.UNITSTATE.ATTACK
					|| state == E.UNITSTATE.ATTACK_2
					|| state == E.UNITSTATE.ATTACK_3
					|| state == E.UNITSTATE.ATTACK_4
					|| state == E.UNITSTATE.ATTACK_5
					|| state == E.UNITSTATE.CRITICAL_1
					|| state == E.UNITSTATE.CRITICAL_2 ) )
				{
					_animator.speed = AttackSpeedAfterJustGuardCalc();
				}
				else if ( state != E.UNITSTATE.COUNT_ATTACK )
				{
					// COUNT_ATTACK keeps whatever speed the animator already has, and every other
					// state resets to 1.
					_animator.speed = 1;
				}
				EventSwapToNormalWeapon();
			}
			if ( _animator.GetBool( "Guard_Bool" ) )
			{
				SoundManager.Instance.PlaySFXSound( "SFX_GuardOn" );
			}
		}
		
		// Once the rank gate is passed, callers get true whether or not the base class accepted
		// the change.
		bResult = true;
		return bResult;
	}

	public void EventCanChangeState()
	{
		// Animation event at a clip's cancel point. A counter attack ends here unless the player
		// is still guarding.
		if ( _isCounterAttack && !_isGuardMode )
			_isCounterAttack = false;

		// Outside a skill shot the action simply becomes cancellable. During a skill shot with the
		// guard button up, the skill ends the same way. With the guard held, OnUnitGuard re-runs
		// to enter guard, unless the guard was released during the shot.
		if (_isNoDamageMode == false)
		{
			_canChangeState = true;
		}
		else if(_isShieldClick == false)
		{
			_isNoDamageMode = false;
			_canChangeState = true;
		}
		else
		{
			if ( _isGuardReleaseWhileSkillShot == false )
			{
				_isNoDamageMode = false;
				_isShieldClick = false;

				OnUnitGuard();
			}
			else
				_isShieldClick = false;

			_isGuardReleaseWhileSkillShot = false;
		}
	}

	public void EventChangeState(string key = "")
	{
		// End-of-clip event. In guard mode it settles the counter, damage or skill flags and goes
		// back into guard. Otherwise it clears the flags and returns to IDLE.
		if (_isGuardMode == true )
		{
			if ( _isCounterAttack == true )
			{
				// A counter that finishes while the Guard state is still playing only drops the
				// counter flag and stays in guard.
				if ( _animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Guard" ) == false )
				{
					_isGuardMode = false;
				}
				else
				{
					_isCounterAttack = false;
					return;
				}
			}
			else if ( _isDamaged == true )
			{
				_isDamaged = false;
				_isGuardMode = false;

				_state = E.UNITSTATE.IDLE;
			}
			else if ( _isNoDamageMode == true  )
			{
				_canChangeState = true;
				_isNoDamageMode = false;
			}

			_isCounterAttack = false;
			EventGuardOn();
		}
		else
		{
			if ( _isCounterAttack == true )
			{
				_isCounterAttack = false;
			}
			_isShieldClick = false;
			_isNoDamageMode = false;
			_isDamaged = false;

			PlayerStateChange( E.UNITSTATE.IDLE );
		}
	}


	// ====== 기본공격 =================
	public void OnUnitAttackA()
	{
		// Key A, or the A button, fires a skill shot straight away. OnSkillAttack does nothing
		// without a bullet.
		_lastCommand = "A";
		OnSkillAttack();
	}

	public void OnUnitAttackB()
	{
		_lastCommand = "B";
		// Holding B makes Update call OnUnitAttack every frame until OnUnitAttackBtnUp clears the
		// flag.
		_isAttackBtnHold = true;
	}
	//==============================


	// Aim 상태에서 Skillshot
	public void SkillAttackActive()
	{
		// Runs from the skill animation's event. The bullet count is checked again here because
		// the gauge may have changed since the skill started.
		if(_skillBulletCount > 0)
		{
			_skillGunEffect.gameObject.SetActive( false );
			// Turning the effect off and then on restarts it even if it is still playing.
			_skillGunEffect.gameObject.SetActive( true );

			int gauge = Skillgauge;
			// Uses up one reload's worth of points, e.g. 13 − 4 = 9, and never goes below 0. The
			// setter then works out the new bullet count.
			gauge -= SkillShotReloadCalc();
			gauge = Mathf.Max( 0, gauge );
			
			Skillgauge = gauge;
			_emTest.PlayerSkillAttackToEnemy( (int)SkillAttackCalc(), _currentPlayerStat._skillShotStunTime );
		}
	}

	public void OnSkillAttack()
	{
		if(_skillBulletCount > 0)
		{
			UnitSpecialAttack();
		}		
	}

	public void OnUnitAttackBtnUp()
	{
		_isAttackBtnHold = false;
	}

	IEnumerator ResetGunEffect(float time)
	{
		yield return new WaitForSeconds( time );

		_leftCriGunEffect.gameObject.SetActive( false );
		_leftGunEffect.gameObject.SetActive( false );
		_rightCriGunEffect.gameObject.SetActive( false );
		_rightGunEffect.gameObject.SetActive( false );
	}

	// 무적쉴드
	void AdsShieldEffectPlay()
	{
		// Staggers the shields along one loop of their first clip. Three shields on a 1.5 s clip
		// start at 0, 0.5 and 1.0 s.
		for(int i = 0; i < _adShieldEffect.Count; ++i)
		{
			AnimationClip[] anims = _adShieldEffect[i].runtimeAnimatorController.animationClips;
			_adShieldEffect[i].PlayInFixedTime( "Shield_Play", -1, anims[0].length / _adShieldEffect.Count * i );
		}
		if ( _adsShieldCount == 0 )
		{
			_adShieldEffectLine.SetActive( false );
		}
	}

	public void EventSkipGunEffet()
	{
		for ( int i = 0; i < _skipGunEffect.Length; i++ )
		{	
			_skipGunEffect[i].Play();
		}
	}

	public void EventAttackActive(string arm)
	{
		if(GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
		{
			GameManager.Instance.SetTutorialOff( 0 );
		}

		// Animation event from each shot. The muzzle effect is moved to the matching left or right
		// gun, offset by (0.15, 0.1), and keeps the z of the left critical effect.
		if(arm.CompareTo("left") == 0 )
		{
			if(_isCritical)
			{
				for ( int i = 0; i < _normalWeaponMeshRenderer.Count; i++ )
				{
					if ( _normalWeaponMeshRenderer[i].gameObject.name.Contains( "_l_" ) == true )
					{
						Vector2 pos = new Vector2( _normalWeaponMeshRenderer[i].transform.position.x, _normalWeaponMeshRenderer[i].transform.position.y );
						_leftCriGunEffect.transform.position = new Vector3( pos.x + 0.15f, pos.y + 0.1f, _leftCriGunEffect.transform.position.z );
					}
				}
				_leftCriGunEffect.Play();
			}
			else
			{
				for ( int i = 0; i < _normalWeaponMeshRenderer.Count; i++ )
				{
					if ( _normalWeaponMeshRenderer[i].gameObject.name.Contains( "_l_" ) == true )
					{
						Vector2 pos = new Vector2( _normalWeaponMeshRenderer[i].transform.position.x, _normalWeaponMeshRenderer[i].transform.position.y );
						_leftGunEffect.transform.position = new Vector3( pos.x + 0.15f, pos.y + 0.1f, _leftCriGunEffect.transform.position.z );
					}
				}
				_leftGunEffect.Play();
			}
		}
		else if (arm.CompareTo("right") ==0 )
		{
			if(_isCritical)
			{
				for ( int i = 0; i < _normalWeaponMeshRenderer.Count; i++ )
				{
					if ( _normalWeaponMeshRenderer[i].gameObject.name.Contains( "_r_" ) == true )
					{
						Vector2 pos = new Vector2( _normalWeaponMeshRenderer[i].transform.position.x, _normalWeaponMeshRenderer[i].transform.position.y );
						_rightCriGunEffect.transform.position = new Vector3( pos.x + 0.15f , pos.y + 0.1f , _leftCriGunEffect.transform.position.z );
					}
				}
				_rightCriGunEffect.Play();
			}
			else
			{
				for ( int i = 0; i < _normalWeaponMeshRenderer.Count; i++ )
				{
					if ( _normalWeaponMeshRenderer[i].gameObject.name.Contains( "_r_" ) == true )
					{
						Vector2 pos = new Vector2( _normalWeaponMeshRenderer[i].transform.position.x, _normalWeaponMeshRenderer[i].transform.position.y );
						_rightGunEffect.transform.position = new Vector3( pos.x + 0.15f, pos.y + 0.1f, _leftCriGunEffect.transform.position.z );
					}
				}
				_rightGunEffect.Play();
			}
		}

		// The critical flag is saved first because AttackDmg clears it.
		bool critical = _isCritical;
		int damage = (int)AttackDmg();
		// One gauge point is added for each shot the enemy manager reports as landed.
		if ( _emTest.PlayerAttackToEnemy( damage, critical) == true)
		{
			Skillgauge += 1;
		}
	}

	public void EventSwapToNormalWeapon()
	{
		_skillWeaponMeshRenderer.gameObject.SetActive( false );
		for ( int i = 0; i < _normalWeaponMeshRenderer.Count; i++ )
		{
			_normalWeaponMeshRenderer[i].gameObject.SetActive( true );
		}
	}

	public void EventSwapToSkillWeapon()
	{
		_skillWeaponMeshRenderer.gameObject.SetActive( true );
		for ( int i = 0; i < _normalWeaponMeshRenderer.Count; i++ )
		{
			_normalWeaponMeshRenderer[i].gameObject.SetActive( false );
		}
	}

	// ====파워아머전용 스페셜어택====
	public void UnitSpecialAttack()
	{
		// Skill shots work only in play or tutorial state.
		if ( GameManager.Instance._gameState != E.GAMESTATE.PLAY && GameManager.Instance._gameState != E.GAMESTATE.TUTORIAL)
			return;

		if ( _isDamaged && _isNoDamageMode == false )
		{
			// A hit that is still playing out is cut short with Rebind, which resets the animator
			// so the skill can start at once.
			_animator.Rebind();
			_isDamaged = false;
			_canChangeState = true;
		}

		// Set before the state change so that hits during the skill are blocked by Damaged instead
		// of hurting the player.
		_isNoDamageMode = true;
		PlayerStateChange( E.UNITSTATE.SATTACK_1 );
	}

	// 공격 방어
	public bool IsNoDamageMode()
	{
		return _isNoDamageMode;
	}

	// 재시도가 목적이다.
	IEnumerator ReStartSpecialAttack()
	{
		while(_state != E.UNITSTATE.IDLE && _state != E.UNITSTATE.GUARD)
		{
			yield return new WaitForEndOfFrame();
		}

		int rand = Random.Range( 0, 100 );
		
		PlayerStateChange( E.UNITSTATE.SATTACK_1 );
	}

	public void EventUnitSpecialAttackActive()
	{
		if (GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
		{
			GameManager.Instance.SetTutorialOff( 1 );
		}

		SkillAttackActive();
	}
	//=========================

	public void OnUnitAttack()
	{
		// Besides the rank gate, attacks are blocked while damaged and, in the tutorial, outside
		// sequence steps 0–2.
		if ( GameManager.Instance._gameState != E.GAMESTATE.PLAY && GameManager.Instance._gameState != E.GAMESTATE.TUTORIAL )
			return;

		if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL )
		{
			if ( GameManager.Instance.GetTutorialSeq() >= 3 || GameManager.Instance.GetTutorialSeq() < 0 )
			{
				return;
			}
		}

		if ( _isDamaged )
			return;

		if ( CanPlayerStateChange( E.UNITSTATE.ATTACK ) == false )
		{
			return;
		}

		// Two separate rolls are used: one for the attack variant and one for the critical check.
		int randValue = Random.Range(0,100);
		// A crit rate of 0.25 makes rolls 0–24 critical. A critical then picks one of two critical
		// states at even odds.
		if ( Random.Range( 0, 100 ) < ( CriticalRateCalc() * 100 ) )
		{
			_isCritical = true;
			if ( Random.Range( 0, 100 ) < (50) )
			{
				PlayerStateChange( E.UNITSTATE.CRITICAL_1 );
			}
			else
			{
				PlayerStateChange( E.UNITSTATE.CRITICAL_2 );
			}
		}
		else
		{
			// 0–99 divided by 20 gives 0–4, so each of the five attack states gets 20 of the 100
			// rolls.
			switch ( randValue / 20 )
			{
				case 0:
					PlayerStateChange( E.UNITSTATE.ATTACK );
					break;
				case 1:
					PlayerStateChange( E.UNITSTATE.ATTACK_2 );
					break;
				case 2:
					PlayerStateChange( E.UNITSTATE.ATTACK_3 );
					break;
				case 3:
					PlayerStateChange( E.UNITSTATE.ATTACK_4 );
					break;
				case 4:
					PlayerStateChange( E.UNITSTATE.ATTACK_5 );
					break;
			}
		}
		
	}

	public void OnUnitGuard()
	{
		// The tutorial blocks the guard before step 3 unless its shield button is on, and also
		// while the tutorial's guard block flag is set.
		if(GameManager.Instance._gameState != E.GAMESTATE.PLAY && GameManager.Instance._gameState != E.GAMESTATE.TUTORIAL)
			return;

		if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL && !GameManager.Instance.GetTutorialShieldBtn())
		{
			if ( GameManager.Instance.GetTutorialSeq() < 3 )
			{
				return;
			}

		}

		if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL )
		{
			if ( GameManager.Instance._isGuardBlock )
			{
				return;
			}
			GameManager.Instance.SetTutorialOff( 2 );

			if ( GameManager.Instance.GetTutorialSeq() == 4)
			{
				GameManager.Instance.TutorialEnemyAttackForCounter();
			}
		}

		if ( _isGuardReleaseWhileSkillShot == true )
		{
			_isGuardReleaseWhileSkillShot = false;
		}

		// A second press while the guard is already held only brings back the guard pose, and only
		// during a skill shot.
		if (_isShieldClick == true)
		{
			if ( _isNoDamageMode == true )
			{
				_isGuardMode = true;
				_animator.SetBool( StateToKey( E.UNITSTATE.GUARD ) + "_Bool", true );
			}
			return;
		}

		// A guard pressed during a skill shot that can't be cancelled yet is queued: the animator
		// guard flag is set, and EventCanChangeState finishes the guard at the cancel point.
		if(_isNoDamageMode == true && _canChangeState == false)
		{
			_isGuardMode = true;
			_animator.SetBool( StateToKey( E.UNITSTATE.GUARD ) + "_Bool", true );
			
			_isShieldClick = true;
			
			return;
		}

		// 기모으기 강제 종료
		StopCoroutine("GuardRelease");
		// Stopping any pending GuardRelease first makes sure a quick re-press isn't dropped by an
		// earlier release's delayed EventGuardOff.
		EventGuardOn();

		_isShieldClick = true;
	}

	public void OnUnitGuardRelease()
	{

		// Tutorial step 3 treats letting go of the guard as a failed guard and resets that lesson.
		if ( GameManager.Instance.GetTutorialSeq() == 3 )
		{
			GameManager.Instance.TutroialGuardReset();
			GameManager.Instance.ShowTutorialDialogue( "TEXT_TUTO_TALK_GUARD2", true );
		}


		// During a skill shot the held flag stays up, and the release is recorded so
		// EventCanChangeState won't re-enter guard.
		if ( _isNoDamageMode == false )
		{
			_isShieldClick = false;
		}
		else
		{
			_isGuardReleaseWhileSkillShot = true;
		}


		// A guard lasts at least 0.5 s. Released 0.2 s after _guardTime, GuardRelease waits the
		// remaining 0.3 s, while a running counter attack ends the guard at once.
		float guardDuration = 0.5f;
		if ( Time.timeSinceLevelLoad - _guardTime < guardDuration && _isCounterAttack == false )
		{
			StartCoroutine( "GuardRelease", Mathf.Max(0,(guardDuration - ( Time.timeSinceLevelLoad - _guardTime ) ) ));
		}
		else
		{
			SoundManager.Instance.StopGuardSound();
			EventGuardOff();
		}
	}

	IEnumerator GuardRelease(float remainTime)
	{
		yield return new WaitForSeconds( remainTime );
		SoundManager.Instance.StopGuardSound();
		EventGuardOff();
	}

	void EventGuardOn()
	{
		// While damaged only the flag is set. EventChangeState at the end of the Damaged clip sees
		// it and calls this method again to really guard.
		if ( _isDamaged )
		{
			_isGuardMode = true;
		}
		else
		{
			if ( _isGuardMode == false )
			{
				// The just-guard window starts only when a new guard begins, so re-entering guard
				// after a counter or a hit doesn't move the timestamp.
				_guardTime = Time.timeSinceLevelLoad;
			}

			PlayerStateChange( E.UNITSTATE.GUARD );

			_isNoDamageMode = false;
		}
	}

	public void EventGuardOff()
	{
		// Sets _state directly instead of going through PlayerStateChange, so no rank check or
		// speed reset happens here.
		_animator.ResetTrigger( "Guard" );
		_animator.SetBool( "Guard_Bool", false );

		_isGuardMode = false;
		_isCounterAttack = false;
		_isActivedCounterAttack = false;

		_state = E.UNITSTATE.IDLE;
	}

	IEnumerator SetTimeScaleNormal()
	{
		// Blends time scale from 0.2 back to 1 across 0.3 s of Time.time. Because Time.time is
		// scaled, the recovery takes longer in real time.
		float time = 0.3f;
		float startTime = Time.time;

		GameManager.Instance.CameraShake();

		while ( true )
		{
			if(GameManager.Instance._gameState == E.GAMESTATE.PAUSED)
			{
				yield return new WaitForEndOfFrame();
				continue;
			}

			float nowT = ( Time.time - startTime ) / time;
			Time.timeScale = Mathf.Lerp( 0.2f, 1.0f, nowT );
			if ( Time.timeScale >= 1.0f )
				break;

			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator DamagedEffect()
	{
		// Fades the tint alpha of the body and normal-weapon materials from 0 to 1 over 0.3 s.
		float time = 0.3f;
		float startTime = Time.time;

		_damagedEffect.gameObject.SetActive( true );
		while ( true )
		{
			float nowT = ( Time.time - startTime ) / time;
			float alpha = Mathf.Lerp( 0.0f, 1.0f, nowT );

			for ( int i = 0; i < _playerBodyMeshRenderers.Count; ++i )
			{
				_playerBodyMeshRenderers[i].material.SetColor( "_TintColor", new Color(1,1,1, alpha) );
			}

			for ( int i = 0; i < _normalWeaponMeshRenderer.Count; ++i )
			{
				_normalWeaponMeshRenderer[i].material.SetColor( "_TintColor", new Color( 1, 1, 1, alpha ) );
			}
			// The hit particle is hidden once alpha reaches 0.2, about 0.06 s in.
			if ( alpha >= 0.2f )
			{
				_damagedEffect.gameObject.SetActive( false );
			}
			if ( alpha >= 1f )
				break;

			yield return new WaitForEndOfFrame();
		}

		// Blinking begins after the fade and goes on until PlayerSetOriginalColor stops it.
		StartCoroutine( "UnbeatableEffect" );
	}

	IEnumerator ResetGuardEffect(float time)
	{
		yield return new WaitForSeconds( time );
	}

	IEnumerator JustGuardBuff()
	{
		// The buff effect stays visible for the wait time, and then the attack-speed buff ends.
		_spdUpBuffEffect.SetActive( true );
		yield return new WaitForSeconds(JDBuffTimeCalc());

		_spdUpBuff = false;
		_spdUpBuffEffect.SetActive( false );
	}

	IEnumerator JustGuardDelay()
	{
		// Hit-stop: the animator stops and the enemies are told to pause for
		// _justGuardStopMotionTime before the counter starts.
		float orgSpeed = _animator.speed;
		_animator.speed = 0;
		_emTest.JustGuardDelay();
		yield return new WaitForSeconds( _justGuardStopMotionTime );		

		if ( _csPoolOrder >= _csMgr.Length )
			_csPoolOrder = 0;
		
		// On the third success in a row the counter-skill effect uses mode 1 and counts a daily
		// achievement. Then the streak goes back to 0.
		if(CounterSuccessCount >= 3)
		{
			AchievemantManager.Instance.CheckDailyAchieve( E.ACHIEVEMANT.SUPERGUARD, 1 );

			_csMgr[_csPoolOrder++].SkillActive(1);
			CounterSuccessCount = 0;
		}
		else
		{
			_csMgr[_csPoolOrder++].SkillActive(0);
		}

		// Counter runs after the pause, and then the saved animator speed is put back.
		Counter();
		_animator.speed = orgSpeed;
	}

	IEnumerator SkillshotDelay()
	{
		float orgSpeed = _animator.speed;
		// A shorter hit-stop for hits blocked during a skill shot. _skillshotdelaying keeps a
		// second one from starting until it ends.
		_animator.speed = 0;
		_emTest.JustGuardDelay();

		yield return new WaitForSeconds( _justGuardStopMotionTime );
		_animator.speed = orgSpeed;
		_skillshotdelaying = false;
	}

	public void Counter()
	{
		AchievemantManager.Instance.CheckArchievemant( E.ACHIEVEMANT.JUSTGUARD, 1);
		_isActivedCounterAttack = true;

		// Makes the action cancellable first so that the COUNT_ATTACK request gets past the rank
		// gate in PlayerStateChange.
		_canChangeState = true;

		PlayerStateChange( E.UNITSTATE.COUNT_ATTACK );
		_isCounterAttack = true;

		// Restarting JustGuardBuff by name makes a new counter run the buff timer again from zero.
		_spdUpBuff = true;

		StopCoroutine( "JustGuardBuff" );
		StartCoroutine( "JustGuardBuff" );

		SoundManager.Instance.PlaySFXSound( "SFX_GuardSuccess1" );
	}

	public void FireballDamaged()
	{
		_fireballDamage.Play();
	}

	public void MeteoDamaged()
	{
		_meteoDamaged.Play();
	}

	public void PlayerWindKnifeDamaged()
	{
		_windKnifeDamaged.Play();
	}

	public void PlayerDeathScytheDamaged()
	{
		_deathScytheDamaged.Play();
	}

	public void PlayerBombDamaged()
	{
		_bombDamaged.Play();
	}

	public void PlayerDarkballDamged()
	{
		_darkballDamaged.Play();
	}

	public void WolfDamaged()
	{
		// Turning the animator off and then on restarts it. The index walks through
		// _wolfAffackAnim and wraps to 0.
		_wolfAffackAnim[wolfAttackOrder].gameObject.SetActive( false );
		_wolfAffackAnim[wolfAttackOrder].gameObject.SetActive( true );

		_wolfAffackAnim[wolfAttackOrder++].Play( "Attack" );
		if ( wolfAttackOrder >= _wolfAffackAnim.Length )
			wolfAttackOrder = 0;
	}

	private int wolfAttackOrder;
	public Animator[] _wolfAffackAnim;
	public Animator _guardAnim;
	public ParticleSystem _ladingEffect;

	
	/// <summary>
	/// _unbeatable is true during invincibility after a real hit, and Damaged returns early while
	/// it is set. _unbeatableTime and _guardDmgRate are loaded in Start.
	/// </summary>
	bool _unbeatable;
	float _unbeatableTime;
	float _guardDmgRate;

	/// <summary>
	/// Set when the guard is released during a skill shot. It tells EventCanChangeState not to go
	/// back into guard.
	/// </summary>
	bool _isGuardReleaseWhileSkillShot = false;

	public CounterSuccessManager _counterSuccessMgr;

	private bool _skillshotdelaying = false;

	private int _counterSuccessCount = 0;
	private int CounterSuccessCount
	{
		get { return _counterSuccessCount; }
		set
		{
			_counterSuccessCount = value;
			// Every change, resets included, is passed on to the counter-success display.
			_counterSuccessMgr.CountChanged( value );
		}
	}

	public ParticleSystem _lazerHit;
	public ParticleSystem _batHit;

	public void LazerHitEffect()
	{
		_lazerHit.Play();
	}

	public void BatHitEffect()
	{
		_batHit.Play();
	}

	// 피격 판정 함수
	public void Damaged(float damage)
	{
		// 상하차 중에 맞으면 안아픔
		if ( GameManager.Instance._gameState == E.GAMESTATE.JUMP )
			return;

		if ( _isLive == false )
			return;

		if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL )
		{
			GameManager.Instance.TutorialCounterTiming( false );
		}

		// A hit that arrives while the first skill-attack clip is playing counts as blocked even
		// if the flag was already cleared.
		if ( _animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Player_SAttack 1" ) )
		{
			_isNoDamageMode = true;
		}

		// 공격 방어일 때
		if (_isNoDamageMode == true )
		{
			// A blocked hit plays a hit-stop and guard particles but deals no damage.
			if ( _skillshotdelaying == false )
			{
				_skillshotdelaying = true;
				StartCoroutine( "SkillshotDelay" );

				_guardEffect[0].Emit( 20 );
				_guardEffect[1].Emit( 1 );
				_guardEffect[2].Emit( 1 );
				_guardEffect[3].Emit( 25 );
			}
		}
		else
		{
			EventSwapToNormalWeapon();

			// 현재 가드 상태이면
			if ( _isGuardMode )
			{
				// 저스트 체크
				if ( _isActivedCounterAttack == false )
				{
					// 저스트 가드 발생
					if ((_guardTime + JustGuardTimeCalc()) >= Time.timeSinceLevelLoad || 
						( ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL )
						&& ( _guardTime + 0.05f + JustGuardTimeCalc() ) >= Time.timeSinceLevelLoad 
						) || GameManager.Instance._bTutorialMustCounter == true )
					{
						// A just guard happens when the hit lands within the window after
						// _guardTime. With a guard at 10.00 s and a 0.15 s window, a hit at 10.12
						// counts. The tutorial adds 0.05 s, and its forced-counter flag counts
						// once and is then cleared.
						if(GameManager.Instance._bTutorialMustCounter == true )
						{
							GameManager.Instance._bTutorialMustCounter = false;
						}
						
						if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
						{ 
							// At tutorial step 3 even a timely guard is treated as a normal guard
							// and gives no counter.
							if ( GameManager.Instance.GetTutorialSeq() == 3)
							{
								GameManager.Instance.TutorialGuardCountUp();

								_animator.SetBool( "Guard_Bool", true );
								_animator.Play( "Guard" );

								// Guarded damage is cut twice: first by defence, then by the guard
								// factor. For example 70 × 0.3 = 21.
								float tDmg = DefenceCalc(damage);
								tDmg *= _guardDmgRate;
								GameManager.Instance.DisplayDmg( (int)tDmg, true, transform.position, false );
								GameManager.Instance.DecreasePlayerHeart( tDmg );

								_guardAnim.Play( "Player_Budlebudle", -1, 0 );
								

								SoundManager.Instance.PlaySFXSound( "SFX_GuardSuccess1" );

								_guardEffect[0].Emit( 20 );
								_guardEffect[1].Emit( 1 );
								_guardEffect[2].Emit( 1 );
								_guardEffect[3].Emit( 25 );
								return;
							}
							else
							{
								GameManager.Instance.AddTutorialCounterCount();
							}
						}
						// Marks the counter so that more hits during this guard are taken as
						// normal guards until EventGuardOff clears it.
						_isActivedCounterAttack = true;

						CounterSuccessCount++;

						GameManager.Instance.CounterEffect();
						StartCoroutine( "JustGuardDelay" );

						_jguardEffect.Play();

						SoundManager.Instance.PlaySFXSound( "SFX_JustGuard" );
					}
					else
					{
						if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 3 )
						{
							GameManager.Instance.TutorialGuardCountUp();
						}
						else if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 4 )
						{
							GameManager.Instance.ShowTutorialDialogue( "TEXT_TUTO_JUSTGUARD_FAIL_FAST", true );
						}

						_animator.SetBool( "Guard_Bool", true );
						_animator.Play( "Guard" );

						float tDmg = DefenceCalc( damage );
						tDmg *= _guardDmgRate;
						GameManager.Instance.DisplayDmg( (int)tDmg, true, transform.position, false );
						GameManager.Instance.DecreasePlayerHeart( tDmg );

						_guardAnim.Play( "Player_Budlebudle", -1, 0 );
						

						SoundManager.Instance.PlaySFXSound( "SFX_GuardSuccess1" );

						_guardEffect[0].Emit( 20 );
						_guardEffect[1].Emit( 1 );
						_guardEffect[2].Emit( 1 );
						_guardEffect[3].Emit( 25 );
					}
				}
				else
				{
					// A counter already happened during this guard, so this hit is a normal guard.
					if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 3 )
					{
						GameManager.Instance.TutorialGuardCountUp();
					}
					else if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 4 )
					{
						GameManager.Instance.ShowTutorialDialogue( "TEXT_TUTO_JUSTGUARD_FAIL_FAST", true );
					}

					_animator.SetBool( "Guard_Bool", true );
					_animator.Play( "Guard" );

					float tDmg = DefenceCalc( damage );
					tDmg *= _guardDmgRate;
					GameManager.Instance.DisplayDmg( (int)tDmg, true, transform.position, false );
					GameManager.Instance.DecreasePlayerHeart( tDmg );

					

					_guardAnim.Play( "Player_Budlebudle", -1, 0 );
					

					SoundManager.Instance.PlaySFXSound( "SFX_GuardSuccess1" );

					_guardEffect[0].Emit( 20 );
					_guardEffect[1].Emit( 1 );
					_guardEffect[2].Emit( 1 );
					_guardEffect[3].Emit( 25 );
				}

			}
			else
			{
				// Not guarding: hits during invincibility are ignored completely.
				if ( _unbeatable == true )
					return;

				if ( GameManager.Instance.GetTutorialSeq() == 3 )
				{
					GameManager.Instance.TutroialGuardReset();
					GameManager.Instance.ShowTutorialDialogue( "TEXT_TUTO_TALK_GUARD2", true );
				}
				else if ( GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL && GameManager.Instance.GetTutorialSeq() == 4 )
				{
					GameManager.Instance.ShowTutorialDialogue( "TEXT_TUTO_JUSTGUARD_FAIL_SLOW", true );
				}

				// Each ad shield takes one whole hit. The last shield in the list is removed, and
				// the rest are staggered again.
				if ( _adsShieldCount > 0 )
				{
					_adsShieldCount--;

					SoundManager.Instance.PlaySFXSound( "SFX_shield_break" );

					if ( _adsShieldCount >= 0 )
					{
						_adShieldEffect[_adsShieldCount].gameObject.SetActive( false );
						_adShieldEffect.Remove( _adShieldEffect[_adsShieldCount] );
					}

					_adShieldCrashEffect.Play();

					AdsShieldEffectPlay();

					
					_guardAnim.Play( "Player_Budlebudle", -1, 0 );

					return;
				}

				// Only the first hit starts the damage sequence. Later hits are ignored while
				// _isDamaged stays set.
				if ( _isDamaged == false )
				{
					CounterSuccessCount = 0;

					_unbeatable = true;

					// Time slows to 0.2 and SetTimeScaleNormal brings it back, while
					// UnbeatableTime ends invincibility after the set duration.
					Time.timeScale = 0.2f;
					StartCoroutine( "UnbeatableTime" );
					StartCoroutine( "SetTimeScaleNormal" );

					StartCoroutine( "DamagedEffect" );
					GameManager.Instance.DamagedScreenEffect();
					_isDamaged = true;
					
					
					PlayerStateChange( E.UNITSTATE.DAMAGED );

					// A real hit is reduced by defence only and not by the guard factor.
					float tDmg = DefenceCalc( damage );
					GameManager.Instance.DisplayDmg( (int)tDmg, true, transform.position, false );
					GameManager.Instance.DecreasePlayerHeart( tDmg );

					SoundManager.Instance.PlaySFXSound( "SFX_PlayerHit" );
					SoundManager.Instance.PlaySFXSound("SFX_PlayerHit_Voice");
				}
			}
		}
	}

	IEnumerator UnbeatableEffect()
	{
		// Toggles visibility on each pass with a shrinking delay of 0.56 / count: 0.28 s, then
		// about 0.19 s, 0.14 s and so on.
		float showValue = 0.0f;
		int count = 1;
		while ( true )
		{
			for ( int i = 0; i < _playerBodyMeshRenderers.Count; ++i )
			{
				_playerBodyMeshRenderers[i].gameObject.SetActive( showValue == 0.0f );
			}

			for ( int i = 0; i < _normalWeaponMeshRenderer.Count; ++i )
			{
				_normalWeaponMeshRenderer[i].gameObject.SetActive( showValue == 0.0f );
			}
			count++;
			showValue += 1;
			showValue = showValue % 2;
			yield return new WaitForSeconds( 0.7f * ( 0.8f / count ) );
		}
	}

	IEnumerator UnbeatableTime()
	{
		// After invincibility ends, blinking stops and the renderers are shown again.
		yield return new WaitForSeconds( _unbeatableTime );
		_unbeatable = false;

		PlayerSetOriginalColor();
	}

	public void PlayerSetOriginalColor()
	{
		// Stops the blink and turns every collected renderer back on.
		StopCoroutine( "UnbeatableEffect" );

		for ( int i = 0; i < _playerBodyMeshRenderers.Count; ++i )
		{
			_playerBodyMeshRenderers[i].gameObject.SetActive( true );
		}

		for ( int i = 0; i < _normalWeaponMeshRenderer.Count; ++i )
		{
			_normalWeaponMeshRenderer[i].gameObject.SetActive( true );
		}
	}


	public void PlayerSkill()
	{
		_emTest.PlayerSkillTest();
	}

	// 사망
	public void Dead()
	{
		PlayerSetOriginalColor();
		PlayerStateChange( E.UNITSTATE.DEAD );
		// Set after the state change so that Damaged ignores any hit that comes later.
		_isLive = false;
	}

	public void TimeOutDead()
	{
		PlayerSetOriginalColor();
		PlayerStateChange( E.UNITSTATE.TIME_OUT_DEAD );
		_isLive = false;
	}

	public void DeadEffect()
	{
		PlayerSetOriginalColor();
		SoundManager.Instance.PlaySFXSound( "SFX_PlayerDead" );
		SoundManager.Instance.PlaySFXSound( "SFX_CrptSound" );

		_crptParticle.Play();
		GameManager.Instance.CameraShakeDead();
	}

	public void EventTimeOutDeadAnimFinish()
	{
		_crptParticle.Stop();
		GameManager.Instance.GameOver();
	}

	void Update()
	{
		// Keyboard controls: A fires a skill shot, Z holds attack, and D presses and releases the
		// guard.
		if(Input.GetKeyDown(KeyCode.A))
		{
			OnUnitAttackA();
		}
		else if (Input.GetKeyDown(KeyCode.Z))
		{
			OnUnitAttackB();
		}

		if (Input.GetKeyDown(KeyCode.D))
		{
			OnUnitGuard();
		}
		else if (Input.GetKeyUp(KeyCode.D))
		{
			OnUnitGuardRelease();
		}

		// A held attack tries a new attack every frame, but not while the guard is held.
		// PlayerStateChange's rank gate limits how often one actually starts.
		if(_isAttackBtnHold && !_isShieldClick)
		{
			OnUnitAttack();
		}
	}

	public void PlayerSkipAction()
	{
		PlayerStateChange( E.UNITSTATE.SKIPACTION);
	}

	public void PlayerJumpUpAction()
	{
		// Drops any held attack and hides the counter display before the jump, which starts one
		// second later.
		_isAttackBtnHold = false;
		_counterSuccessMgr.gameObject.SetActive( false );

		StartCoroutine( "ReadyToJump" );
	}

	IEnumerator ReadyToJump()
	{
		yield return new WaitForSeconds( 1f );
		PlayerStateChange( E.UNITSTATE.JUMPUP );

		yield return new WaitForSeconds( 0.3f );

		SoundManager.Instance.PlaySFXSound( "SFX_thud" );
		SoundManager.Instance.PlaySFXSound( "SFX_whik" );
	}

	public void PlayerJumpDownAction()
	{
		SoundManager.Instance.PlaySFXSound( "SFX_whik" );
		PlayerStateChange( E.UNITSTATE.JUMPDOWN );
	}

	public void EventPlayerJumping()
	{
		GameManager.Instance.ShowWave();

		// The jump-down starts 0.35 s after the wave is shown.
		StartCoroutine( "WaitShowWave" );
	}

	IEnumerator WaitShowWave()
	{
		yield return new WaitForSeconds(0.35f);
		PlayerJumpDownAction();
	}

	public void EventShowLandingEffect()
	{
		_ladingEffect.gameObject.SetActive( false );
		_ladingEffect.gameObject.SetActive( true );
		SoundManager.Instance.PlaySFXSound( "SFX_groundshake" );
	}

	public void EventPlayerLanding()
	{
		// On landing, a ready game goes to the next wave and switches to play state. Otherwise the
		// game manager is asked to get ready.
		if ( GameManager.Instance._gameReady == true )
		{
			_counterSuccessMgr.gameObject.SetActive( true );

			GameManager.Instance.StartNextWave();
			
			GameManager.Instance._gameState = E.GAMESTATE.PLAY;
		}
		else
		{
			_counterSuccessMgr.gameObject.SetActive( true );

			GameManager.Instance.ReadyToStart();
		}
	}

	void LateUpdate()
	{
		try
		{

			// Any touch with force of at least 6 triggers one skill attempt for this frame.
			if ( InputManager.instance != null )
			{
				List<NativeTouch> touches = InputManager.instance.touches;

				bool isForceTouch = false;
				if ( touches.Count > 0 )
				{
					foreach ( NativeTouch touch in touches )
					{
						if ( touch.force >= 6 )
						{
							isForceTouch = true;
							break;
						}
					}

					if ( isForceTouch == true )
					{
						ForceTouch();
						_isCheck3DTouch = false;
					}
				}

			}

		}
		catch ( UnityException e )
		{
			Debug.LogError( "caught " + e );
		}
	}

	private bool _isCheck3DTouch = false;

	private void ForceTouch()
	{
		// Vibrates and then fires a skill shot if a bullet is ready.
		Handheld.Vibrate();
		OnSkillAttack();
	}
}
