using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;			// 스트링 소스빌더 사용

using E;

// 적 매니저("EnemyManage") 라는 오브젝트에 붙여둠.
public class EnemyManager : MonoBehaviour
{
    // 현재 스테이지 데이터
    public StageData _currentStage;

    // 적 체력바 매니저
    public EnemyHPController _hpController;

    // 죽을 적들
    public List<CBaseEmemy> _enemyDead;
    // 살아있는 적들
    public List<CBaseEmemy> _enemyLive;
    // 걸어 나가는 중인 적들
    public List<CBaseEmemy> _enemyWalkOut;

    // 보스 몬스터
    public EnemyBoss _bossEnemy;

    // 적 생성 시간, 생성 최소 시간, 생성 시간 감솟값
    public float _summonCoolTime;
    public float _minSummonCoolTime;
    public float _decreaseCoolTime;

    public int _stageInfo;
    public int _countMonster;

    public bool _moveFirst;			// 빈 곳 없이 당겨오기 전까지 처리

    private int TempScore;			// 임시 점수 저장
    public int _summonCount;

    private StringBuilder _string;
    private EnemyData _summonEnemyInfo;
    
    // 데이터 매니저 변수
    private DataManager _dataManager;

    // 다크게이지
    public DarkGauge _darkGauge;

    // 명령어 매니저
    public CommandManager _commandManager;

    // 가드 중일 때 피격 체력 관련
    private float _guardDmgRate;

    // 보스등장하면 소환 X
    public bool _bossAppear;

    // 펜던트 능력일 경우에는 Attack 빼야됨.
    public bool _pendantAnimationFlag;

    // 적 생성 루틴
    private IEnumerator _summonEnemyRutine;

    // 보스 등장하면 true값 보냄
    public bool BossAppearFlag
    {
        get { return _bossAppear; }
        set { _bossAppear = value; }
    }

    // 펜던트가 무언가 셋팅할 경우 true
    public bool PendantAnimationFlag
    {
        get { return _pendantAnimationFlag; }
        set { _pendantAnimationFlag = value; }
    }

    private void Awake()
    {
		_string = new StringBuilder ();
		_moveFirst = false;
        _stageInfo = 0;
		_countMonster = 0;
        _dataManager = DataManager.Instance;

        _summonCoolTime = _dataManager._stageBalanceData._initialEnemyRegenCooltime;
        _minSummonCoolTime = _dataManager._stageBalanceData._minEnemyRegeonCooltime;
        _decreaseCoolTime = _dataManager._stageBalanceData._enemyRegenCooltimeDecreaseMult;

       // 다크게이지 정보 넘김.
        _darkGauge.SetGaugeInfo(_dataManager._stageData[_stageInfo]);

        // Created once; SummonStart and SummonEnemyNoExist reuse this enumerator.
        _summonEnemyRutine = SummonEnemy();


    }

    void Start()
	{
        _guardDmgRate = DataManager.Instance._gameSettings._enemyGuardDmgRate;
    }

    public void SummonStart ()
    {
        StartCoroutine(_summonEnemyRutine);
    }

    public void SummonReStart()
    {
        // A fresh enumerator is needed here: SummonEnemy ends with yield break before a boss, and
        // a finished one does nothing when started again.
        _summonEnemyRutine = SummonEnemy();
        StartCoroutine(_summonEnemyRutine);
    }

    void SummonEnemyNoExist ()
    {
        StopCoroutine(_summonEnemyRutine);
        // Restarting the same enumerator resumes it past its pending wait, so the next summon
        // happens right away instead of after the cooldown.
        StartCoroutine(_summonEnemyRutine);
    }

    // 한 웨이브가 끝나면 적 생성을 다시 시작한다.
    IEnumerator WaveClear()
    {
        StopCoroutine(_summonEnemyRutine);
        StartCoroutine(_summonEnemyRutine);
        yield return null;
    }

    // 적 생성 코르틴
    // 특정 조건일 경우 Break로 빠져나온다.
    IEnumerator SummonEnemy ()
    {
        while (true)
        {
            // 그 스테이지 정보
            _stageInfo = GameManager.Instance._gameStage;

            // At most three live enemies; each new one takes the front entry of _enemyDead, which
            // must not be empty, and gets the next free slot index.
            if (_enemyLive.Count < 3)
            {
                // Resets only after passing 3, so the stored count ranges from 0 to 4.
                if (_countMonster > 3) _countMonster = 0;

                _summonEnemyInfo = null;

                _summonEnemyInfo = GetEnemyInfo(_stageInfo);
            
                _enemyDead[0].EnemySummon(_summonEnemyInfo, _enemyLive.Count, _dataManager._stageData[_stageInfo]._enemyHpMult);
                _enemyLive.Add(_enemyDead[0]);
                _enemyDead.RemoveAt(0);

                // 몬스터 등장 쿨타임 감소
                if (_summonCoolTime > _minSummonCoolTime)
                    _summonCoolTime -= _decreaseCoolTime;

                _countMonster++;
                _summonCount++;

                // The boss check is skipped on the last wave; otherwise the boss comes once total
                // summons reach the clear score of the stage that ends this wave.
                if (GameManager.Instance._gameWave < DataManager.Instance._stageSplit.Count - 1)
                {
                    if(_summonCount >= DataManager.Instance._stageData[DataManager.Instance._stageWaveCount[GameManager.Instance._gameWave] -1]._clearScore)
                    {
                        StartCoroutine("BossAppear");
                        // Ends the summon loop; it runs again only through SummonReStart.
                        yield break;
                    }
                }
            }

            float waitTime = GetEnemyRegenCoolTime();
            yield return new WaitForSeconds(waitTime);
        }
    }

    // 보스 등장
    IEnumerator BossAppear()
    {
        // Polls each frame until every normal enemy is gone before the boss is summoned.
        while (_enemyLive.Count > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        if (_countMonster > 3) _countMonster = 0;

        _bossAppear = true;

        int stage = GameManager.Instance._gameWave;

        if (stage > 0)
        {
            if (stage != DataManager.Instance._stageSplit.Count - 1)
                stage = stage % 4;
            else stage = 4;
        }
            
        // 그 스테이지 정보
        _stageInfo = GameManager.Instance._gameStage;

        _summonEnemyInfo = null;

        _summonEnemyInfo = GetEnemyInfo(_stageInfo);

        _bossEnemy.EnemySummon(_summonEnemyInfo, _enemyLive.Count, _dataManager._stageData[_stageInfo]._enemyHpMult, false);
        _summonCount++;
    }

    // 스테이지에 따른 적 정보를 가져온다.
    EnemyData GetEnemyInfo ( int stage )
    {
        // Weighted pick by running sums of _ratio; min stays 0 until the last entry, so only the
        // upper bound decides. Ratios 0.5, 0.3, 0.2 with a roll of 0.65 pick the second entry. An
        // empty pool throws at stagePool[0].
        List<StagePoolData> stagePool = _dataManager._stageData[stage]._stagePoolData;

        EnemyData enemyInfo = new EnemyData();

        float min = 0f;		// 루핑할 때마다 변하는 최소치
        float max = stagePool[0]._ratio;		// 루핑할 때마다 변하는 최대치
        float randomValue = Random.Range ( 0f, 1f );	// 최대 최소치 내에 떨어진 값인지 체크하기 위한 변수

        for ( int i = 0; i < stagePool.Count; i++ )
        {
            if ( min <= randomValue && max > randomValue )
            {
                enemyInfo = _dataManager._enemyData[stagePool[i]._key];
                enemyInfo._killCP = stagePool[i]._killCP;
                break;
            }

            if ((i + 1) == stagePool.Count) min += stagePool[i]._ratio;

            if ((i + 1) < stagePool.Count) max += stagePool[i + 1]._ratio;

            if ( max > 1f ) max = 1f;

            // If the ratios sum below the roll, the last entry is taken.
            if ( i == stagePool.Count - 1 )
            {
                enemyInfo = _dataManager._enemyData[stagePool[i]._key];
                enemyInfo._killCP = stagePool[i]._killCP;
                break;
            }
        }

        return enemyInfo;
    }
    
    // 플레이어 공격 시 데미지 도달
    // 주의) 현재 타겟이 된 적만 데미지를 받을 수 있음. (스킬, 지속 데미지 제외)
    public bool PlayerAttackToEnemy ( int damage, bool isCritical )
    {
        bool isHit = false;

        if (_bossAppear)
        {
			isHit = _bossEnemy.UnitDamaged ( damage, isCritical, false );
        }
        else
        {
			for ( int i = 0; i < _enemyLive.Count; i++)
			{
				// Scans from the front; the first guarding enemy stops the scan whether or not it
				// is alive, shielding those behind it. A dead enemy that is not guarding is
				// skipped.
				if ( _enemyLive[i]._state != UNITSTATE.GUARD )
				{
					if ( _enemyLive[i]._live )
					{
						isHit = true;
						_enemyLive[i].UnitDamaged ( damage, isCritical, false, false );
						break;
					}
				}
				else
				{
					if ( _enemyLive[i]._live )
					{
						isHit = true;
						// Guarding scales damage by the rate, e.g. 100 at 0.3 deals 30.
						float guardDamage = damage * _guardDmgRate;
						_enemyLive[i].UnitDamaged ( guardDamage, isCritical, true, false );
					}
					
					break;
				}
			}
		}

        return isHit;
    }
    
    public bool PlayerSkillAttackToEnemy ( int damage, float time )
    {
        bool isHit = false;

        if (_bossAppear)
        {
            isHit = _bossEnemy.UnitSkillDamaged(damage, time);
        }
        else
        {
            // Unlike a normal attack, a skill hits every live enemy; guarding ones take reduced
            // damage and are stunned if they survive it.
            for (int i = 0; i < _enemyLive.Count; i++ )
			{
				if ( _enemyLive[i]._live )
				{
					if ( _enemyLive[i]._state != UNITSTATE.GUARD )
					{
						isHit = true;

						if(GameManager.Instance._gameState == GAMESTATE.TUTORIAL )
							_enemyLive[i].UnitDamaged (damage, false, false, true);
						else _enemyLive[i].UnitDamaged (damage, false, false, false);
					
						_enemyLive[i].UnitSkillHitEffect ();
					}
					else
					{
						isHit = true;
						float guardDamage = damage * _guardDmgRate;
						_enemyLive[i].UnitDamaged ( guardDamage, false, true, false );
					
						_enemyLive[i].UnitSkillHitEffect ();

						if ( _enemyLive[i]._live )
						{
		                    _enemyLive[i].UnitStun(time);
						}
					}
                }
            }
		}

        return isHit;
    }

    // 적 카운터 공격 테스트
    public void PlayerCounterTest()
    {
		if ( _bossAppear )
		{
			_bossEnemy.UnitCounterDamaged ( 1f );
        }
        else
        {
            for ( int i = 0; i < _enemyLive.Count; i++)
            {
                if ( _enemyLive[i]._state != UNITSTATE.GUARD )
                {
                    _enemyLive[i].UnitCounterDamaged(1f);
                }
            }
        }
    }

    // 기상스킬 테스트
    public void PlayerSkillTest()
    {
        // Needs at least one live enemy.
        _enemyLive[0].UnitMustDead();

    }

    // 적 등장 시간
    float GetEnemyRegenCoolTime ()
    {
        return DataManager.Instance._stageData[GameManager.Instance._gameStage]._enemyRegenCoolTime;
    }

    // 기대한 행위를 한 상태를 보냄.
    public void SetWalkOut ( int area, bool jGuard )
    {
    }

    IEnumerator WalkOutJGuard ( int area )
    {
		// Index of the entry about to be added, used to return it to the pool after one second.
		int idx = _enemyWalkOut.Count;

		_enemyWalkOut.Add ( _enemyLive[area] );
		_enemyLive.RemoveAt ( area );

        yield return new WaitForSeconds(1f);

		_enemyDead.Add ( _enemyWalkOut[idx] );
		_enemyWalkOut.RemoveAt ( idx );
    }

    // 적 사망 상태
    // 살아있는 객체가 0인 상황에서도 추가로 들어옴. (임시 해결)
    public IEnumerator EnemyDead ( int area, float waitTime )
    {
		if ( _enemyLive.Count > 0 )
		{
			_enemyDead.Add ( _enemyLive[area] );
			_enemyLive.RemoveAt ( area );
		}

        if (_enemyLive.Count == 0)
        {
            // 적 등장(아마도 다음 스테이지가 넘어갈지도 모르기 때문에)
			// 보스 등장인 경우에는 적소환을 안함. (트리거 역활)
			if ( !_bossAppear ) SummonEnemyNoExist(); 
        }
        else
		{
            // 살아있는 적들이 있을 경우, 살아있던 적들을 한칸 당겨옴.
            // 하나씩 땡겨 옴.
            // 강제 지정한 1,2,3의 index가아닌 리스트 index임.
            // 이유 : 적은 하나만 존재할 수 없음.

            // index 2를 죽일 경우 무조건 그대로 둔다.
            if (area == 2)
            {
                yield return new WaitForSeconds ( waitTime );
                yield break;
            }

			for ( int i = 0; i < _enemyLive.Count; i++ )
			{
				// Each survivor is given its new list index so the gap closes from the front.
				_enemyLive[i].EnemyMoveNext ( i );
			}

			_moveFirst = false;
		}

        TempScore++;

        yield return new WaitForSeconds ( waitTime );
    }

    // 야생 가드 저스트 디펜스 딜레이
    // 매직 넘버 - 시간을 체크해서 애니메이션 속도를 조절.
    public void JustGuardDelay ()
    {
        for ( int i = 0; i < _enemyLive.Count; i++ )
            StartCoroutine ( JustGuardDelay ( _enemyLive[i]._animator ) );
	}

    IEnumerator JustGuardDelay ( Animator anim )
    {
        if ( anim == null )
            yield break;
        
        // Freezes the animator for 0.2 seconds, then restores the speed it had.
        float tempSpeed = anim.speed;

        anim.speed = 0f;

        yield return new WaitForSeconds ( 2f / 10f );

        anim.speed = tempSpeed;
    }

    ///////////////////////// 튜토리얼 관련 ///////////////////////////
    public void TutorialPreAttack ()
    {
        // Tutorial calls act on the front live enemy and need at least one.
        _enemyLive[0].TutorialPreAttack ();
    }

	public void TutorialAutoPreAttack ()
	{
        _enemyLive[0].TutorialAutoPreAttack ();
    }

    public void TutorialAutoPreAttackForCounter()
    {
        _enemyLive[0].TutorialAutoPreAttackForCounter();
    }

    public void TutorialAttack ()
    {
        _enemyLive[0].TutorialAttack();
    }

    // 튜토리얼을 위해 강제로 소환함.
    public void TutorialSeqAdd ()
    {
        _enemyLive[0].TutorialSeqAdd();
    }
    /////////////////////////////////////////////////////////////////
}
