/*
 * Drives one boss through summon, scripted AI, taking damage and dying, with most of its timing
 * handed over by animation events. EnemySummon picks one of five models by matching the enemy name
 * against four boss names, resets the stats and leaves the collider off. EventAppearEnd then turns
 * the collider on and starts the AIUpdate coroutine. AIUpdate cycles through the sequence steps;
 * on attack or zero-time steps it holds on _aiWait until EventReadyToNextAttack clears it. Player
 * hits go through Hit, which applies the miss and guard flags, lowers HP and calls UnitDead at
 * zero, while the Event attack methods spawn projectiles or call GameManager damage using _attack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 보스 몬스터 (Boss1~4, 마지막 보스). EnemyManager 가 소환하고, 애니메이션 이벤트는 EnemyBossAnimationEvent 가 넘겨준다.
public class EnemyBoss : CBaseUnit
{
	// 보스 종류별 모델, 머리(카메라 줌 위치) : 0~3 Boss1~4, 4 마지막 보스
	public GameObject[] _bosses;
	/// <summary>
	/// Indexed by the same _kind as _bosses; the chosen entry becomes _bossHead, the focus for
	/// camera zooms, several projectile spawns and the death effect.
	/// </summary>
	public GameObject[] _bossHeads;
	public GameObject _bossHead;
	/// <summary>
	/// Its _amount is reset to 1 on summon and set to _hp / _maxHP after each landed hit.
	/// </summary>
	public EnemyHP _hpSlider;
	/// <summary>
	/// Disabled from summon until EventAppearEnd and again in UnitDead, so OnTriggerEnter2D counter
	/// hits can only register during the fight.
	/// </summary>
	public BoxCollider2D _collider;

	/// <summary>
	/// Hit plays whichever effect the caller passes; UnitDamaged picks guard over critical over
	/// normal, and _guardEffect also plays when a guard flag blocks a hit.
	/// </summary>
	public ParticleSystem _hitEffect;
	public ParticleSystem _crihitEffect;
	public ParticleSystem _counterEffect;
	public ParticleSystem _skillHitEffect;
	public ParticleSystem _guardEffect;

	// 연출
	public ParticleSystem _appearEffect;
	public ParticleSystem _auraEffect;
	public ParticleSystem _deadEffect;
	public GameObject _appearGround;
	/// <summary>
	/// Shown between EventLastBossAttack4PreMotion and EventLastBossAttack4.
	/// </summary>
	public GameObject _preAttackEffect;

	// 공격 : 투사체 발사 위치(n), Boss2 마법진, Boss3 폭탄, Boss4 이펙트, 마지막 보스 바닥 이펙트와 레이저
	public GameObject[] _firePoints;
	public GameObject[] _boss2AttackEffects;
	/// <summary>
	/// Also spawn points for EventBoss2Attack(n), so each index here needs a matching scythe prefab
	/// at the same index.
	/// </summary>
	public GameObject[] _boss2MagicSquares;
	/// <summary>
	/// Entries 0 and 1 explode separately through the Bomb1End and Bomb2End events.
	/// </summary>
	public GameObject[] _boss3Bombs;
	public ParticleSystem _boss4Attack3Effect;
	public ParticleSystem _boss4Attack4Effect;
	/// <summary>
	/// GroundAttack picks entries by GameObject name.
	/// </summary>
	public ParticleSystem[] _groundEffects;
	public GameObject _lazer;
	public ParticleSystem _lazerEffect;

	/// <summary>
	/// Base HP times the summon multiplier; the denominator of the HP bar fraction.
	/// </summary>
	private float _maxHP;
	private float _killCP;
	private int _minGold;
	private int _maxGold;
	/// <summary>
	/// Must hold at least one step, since AIUpdate indexes it and wraps with modulo its count.
	/// </summary>
	private List<Sequence> _aiSeqData;
	private int _aiState;
	/// <summary>
	/// Set by AIUpdate before an attack or zero-time step and cleared only by
	/// EventReadyToNextAttack; until that event fires, the loop stays on the step.
	/// </summary>
	private bool _aiWait;
	/// <summary>
	/// Matched with Contains against the enemy name; index i selects model i, and no match leaves
	/// index 4.
	/// </summary>
	private static readonly string[] _bossNames = { "MURMUR", "BORMOS", "LETHE", "PLUTON" };
	private int _kind;
	/// <summary>
	/// Skips the score point on death and sends EventAppearEnd to LastBossAppearEnd.
	/// </summary>
	private bool _isLastBoss;

	/// <summary>
	/// Miss, fly and secret make Hit show a miss; the two guard flags make it show a block. All
	/// five are cleared on summon, and nothing in this class sets them true.
	/// </summary>
	public bool IsMiss { get; set; }
	public bool IsFly { get; set; }
	public bool IsSecret { get; set; }
	public bool IsSpiritGaurd { get; set; }
	public bool IsHellFireGaurd { get; set; }

	public void EnemySummon(EnemyData enemyData, int area, float mult, bool isLastBoss)
	{
		// Sets the GameObject name, which the model lookup below reads.
		name = enemyData._name;
		_isLastBoss = isLastBoss;

		// 이름으로 보스 모델 선택 (맞는 이름이 없으면 마지막 보스)
		_kind = 4;
		// Later matches overwrite earlier ones, so a name containing two boss names picks the
		// higher index.
		for (int i = 0; i < _bossNames.Length; ++i)
		{
			if (name.Contains(_bossNames[i]))
				_kind = i;
		}

		for (int i = 0; i < _bosses.Length; ++i)
			_bosses[i].SetActive(i == _kind);

		_bossHead = _bossHeads[_kind];
		// The Animator comes from the selected model, so state changes drive that model; Rebind
		// resets it for reuse, as when EventCreateLastBoss summons again on this same object.
		_animator = _bosses[_kind].GetComponentInChildren<Animator>();
		_animator.Rebind();
		// x moves 2 units per area from -12.5: area 0 gives -12.5, area 3 gives -6.5.
		transform.localPosition = new Vector3(-12.5f + 2f * area, 0.5f, 0f);

		// Example: hp 1000 with mult 1.5 gives 1500, which is also the starting HP.
		_maxHP = enemyData._hp * mult;
		_hp = _maxHP;
		_attack = enemyData._attack;
		_killCP = enemyData._killCP;
		_minGold = enemyData._minGold;
		_maxGold = enemyData._maxGold;
		_aiSeqData = DataManager.Instance.GetEnemySeqData(enemyData._aiSeq);
		_aiState = 0;
		_aiWait = false;

		_hpSlider._amount = 1;
		_hpSlider.gameObject.SetActive(true);
		_collider.enabled = false;

		IsMiss = IsFly = IsSecret = IsSpiritGaurd = IsHellFireGaurd = false;
		_isLive = true;
		_state = E.UNITSTATE.IDLE;
	}

	IEnumerator AIUpdate()
	{
		// Ends when the boss dies or the game is over; UnitDead also stops it by name, which works
		// because EventAppearEnd starts it by name.
		while (_isLive && GameManager.Instance._gameState != E.GAMESTATE.OVER)
		{
			Sequence seq = _aiSeqData[_aiState];
			PlayerStateChange(StringToState(seq._stateName));

			// 0초 이거나 공격 동작이면 EventReadyToNextAttack 을 기다림
			if (seq._stateTime == 0 || seq._stateName.Contains("Attack"))
			{
				_aiWait = true;
				while (_aiWait)
					yield return new WaitForEndOfFrame();
			}
			else
			{
				// Waits a random time within plus or minus _stateTime_range; e.g. 2 with range 0.5
				// waits between 1.5 and 2.5 seconds.
				yield return new WaitForSeconds(Random.Range(seq._stateTime - seq._stateTime_range, seq._stateTime + seq._stateTime_range));
			}

			// With 4 steps the order runs 0, 1, 2, 3, 0 and so on.
			_aiState = (_aiState + 1) % _aiSeqData.Count;
		}
	}

	////////////////////////// 피격 //////////////////////////
	public bool UnitDamaged(int damage, bool isCritical, bool isGaurd)
	{
		// Hit returns false on a miss, a block or a dead boss, and then no soul is drained.
		if (!Hit(damage, isGaurd ? _guardEffect : (isCritical ? _crihitEffect : _hitEffect), isCritical))
			return false;

		// Checked after Hit, so the killing blow gives no attack soul; UnitDead pays the kill
		// souls instead.
		if (_isLive)
			GameManager.Instance.SoulDrain(transform.position, DataManager.Instance._playerData._attackCP, false);
		return true;
	}

	public bool UnitSkillDamaged(int damage, float time)
	{
		// Skill hits take the plain non-critical path; the extra skill effect plays only when the
		// hit lands.
		bool isHit = UnitDamaged(damage, false, false);
		if (isHit)
			_skillHitEffect.Play();
		return isHit;
	}

	public void UnitCounterDamaged(float multiple = 1.0f)
	{
		// The int cast truncates: counter damage 101 times 1.5 gives 151.
		if (!Hit((int)(GameManager.Instance.GetPlayerCounterDamage() * multiple), _counterEffect, false) || !_isLive)
			return;

		// Splits stage attack CP times the counter multiplier into six equal drains; e.g. 60 CP
		// with multiplier 3 gives 30 per drain, 180 in total.
		float cp = DataManager.Instance._stageData[GameManager.Instance._gameStage]._attackCP * (DataManager.Instance._playerData._counterAttackCPMult / 6);
		for (int i = 0; i < 6; ++i)
			GameManager.Instance.SoulDrain(transform.position, cp, true);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Only these two exact tags count; any other trigger does nothing.
		if (other.tag.CompareTo("CounterSkill") == 0)
			UnitCounterDamaged();
		else if (other.tag.CompareTo("CounterSkill_Upgrade") == 0)
			UnitCounterDamaged(GameManager.Instance.GetPlayerSuperCounter());
	}

	// 회피(Miss), 비행, 은신 중이면 빗나가고, 정령/지옥불 가드 중이면 막힘.
	bool Hit(float damage, ParticleSystem effect, bool isCritical)
	{
		if (!_isLive)
			return false;

		// Misses are checked before guards, so a boss that is both flying and guarded shows a
		// miss.
		if (IsMiss || IsFly || IsSecret)
		{
			GameManager.Instance.DisplayMiss(transform.position);
			return false;
		}

		if (IsSpiritGaurd || IsHellFireGaurd)
		{
			GameManager.Instance.DisplayBlock(transform.position);
			_guardEffect.Play();
			return false;
		}

		// Integer Random.Range excludes the maximum, so one of strike sounds 1 to 3 plays.
		SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike" + Random.Range(1, 4));

		// 최소 공격력은 1
		if (damage < 1)
			damage = 1;

		// Damage is raised to at least 1, then truncated for display and HP: 0.4 becomes 1 and
		// 12.9 becomes 12.
		GameManager.Instance.DisplayDmg((int)damage, false, transform.position, isCritical);
		_hp -= (int)damage;
		_hpSlider._amount = _hp / _maxHP;
		effect.Play();

		if (_hp <= 0)
			UnitDead();
		return true;
	}

	void UnitDead()
	{
		_isLive = false;
		StopCoroutine("AIUpdate");
		// Turning off the collider and bar stops further trigger hits and hides the gauge once
		// dead.
		_collider.enabled = false;
		_hpSlider.gameObject.SetActive(false);
		PlayerStateChange(E.UNITSTATE.DEAD);

		if (!_isLastBoss)
			GameManager.Instance.IncreaseGameScore(1);

		// Integer Random.Range excludes the upper bound, hence the +1 so _maxGold itself can drop.
		GameManager.Instance.CoinDrain(transform.position, Random.Range(_minGold, _maxGold + 1));
		// Three drains of 0.33 each: a _killCP of 300 pays 3 × 99 = 297.
		for (int i = 0; i < 3; ++i)
			GameManager.Instance.SoulDrain(transform.position, _killCP * 0.33f, true);
	}

	////////////////////////// 공통 이벤트 //////////////////////////
	public void EventReadyToNextAttack()
	{
		// Releases AIUpdate's wait, and returns a living boss to idle before the next step starts.
		_aiWait = false;
		if (_isLive)
			PlayerStateChange(E.UNITSTATE.IDLE);
	}

	/// <summary>
	/// These hand appearance and death staging to GameManager, with the head position as the camera
	/// focus.
	/// </summary>
	public void EventAppearStart()            { GameManager.Instance.BossAppearStart(); }
	public void EventAppearZoomIn()           { GameManager.Instance.BossAppearZoomIn(_bossHead.transform.position); }
	public void EventAppearZoomOut()          { GameManager.Instance.BossAppearZoomOut(_bossHead.transform.position); }
	public void EventLastBossAppearZoomOut()  { GameManager.Instance.LastBossAppearZoomOut(_bossHead.transform.position); }
	public void EventDeadZoomIn()             { GameManager.Instance.BossDeadZoomIn(_bossHead.transform.position); }
	public void EventDeadZoomOut()            { GameManager.Instance.BossDeadZoomOut(_bossHead.transform.position); }

	public void EventLastBossAppearZoomIn()
	{
		// Sets the GameManager last-boss flag before the zoom starts.
		GameManager.Instance.IsLastBoss = true;
		GameManager.Instance.LastBossAppearZoomIn(_bossHead.transform.position);
	}

	// 등장 연출 끝 : 전투 시작
	public void EventAppearEnd()
	{
		if (_isLastBoss)
			GameManager.Instance.LastBossAppearEnd();
		else
			GameManager.Instance.BossAppearEnd();

		// Combat starts only here: collider on first, then the AI loop, started by name so
		// UnitDead can stop it by name.
		_collider.enabled = true;
		StartCoroutine("AIUpdate");
	}

	// 사망 연출 끝 : 펜던트 조각 연출 후 다음 웨이브로 점프
	public void EventBossDead()
	{
		// Hides the model and raises the pendant flag; EventPendantAnimationEnd clears it.
		_bosses[_kind].SetActive(false);
		GameManager.Instance._enemyManager.PendantAnimationFlag = true;
		GameManager.Instance._enemyManager.BossAppearFlag = false;
		GameManager.Instance.GetPendantName();
	}

	public void EventPendantAnimationEnd()
	{
		GameManager.Instance._enemyManager.PendantAnimationFlag = false;
	}

	// 마지막 보스 사망 : 석상 엘리스 해방 -> 엔딩
	public void EventLastBossDead()
	{
		_bosses[_kind].SetActive(false);
		GameManager.Instance._enemyManager.BossAppearFlag = false;
		GameManager.Instance.UnlockStoneElise();
	}

	public void EventShowEnding()
	{
		// Fades to white, then LoadEnding loads scene index 4 half a second later.
		GameManager.Instance.FadeInWhiteBG();
		StartCoroutine("LoadEnding");
	}

	IEnumerator LoadEnding()
	{
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevelAsync(4);
	}

	// 석상 엘리스 등장 후 마지막 보스 생성
	public void EventCreateLastBoss()
	{
		DataManager dm = DataManager.Instance;
		GameManager.Instance.SayToEliseStone();
		// Summons again on this same object as the final boss, with area 0 and the stage HP
		// multiplier; model, stats and AI are replaced, _isLastBoss becomes true, and the collider
		// stays off until the next EventAppearEnd.
		EnemySummon(dm._enemyData[dm._gameSettings._finalBossID], 0, dm._stageData[GameManager.Instance._gameStage]._enemyHpMult, true);
	}

	////////////////////////// 공격 //////////////////////////
	FireballAttack Shot(GameObject prefab, Vector3 pos)
	{
		// Each projectile carries the boss's current _attack; callers then set a kind flag and
		// call Gogo.
		FireballAttack shot = ((GameObject)Instantiate(prefab, pos, Quaternion.identity)).GetComponent<FireballAttack>();
		shot._attack = _attack;
		return shot;
	}

	// 직접 타격
	void Slam()
	{
		// Deals damage through GameManager directly, with no projectile.
		GameManager.Instance.Boss4AttackCameraShake();
		GameManager.Instance.TestEnemyAttack(_attack);
	}

	void SetActiveAll(GameObject[] objs, bool flag)
	{
		for (int i = 0; i < objs.Length; ++i)
			objs[i].SetActive(flag);
	}

	// Boss1 : 바람 칼날
	public void EventBoss1Attack()
	{
		FireballAttack shot = Shot(GameManager.Instance._mobSkillWindKnife, _bossHead.transform.position);
		shot._isWindKnife = true;
		shot.Gogo(0.1f);
	}

	// Boss2 : 마법진에서 죽음의 낫
	public void EventBoss2Attack1Start()              { _boss2AttackEffects[0].SetActive(true); }
	public void EventBoss2Attack2Start()              { _boss2AttackEffects[1].SetActive(true); }
	public void EventBoss2Attack3Start()              { _boss2AttackEffects[2].SetActive(true); }
	public void EventBoss2AttackEnd()                 { SetActiveAll(_boss2AttackEffects, false); }
	public void EventBoss2AttackMagicSquare1Start()   { _boss2MagicSquares[0].SetActive(true); }
	public void EventBoss2AttackMagicSquare2Start()   { _boss2MagicSquares[1].SetActive(true); }
	public void EventBoss2AttackMagicSquare3Start()   { _boss2MagicSquares[2].SetActive(true); }
	public void EventBoss2AttackMagicSquareEnd()      { SetActiveAll(_boss2MagicSquares, false); }
	/// <summary>
	/// n picks both the scythe prefab and the magic square it spawns from; EventBoss2Attack3 uses
	/// the same prefab index but fires from the head.
	/// </summary>
	public void EventBoss2Attack(int n)               { DeathScythe(n, _boss2MagicSquares[n].transform.position); }
	public void EventBoss2Attack3(int n)              { DeathScythe(n, _bossHead.transform.position); }

	void DeathScythe(int n, Vector3 pos)
	{
		FireballAttack shot = Shot(GameManager.Instance._mobSkillDeadScythe[n], pos);
		shot._isDeathScythe = true;
		shot.Gogo(0.1f);
	}

	// Boss3 : 박쥐, 다크볼, 폭탄
	public void EventBoss3Attack1()
	{
		FireballAttack shot = Shot(GameManager.Instance._mobSkillBat, _bossHead.transform.position);
		shot._isBat = true;
		shot.Gogo(0.1f);
	}

	public void EventBoss3Attack(int n)
	{
		// n must be a valid _firePoints index.
		FireballAttack shot = Shot(GameManager.Instance._mobSkillDarkball, _firePoints[n].transform.position);
		shot._isDarkball = true;
		shot.Gogo(0.1f);
	}

	/// <summary>
	/// Both bombs appear together; BombEnd hides any bomb that has not exploded yet.
	/// </summary>
	public void EventBoss3AttackBomb()        { SetActiveAll(_boss3Bombs, true); }
	public void EventBoss3AttackBomb1End()    { BombExplode(0); }
	public void EventBoss3AttackBomb2End()    { BombExplode(1); }
	public void EventBoss3AttackBombEnd()     { SetActiveAll(_boss3Bombs, false); }

	void BombExplode(int n)
	{
		// Hides bomb n, then applies bomb damage and a normal attack.
		_boss3Bombs[n].SetActive(false);
		GameManager.Instance.PlayerBombDamage();
		GameManager.Instance.TestEnemyAttack(_attack);
	}

	public void EventBoss3AppearStart()       { _appearEffect.Play(); }
	public void EventBoss3AppearEnd()         { _appearEffect.Stop(); }
	public void EventBoss3AuraStart()         { _auraEffect.Play(); }
	public void EventBoss3DeadStart()         { _auraEffect.Stop(); }
	public void EventBoss3DeadEffect()        { DeadEffect(); }

	void DeadEffect()
	{
		// Moves the shared death effect to the head before playing it.
		_deadEffect.transform.position = _bossHead.transform.position;
		_deadEffect.Play();
	}

	// Boss4 : 화염구, 베지어 다크볼, 내려찍기, 메테오
	public void EventBoss4Fireball(int n)
	{
		FireballAttack shot = Shot(GameManager.Instance._mobSkillFireball, _firePoints[n].transform.position);
		shot.Gogo(0.1f);
	}

	public void EventBoss4BezierFireball()
	{
		// Uses DarkballBezier rather than FireballAttack, so _attack is copied here instead of
		// through Shot.
		DarkballBezier ball = ((GameObject)Instantiate(GameManager.Instance._mobSkillDarkballBezier, _bossHead.transform.position, Quaternion.identity)).GetComponent<DarkballBezier>();
		ball._attack = _attack;
		ball.Gogo(0.1f);
	}

	public void EventBoss4Attack1()           { Slam(); }
	public void EventBoss4Attack2()           { Slam(); }
	public void EventBoss4Attack3Effect()     { _boss4Attack3Effect.Play(); }
	public void EventBoss4Attack4Effect()     { _boss4Attack4Effect.Play(); }

	public void EventBoss4Attack3()
	{
		// The meteor starts at the Attack3 effect's position, not at the head.
		FireballAttack shot = Shot(GameManager.Instance._mobSkillMeteo, _boss4Attack3Effect.transform.position);
		shot._isMeteo = true;
		shot.Gogo(0.2f);
	}

	public void EventBoss4Attack4()
	{
		// Two hits in one event: bomb damage, then a slam.
		GameManager.Instance.PlayerBombDamage();
		Slam();
	}

	public void EventBoss4AppearParticleStart()   { _appearEffect.Play(); }
	public void EventBoss4AppearEnd()             { _appearEffect.Stop(); }
	public void EventBoss4WakeUpHandSound()       { SoundManager.Instance.PlaySFXSound("SFX_groundshake"); }
	public void EventBoss4WakeUpHandSound2()      { SoundManager.Instance.PlaySFXSound("SFX_thud"); }
	public void EventBoss4WakeUpVoiceSound()      { SoundManager.Instance.PlaySFXSound("SFX_IWillKillYou"); }
	public void EventBoss4AppearGroundEnd()       { _appearGround.SetActive(false); }
	public void EventBoss4DeadParticleEnd()       { _deadEffect.Stop(); }

	// 땅이 갈라질 때 줌인된 카메라를 흔든다.
	public void EventBoss4AppearGroundStart()
	{
		_appearGround.SetActive(true);
		// Sets the shake origin before shaking, so the camera shakes around its zoomed-in
		// position.
		GameManager.Instance.SetCameraBossShakeOriginPos();
		GameManager.Instance.CameraBossShake();
	}

	// 마지막 보스 : 에너지빔, 큰 에너지빔, 다크볼, 내려찍기, 바닥 이펙트, 레이저
	public void EventLastBossAttack1()
	{
		FireballAttack shot = Shot(GameManager.Instance._mobSkillEnergyBeam, _bossHead.transform.position);
		shot._isEnergyBeam = true;
		shot.Gogo(0.05f);
	}

	public void EventLastBossAttack2()
	{
		FireballAttack shot = Shot(GameManager.Instance._mobSkillBigEnergyBeam, _bossHead.transform.position);
		shot._isBigEnergyBeam = true;
		shot.Gogo(0.05f);
	}

	public void EventLastBossAttack3()
	{
		FireballAttack shot = Shot(GameManager.Instance._mobSkillDarkball, _bossHead.transform.position);
		shot._isDarkball = true;
		shot.Gogo(0.1f);
	}

	public void EventLastBossAttack4PreMotion()   { _preAttackEffect.SetActive(true); }

	public void EventLastBossAttack4()
	{
		// Hides the warning effect as the slam lands.
		_preAttackEffect.SetActive(false);
		Slam();
	}

	public void EventLastBossAttack5(string groundEffect)   { GroundAttack(groundEffect); }
	public void EventLastBossAttack6(string groundEffect)   { GroundAttack(groundEffect); }

	// 이름이 같은 바닥 이펙트를 터뜨리고 타격
	void GroundAttack(string groundEffect)
	{
		// Plays every effect whose name matches exactly; damage is dealt once even if none
		// matches.
		for (int i = 0; i < _groundEffects.Length; ++i)
		{
			if (_groundEffects[i].gameObject.name.CompareTo(groundEffect) == 0)
				_groundEffects[i].Play();
		}
		GameManager.Instance.TestEnemyAttack(_attack);
	}

	public void EventLastBossAttack7()            { _lazer.SetActive(true); }
	public void EventLastBossAttack7EffectEnd()   { _lazerEffect.Stop(); }
	public void EventLastBossLazerOff()           { _lazer.SetActive(false); }

	/// <summary>
	/// Effect, hit flash and damage come in one event; the laser object itself is shown by Attack7
	/// and hidden by LazerOff.
	/// </summary>
	public void EventLastBossAttack7Effect()
	{
		_lazerEffect.Play();
		GameManager.Instance.LazerHitEffect();
		GameManager.Instance.TestEnemyAttack(_attack);
	}

	public void EventLastBossDeadEffect()     { DeadEffect(); }
}
