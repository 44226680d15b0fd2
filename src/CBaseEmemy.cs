/*
 * Spawns, animates, damages and kills one pooled enemy in a lane-based combat scene. EnemySummon
 * picks one of six model variants by a name substring, applies wave-specific textures, resets
 * health and AI data, then walks the enemy to its area. When it arrives, EnemyMoveTo starts the
 * AIUpdate coroutine, which steps through the sequence table. Animation events such as
 * ReadyToNextAttack release the waits in AIUpdate. The damage methods lower _hp and call UnitDead,
 * which drops rewards, fades the renderers out and hands the object back through WalkOut. The
 * _live flag gates most of these paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The AI, damage and reward logic below relies on CBaseUnit members such as _hp, _attack,
/// _animator, _state, PlayerStateChange and StateToKey.
/// </summary>
public class CBaseEmemy : CBaseUnit, IBaseEnemy
{
    #region PUBLIC_VAR
    /// <summary>
    /// Index of the lane slot: 0, 1 and 2 select a stand position in EnemyMove, and the value is
    /// passed to EnemyManager.EnemyDead on death.
    /// </summary>
    public int _area = 0;
    /// <summary>
    /// Set in EnemySummon and cleared at the end of UnitDead; damage, movement and the HeadAura
    /// loop do nothing once it is false.
    /// </summary>
    public bool _live = false;
    /// <summary>
    /// While true, AIUpdate yields frame by frame without advancing _aiState, so the sequence
    /// resumes where it paused.
    /// </summary>
    public bool _stun = false;
    public float _appearWaitingTime;
    public string _command;
    public string _aiSeqKey;
    public EnemyManager _emTest;
    public float _killCP;
    /// <summary>
    /// Index into _aiSeqData of the step AIUpdate is running; it wraps to 0 past the end.
    /// </summary>
    public int _aiState = 0;
    public int _animatorIndex = 0;
    /// <summary>
    /// Remembers the last step whose _seqSplit flag was set.
    /// </summary>
    public int _aiStateSplit = 0;
    /// <summary>
    /// AIUpdate spins while this is true; ReadyToNextAttack clears it from an animation event.
    /// </summary>
    public bool _aiWait = false;
    public int _minGold;
    public int _maxGold;
    public List<Sequence> _aiSeqData;
    public bool _isMoving = false;
    public bool _jGuardDead = false;
    public EnemyHP _hpSlider;
    public float _maxHP;
    /// <summary>
    /// _monsters, _hpbars, _stuns, _spines, _shadows and both notice arrays are parallel: slot 0
    /// GUARDIAN, 1 SWIFTER, 2 WITCH, 3 TANKER, 4 GOLD, 5 any other name.
    /// </summary>
    public GameObject[] _monsters;
    public GameObject[] _hpbars;
    public GameObject[] _stuns;
    public ParticlePlayEmit _hitEffectPlayEmit;
    public ParticleSystem[] _hitEffect;
    public ParticleSystem _crihitEffect;
    public ParticleSystem _counterEffect;
    public ParticleSystem _skillHitEffect;
    public Animator _skillHitAnim;
    public GameObject[] _spines;
    public GameObject _spine;
    public GameObject[] _shadows;
    public GameObject _shadow;
    public ParticleSystem _enemyDeadEffect;
    public ParticleSystem _enemyDeadEffect1;
    public BoxCollider2D _collider;
    public GameObject _preattackFireballEffect;
    public ParticleSystem _fireballStart;
    public ParticleSystem _cloudEffect;
    private ParticleSystem _tankerHeadAura;
    public ParticleSystem _guardEffect;
    #endregion

    #region PRIVATE_VAR
    /// <summary>
    /// Local x positions for areas 0, 1 and 2, plus _lastArea, where EnemyMoveEnd sends the enemy
    /// when the game ends.
    /// </summary>
    private Vector2 _firstArea = new Vector2(-12.5f, 0.5f);
    private Vector2 _secondArea = new Vector2(-10.5f, 0.5f);
    private Vector2 _thirdArea = new Vector2(-8.5f, 0.5f);
    private Vector2 _lastArea = new Vector2(0, 0.5f);
    /// <summary>
    /// Holds the enumerator itself, so EnemyMoveTo and UnitDead can stop and restart the same AI
    /// run.
    /// </summary>
    private IEnumerator _aiUpdateRutine;
    private IEnumerator _enemyMoveRutine;
    #endregion

    #region ParticleForWolfBoss
    public ParticleSystem _swordTrail;
    #endregion

    private GameObject _stunObj;
    public Animator _guardAnim;
    public string _color = "";
    /// <summary>
    /// Body renderers receive hit tints and the death fade, and the first one supplies the bounds
    /// for hit effects. The weapon lists are refilled on every summon.
    /// </summary>
    private List<SkinnedMeshRenderer> _meshRenderer = new List<SkinnedMeshRenderer>();
    private List<MeshRenderer> _weaponMesh = new List<MeshRenderer>();
    private List<Renderer> _weaponRender = new List<Renderer>();

    public GameObject[] _preAttackNoticeParticles;
    public GameObject[] _attackNoticeParticles;
    public GameObject _preAttackNoticeParticle;
    public GameObject _attackNoticeParticle;

    // 튜토리얼 몬스터
    private bool _isTutorialMob = false;
    /// <summary>
    /// Makes TutorialAutoPreAttackForCounter start the counter notice only once for the lifetime of
    /// this component.
    /// </summary>
    private bool _isFirstCounter = false;

    /// <summary>
    /// Reinitialises a pooled enemy from table data. area selects the stand position, and mult
    /// scales health, for example 100 table HP × 1.5 gives 150 for both _hp and _maxHP.
    /// </summary>
    public void EnemySummon(EnemyData enemyData, int area, float mult)
    {
        _isTutorialMob = false;
        // Clearing first matters because the object is reused, and the lists would otherwise keep
        // renderers from a previous variant.
        _meshRenderer.Clear();
        _weaponMesh.Clear();
        _weaponRender.Clear();

        name = enemyData._name;
        _tankerHeadAura = null;

        for (int i = 0; i < _preAttackNoticeParticles.Length; ++i)
        {
            _preAttackNoticeParticles[i].SetActive(false);
        }
        for (int i = 0; i < _attackNoticeParticles.Length; ++i)
        {
            _attackNoticeParticles[i].SetActive(false);
        }

        // 전체 OFF
        for (int i = 0; i < _monsters.Length; ++i)
        {
            _monsters[i].SetActive(false);
            _hpbars[i].SetActive(false);
            if (_stuns[i] != null)
            {
                _stuns[i].SetActive(false);
            }
        }

        // Texture index: wave 0 stays 0, the last stage split maps to 4, and any other wave uses
        // wave % 4. For example, wave 6 of 10 splits gives 2, and wave 9 of 10 gives 4.
        int gameWave = GameManager.Instance._gameWave;
        if (gameWave > 0)
        {
            if (gameWave == DataManager.Instance._stageSplit.Count - 1)
            {
                gameWave = 4;
            }
            else
            {
                gameWave = (gameWave % 4);
            }
        }

        // Checks run in order and the first substring match wins. A name with none of the keys
        // falls into slot 5.
        if (name.Contains("GUARDIAN"))
        {
            _monsters[0].SetActive(true);
            _hpbars[0].SetActive(true);
            _stunObj = _stuns[0];
            _animator = GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[0].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1;
            _spine = _spines[0];
            _shadow = _shadows[0];
            _preAttackNoticeParticle = _preAttackNoticeParticles[0];
            _attackNoticeParticle = _attackNoticeParticles[0];
            SkinnedMeshRenderer[] childs = _monsters[0].GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < childs.Length; ++i)
            {
                // For this variant, skinned children named with "Weapon" get the weapon texture
                // and the hit/fade tint but are not added to _weaponMesh, so MonsterSkill1/3 only
                // see the MeshRenderer children.
                if (childs[i].name.Contains("Weapon"))
                {
                    childs[i].material.mainTexture = GameManager.Instance._monster1_weaponTex[gameWave];
                    _weaponRender.Add(childs[i]);

                }
                else if (childs[i].name.Contains("Monster"))
                {
                    _meshRenderer.Add(childs[i]);
                    childs[i].material.mainTexture = GameManager.Instance._monster1Tex[gameWave];
                }
            }

            MeshRenderer[] weapons = _monsters[0].GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < weapons.Length; ++i)
            {
                _weaponMesh.Add(weapons[i]);
            }
        }
        else if (name.Contains("SWIFTER"))
        {
            _monsters[1].SetActive(true);
            _hpbars[1].SetActive(true);
            _stunObj = _stuns[1];
            _animator = GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[1].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1;
            _spine = _spines[1];
            _shadow = _shadows[1];
            _preAttackNoticeParticle = _preAttackNoticeParticles[1];
            _attackNoticeParticle = _attackNoticeParticles[1];
            SkinnedMeshRenderer[] childs = _monsters[1].GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < childs.Length; ++i)
            {
                if (childs[i].name.Contains("Monster"))
                {
                    _meshRenderer.Add(childs[i]);
                    childs[i].material.mainTexture = GameManager.Instance._monster2Tex[gameWave];
                }
            }

            MeshRenderer[] weapons = _monsters[1].GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < weapons.Length; ++i)
            {
                _weaponMesh.Add(weapons[i]);
                _weaponRender.Add(weapons[i]);
            }
        }
        else if (name.Contains("WITCH"))
        {
            _monsters[2].SetActive(true);
            _hpbars[2].SetActive(true);
            _stunObj = _stuns[2];
            _animator = GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[2].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1;
            _spine = _spines[2];
            _shadow = _shadows[2];
            _preAttackNoticeParticle = _preAttackNoticeParticles[2];
            _attackNoticeParticle = _attackNoticeParticles[2];
            SkinnedMeshRenderer[] childs = _monsters[2].GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < childs.Length; ++i)
            {
                // The lowercase "monster" match differs from the other variants, so this prefab's
                // body meshes must be named in lowercase.
                if (childs[i].name.Contains("monster"))
                {
                    _meshRenderer.Add(childs[i]);
                    childs[i].material.mainTexture = GameManager.Instance._monster3Tex[gameWave];
                }
            }

            MeshRenderer[] weapons = _monsters[2].GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < weapons.Length; ++i)
            {
                if (weapons[i].name.Contains("Weapon"))
                {
                    weapons[i].material.mainTexture = GameManager.Instance._monster3_weaponTex[gameWave];
                    _weaponMesh.Add(weapons[i]);
                    _weaponRender.Add(weapons[i]);
                }
            }
        }
        else if(name.Contains("TANKER"))
        {
            _monsters[3].SetActive(true);
            _hpbars[3].SetActive(true);
            _stunObj = _stuns[3];
            _animator = GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[3].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1;
            _spine = _spines[3];
            _shadow = _shadows[3];
            _preAttackNoticeParticle = _preAttackNoticeParticles[3];
            _attackNoticeParticle = _attackNoticeParticles[3];
            SkinnedMeshRenderer[] childs = _monsters[3].GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < childs.Length; ++i)
            {
                if (childs[i].name.Contains("Monster"))
                {
                    childs[i].material.mainTexture = GameManager.Instance._monster4Tex[gameWave];
                    _meshRenderer.Add(childs[i]);
                }
            }

            MeshRenderer[] weapons = _monsters[3].GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < weapons.Length; ++i)
            {
                if (weapons[i].name.Contains("Sword"))
                {
                    weapons[i].material.mainTexture = GameManager.Instance._monster4_weaponTex[gameWave];
                    _weaponMesh.Add(weapons[i]);
                    _weaponRender.Add(weapons[i]);
                }
                else if (weapons[i].name.Contains("Shield"))
                {
                    weapons[i].material.mainTexture = GameManager.Instance._monster4_shieldTex[gameWave];
                    _weaponMesh.Add(weapons[i]);
                    _weaponRender.Add(weapons[i]);
                }
            }

            // Finds the one head-aura particle system whose object name matches the wave, for
            // example wave index 2 looks for "fx_head_aura_3". HeadAura then emits from it.
            ParticleSystem[] particles = _monsters[3].GetComponentsInChildren<ParticleSystem>();
            string auraName = string.Format("fx_head_aura_{0}", gameWave + 1);
            for (int i = 0; i < particles.Length; ++i)
            {
                if (particles[i].gameObject.name.CompareTo(auraName) == 0)
                {
                    _tankerHeadAura = particles[i];
                }
            }
        }
        else if (name.Contains("GOLD"))
        {
            _monsters[4].SetActive(true);
            _hpbars[4].SetActive(true);
            _stunObj = _stuns[4];
            _animator = GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[4].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1;
            _spine = _spines[4];
            _shadow = _shadows[4];

            SkinnedMeshRenderer[] childs = _monsters[4].GetComponentsInChildren<SkinnedMeshRenderer>();
            for(int i=0; i<childs.Length; ++i)
            {
                _meshRenderer.Add(childs[i]);
            }

            MeshRenderer[] weapons = _monsters[4].GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < weapons.Length; ++i)
            {
                _weaponMesh.Add(weapons[i]);
                _weaponRender.Add(weapons[i]);
            }

        }
        else
        {
            // The generic slot swaps its animator controller per enemy. It does not assign
            // _stunObj, _spine, _shadow or the notice particles, so those keep whatever an earlier
            // summon set.
            _monsters[5].SetActive(true);
            _hpbars[5].SetActive(true);
            _animator = GetComponentInChildren<Animator>();
            _hpSlider = _hpbars[5].gameObject.GetComponent<EnemyHP>();
            _hpSlider._amount = 1;
            _animatorIndex = enemyData._animatorIndex;
            _animator.runtimeAnimatorController = DataManager.Instance._enemyAnimatorData[_animatorIndex];
        }

        _hpSlider.gameObject.SetActive(true);

      
        // Resets the tint to opaque white, undoing the fade that DeadAlpha left on the reused
        // materials.
        for (int i = 0; i < _meshRenderer.Count; ++i)
        {
            _meshRenderer[i].material.SetColor("_TintColor", new Color(1, 1, 1, 1f));
        }

        for (int i = 0; i < _weaponRender.Count; ++i)
        {
            _weaponRender[i].material.SetColor("_TintColor", new Color(1, 1, 1, 1f));
        }

        _live = true;
        _maxHP = enemyData._hp * mult;
        _hp = enemyData._hp * mult;
        _attack = enemyData._attack;
        _direction = enemyData._direction;
        _appearWaitingTime = enemyData._appearWaitingTime;
        _command = enemyData._command;
        _aiSeqKey = enemyData._aiSeq;
        _aiSeqData = DataManager.Instance.GetEnemySeqData(_aiSeqKey);
        _state = E.UNITSTATE.IDLE;
        _area = area;
        _killCP = enemyData._killCP;

        _aiState = 0;
        _aiWait = false;
        _minGold = enemyData._minGold;
        _maxGold = enemyData._maxGold;
        _color = enemyData._color;
        _isMoving = false;
        _animator.speed = 1;

        // Rebind returns the animator to its default pose after a previous death.
        _animator.Rebind();
        if (GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
        {
            // Tutorial enemies get no AI enumerator here. The tutorial methods drive them until
            // AddSeq creates one.
            _isTutorialMob = true;
            PlayerStateChange(E.UNITSTATE.IDLE);
        }
        else
        {
            // Only created here. EnemyMoveTo starts it once the enemy reaches its area.
            _aiUpdateRutine = AIUpdate();
        }

        // 특수 몬스터인 경우
        if (_aiSeqKey.CompareTo("SEQ_GOLDMON") == 0)
        {
        }
        else
        {
            if (_color != null)
            {
               
            }
        }

        // Flip
        if (_direction == E.DIRECTION.D_LEFT)
        {
            // A negative x scale mirrors the whole enemy, including child effects, to face left.
            transform.localScale = new Vector3(-1f, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1, 1);
        }

        // Movement begins immediately, and arrival enables the collider and starts the AI.
        EnemyMove();

        if(_cloudEffect.gameObject.activeSelf)
        {
            _cloudEffect.gameObject.SetActive(false);
        }

        if(_preattackFireballEffect.activeSelf)
        {
            _preattackFireballEffect.SetActive(false);
        }

        // Both are started by name, and ShadowUpdate runs until the object is disabled or its
        // coroutines are stopped.
        StartCoroutine("HeadAura");
        StartCoroutine("ShadowUpdate");
    }

    // Head
    IEnumerator HeadAura()
    {
        if(_tankerHeadAura == null)
        {
            yield break;
        }

        while(_live)
        {
            yield return new WaitForSeconds(1.0f / _tankerHeadAura.emissionRate);
            if(_tankerHeadAura != null)
            {
                _tankerHeadAura.Emit(1);
            }
        }
    }

    // ShadowUpdate
    IEnumerator ShadowUpdate()
    {
        while(true)
        {
            yield return new WaitForEndOfFrame();
            _shadow.transform.position = new Vector2(_spine.transform.position.x, _shadow.transform.position.y);
        }
    }

    /// <summary>
    /// Runs the sequence table step by step. Each step sets a unit state, then waits in one of
    /// three ways before moving to the next index.
    /// </summary>
    public virtual IEnumerator AIUpdate()
    {
        if (!_live)
        {
            yield break;
        }

        // 게임이 계속 진행중이면
        while (_live)
        {
            if (GameManager.Instance._gameState == E.GAMESTATE.OVER)
            {
                EnemyMoveEnd();
                yield break;
            }

            // 기절중이면 중지...
            if (_stun)
            {
                yield return new WaitForEndOfFrame();
            }
            else
            {

                // Wraps the index, so the table repeats for as long as the enemy lives.
                if (_aiState >= _aiSeqData.Count)
                {
                    _aiState = 0;
                }

                if (_aiSeqData[_aiState]._seqSplit == true)
                {
                    _aiStateSplit = _aiState;
                }

                // Tutorial Logic
                if (GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
                {
                    if (GameManager.Instance.GetTutorialSeq() >= 4)
                    {
                        if (_aiSeqData[_aiState]._stateName.CompareTo("PreAttack") == 0)
                        {
                        }
                    }
                }

                // The state name from the table is converted to an enum and applied before the
                // timing branch, so the animator is already in the new state when its clip length
                // is read.
                PlayerStateChange(StringToState(_aiSeqData[_aiState]._stateName));

                // 0 초이면
                if (_aiSeqData[_aiState]._stateTime.CompareTo(0.0f) == 0)
                {
                    _aiWait = true;
                    while (_aiWait)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
                else if (string.Compare(_aiSeqData[_aiState]._stateName, "Attack") == 0 || string.Compare(_aiSeqData[_aiState]._stateName, "Attack2") == 0 || string.Compare(_aiSeqData[_aiState]._stateName, "Attack3") == 0 ||
                    string.Compare(_aiSeqData[_aiState]._stateName, "PreAttack") == 0 || string.Compare(_aiSeqData[_aiState]._stateName, "PreAttack2") == 0 || string.Compare(_aiSeqData[_aiState]._stateName, "PreAttack3") == 0)
                {
                    // Scales playback so the clip fits the table time: speed = clipLength /
                    // stateTime. A 1.0 s clip with stateTime 0.5 plays at speed 2, and speed is
                    // set back to 1 after the event releases the wait.
                    AnimatorStateInfo asInfo = _animator.GetCurrentAnimatorStateInfo(0);
                    float originalTime = asInfo.length;
                    _animator.speed = 1 / (_aiSeqData[_aiState]._stateTime / originalTime);
                    _aiWait = true;
                    while (_aiWait)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    _animator.speed = 1;
                }
                else
                {
                    // 그대로 테이블 값으로 Timing 맞추기
                    float min = (_aiSeqData[_aiState]._stateTime - _aiSeqData[_aiState]._stateTime_range);
                    float max = (_aiSeqData[_aiState]._stateTime + _aiSeqData[_aiState]._stateTime_range);
                    float random = Random.Range(min, max);
                    yield return new WaitForSeconds(random);
                }

                _aiState++;
            }
        }

        yield return null;       
    }

    /// <summary>
    /// Areas outside 0–2 start no movement, so the arrival that would start the AI never happens.
    /// </summary>
    public void EnemyMove()
    {
        if (!_live)
        {
            return;
        }

        switch (_area)
        {
            case 0:
                StartCoroutine("EnemyMoveTo", _firstArea);
                break;
            case 1:
                StartCoroutine("EnemyMoveTo", _secondArea);
                break;
            case 2:
                StartCoroutine("EnemyMoveTo", _thirdArea);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits for EnemyManager to finish its death handling for this lane, then parks the object
    /// off-screen at (10, -2) and counts one kill for the total-kills achievement.
    /// </summary>
    IEnumerator WalkOut(float waitTime)
    {
        yield return StartCoroutine(_emTest.EnemyDead(_area, waitTime));
        // 어느정도 AI 행동이 끝과 동시에~
        this.transform.position = new Vector3(10.0f, -2.0f, 0.0f);

        AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.KILLCOUNTTOTAL, 1);
    }

    IEnumerator EnemyMoveTo(Vector2 moveTo)
    {
        // Speed is fixed at 12 units per 0.5 s. For example, going from x 0 to -12.5 takes 0.5 ×
        // 12.5 / 12 ≈ 0.52 s. The y value is always forced to 0.5.
        float time = 0.5f * (Mathf.Abs(moveTo.x - transform.localPosition.x) / 12.0f);
        float startTime = Time.time;
        float startPosX = transform.localPosition.x;

        while (true)
        {
            float nowTime = Time.time;
            float fade = (nowTime - startTime) / time;
            _isMoving = true;

            float newX = Mathf.Lerp(startPosX, moveTo.x, fade);
            transform.localPosition = new Vector3(newX, 0.5f, 0.0f);

            // On arrival, the same enumerator is stopped and restarted, so only one AI run is
            // active after repeated moves. The collider is enabled here, so the enemy can only be
            // hit once it is in place.
            if (fade >= 1.0f)
            {
                if (!_isTutorialMob)
                {
                    StopCoroutine(_aiUpdateRutine);
                    StartCoroutine(_aiUpdateRutine);
                }
                _isMoving = false;
                _collider.enabled = true;
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void EnemyMoveEnd()
    {
        // Called when the game ends. It sends the enemy to _lastArea at x 0.
        StopCoroutine("AIUpdate");
        StartCoroutine(EnemyMoveTo(_lastArea));
    }

    /// <summary>
    /// Stops any walk in progress before moving to the new area, so two walks never fight over the
    /// position.
    /// </summary>
    public void EnemyMoveNext(int index)
    {
        StopCoroutine("EnemyMoveTo");
        _area = index;
        EnemyMove();
    }

    #region EVENTS
    /// <summary>
    /// Animation event. Clearing _aiWait lets AIUpdate leave its wait and go to the next step, and
    /// the unit returns to IDLE meanwhile.
    /// </summary>
    public void ReadyToNextAttack()
    {
        _aiWait = false;
        UnitIdle();
    }

    public void AttackActive()
    {
        GameManager.Instance.TestEnemyAttack(_attack);
    }

    public void UnitIdle()
    {
        if (!_live)
        {
            return;
        }

        PlayerStateChange(E.UNITSTATE.IDLE);
    }

    public void UnitAttack()
    {
        if (!_live)
        {
            return;
        }

        PlayerStateChange(E.UNITSTATE.ATTACK);
    }

    /// <summary>
    /// Spawns a fireball at the first weapon mesh whose object name is exactly "Weapon" and gives
    /// it this enemy's attack. Nothing is spawned if no mesh has that name.
    /// </summary>
    public void MonsterSkill1()
    {
        for (int i = 0; i < _weaponMesh.Count; ++i)
        {
            if (_weaponMesh[i].gameObject.name.CompareTo("Weapon") == 0)
            {
                Transform weaponTrans = _weaponMesh[i].GetComponent<Transform>();

                GameObject mFireball = Instantiate(GameManager.Instance._mobSkillFireball, new Vector3(weaponTrans.position.x, weaponTrans.position.y, weaponTrans.position.z), Quaternion.identity);
                FireballAttack mFireballAttack = mFireball.GetComponent<FireballAttack>();
                mFireballAttack._attack = _attack;
                mFireballAttack.Gogo(0.2f);
                _fireballStart.Play();
                break;
            }
        }
    }

    // Meteo
    public void MonsterSkillMeteoStart()
    {
        _cloudEffect.gameObject.SetActive(true);

        SoundManager.Instance.PlaySFXSound("SFX_cloud");
    }
    public void MonsterSkillMeteoEnd()
    {
        if(_cloudEffect.gameObject.activeSelf)
        {
            _cloudEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The meteor appears 2 units left of the cloud effect's current position, so
    /// MonsterSkillMeteoStart should have positioned the cloud first.
    /// </summary>
    public void MonsterSkill2()
    {      
        Vector3 pos = new Vector3(_cloudEffect.gameObject.transform.position.x - 2f, _cloudEffect.gameObject.transform.position.y, _cloudEffect.gameObject.transform.position.z);
        GameObject mFireball = Instantiate(GameManager.Instance._mobSkillMeteo, pos, Quaternion.identity);
        FireballAttack mFireballAttack = mFireball.GetComponent<FireballAttack>();
        mFireballAttack._attack = _attack;
        mFireballAttack._isMeteo = true;
        mFireballAttack.Gogo(0.2f);
    }

    /// <summary>
    /// Warning particles show only while the game score is below the counter-helper setting. This
    /// class adds 1 to the score per kill, so early fights get the hint.
    /// </summary>
    public void EventPreAttackNotice()
    {
        if(GameManager.Instance._gameScore < DataManager.Instance._gameSettings._counterHelperDuration)
            _preAttackNoticeParticle.SetActive(true);
    }

    public void EventAttackNotie()
    {
        if (GameManager.Instance._gameScore < DataManager.Instance._gameSettings._counterHelperDuration)
        {
            _preAttackNoticeParticle.SetActive(false);
            _attackNoticeParticle.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the attack warning after the given delay. The default of 0 hides it on the next
    /// scheduling step.
    /// </summary>
    public void EventAttackNoticeDisable(float time = 0)
    {
        StartCoroutine("DisableAttackNotice", time);        
    }

    IEnumerator DisableAttackNotice(float time)
    {
        yield return new WaitForSeconds(time);
        _attackNoticeParticle.SetActive(false);
    }

    public void EventWolfMonsterPreAttack()
    {
        SoundManager.Instance.PlaySFXSound("SFX_dogbite_pre");
    }

    public void EventMonsterPreAttack()
    {
        _preattackFireballEffect.SetActive(true);

    }

    public void EventMonsterEndPreAttack()
    {
        _preattackFireballEffect.SetActive(false);
    }

    public void MonsterSkill3()
    {
        for (int i = 0; i < _weaponMesh.Count; ++i)
        {
            if (_weaponMesh[i].gameObject.name.CompareTo("Weapon") == 0)
            {
                Transform weaponTrans = _weaponMesh[i].GetComponent<Transform>();

                GameObject mFireball = Instantiate(GameManager.Instance._mobSkillFireball, new Vector3(weaponTrans.position.x, weaponTrans.position.y, weaponTrans.position.z), Quaternion.identity);
                FireballAttack mFireballAttack = mFireball.GetComponent<FireballAttack>();
                mFireballAttack._attack = _attack;
                mFireballAttack.Gogo(0.1f);
                break;
            }
        }
    }

    public void EventSwordAttack()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bash1");
        // Places the trail slightly left of and above the spine. EventSwordAttack2 uses a lower,
        // slightly farther offset.
        _swordTrail.gameObject.transform.position = new Vector2(_spine.transform.position.x - 1.1f, _spine.transform.position.y + 0.5f);
        _swordTrail.Play();
    }

    public void EventSwordAttack2()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bash1");
        _swordTrail.gameObject.transform.position = new Vector2(_spine.transform.position.x - 1.2f, _spine.transform.position.y);
        _swordTrail.Play();
    }

    public void EventWolfAttack()
    {
        SoundManager.Instance.PlaySFXSound("SFX_dogbite");
        GameManager.Instance.PlayerWolfDamaged();
    }

    /// <summary>
    /// Flashes the body meshes red for 0.1 s, then restores opaque white. Weapons are not tinted.
    /// </summary>
    IEnumerator DamagedEffect()
    {

        for (int i = 0; i < _meshRenderer.Count; ++i)
        {
            _meshRenderer[i].material.SetColor("_TintColor", new Color(1, 0, 0, 0.8f));
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < _meshRenderer.Count; ++i)
        {
            _meshRenderer[i].material.SetColor("_TintColor", new Color(1, 1, 1, 1.0f));
        }
    }

    /// <summary>
    /// Applies a normal hit: sound, damage number, health bar, death or hurt reaction, then a guard
    /// or hit particle.
    /// </summary>
    public void UnitDamaged(float damage = 1, bool isCritical = false, bool isGaurd = false, bool isMustDead = false)
    {
        // 튜토리얼
        // 1. 몇방 때리든 데미지는 1
        // 2. isMustDead가 true이면 1000 피해로 무조건 죽이고, false이면 1 피해
        if (GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
        {
            if(!isMustDead)
            {
                damage = 1;
            }
            else
            {
                damage = 1000;
            }
        }

        if (!_live)
        {
            return;
        }

        // Range(0, 100) for ints returns 0–99, so the three bands choose each strike sound with
        // about one-third chance.
        int hitSoundRand = Random.Range(0, 100);

        if (hitSoundRand < 33)
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike1");
        else if (hitSoundRand >= 33 && hitSoundRand < 66)
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike2");
        else if (hitSoundRand >= 66 && hitSoundRand < 100)
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike3");

        // 최소 공격력은 1이다.<방어력 때문에 0 피해가 들어가는 경우 방지>
        if(damage < 1)
        {
            damage = 1;
        }

        // DISPLAY DM
        GameManager.Instance.DisplayDmg((int)damage, false, transform.position, isCritical);
        // The cast drops fractions, for example 12.7 removes 12 HP. The minimum above ensures that
        // at least 1 is removed.
        _hp -= (int)damage;
        // Ratio for the bar, for example 45 / 150 = 0.3.
        _hpSlider._amount = _hp / _maxHP;
        
        if (_hp <= 0)
        {
            UnitDead();
        }
        else
        {
            if(isGaurd)
            {
                _guardAnim.Play("Mon_Budlebudle", -1, 0);
            }
            else
            {
                _guardAnim.Play("Mon_BudleDamage", -1, 0);

                if (_meshRenderer.Count != 0)
                {
                    StartCoroutine("DamagedEffect");
                }
            }

            // Soul
            GameManager.Instance.SoulDrain(this.transform.position, DataManager.Instance._playerData._attackCP, false);
            _animator.SetTrigger(StateToKey(E.UNITSTATE.DAMAGED));
        }

        // This runs after the death check, so a lethal hit still shows a guard or hit particle.
        if (isGaurd)
        {
            _guardEffect.Play();
        }
        else if (_meshRenderer.Count != 0)
        {
            int hitEffectNum = PassiveManager.Instance._weaponHitEffectNum;
            // Out-of-range passive indices fall back to effect 0.
            if (hitEffectNum < 0 || hitEffectNum >= _hitEffect.Length)
            {
                hitEffectNum = 0;
            }

            if (isCritical && hitEffectNum == 0)
            {
                // Critical hits with the default effect use a separate emitter, placed at a random
                // point inside the first body mesh's bounds in world space.
                float CRItargetX = Random.Range(_meshRenderer[0].localBounds.min.x, _meshRenderer[0].localBounds.max.x);
                float CRItargetY = Random.Range(_meshRenderer[0].localBounds.min.y, _meshRenderer[0].localBounds.max.y);
                _crihitEffect.transform.position = new Vector3(CRItargetX + _meshRenderer[0].transform.position.x, 0.5f + CRItargetY + _meshRenderer[0].transform.position.y, _crihitEffect.transform.position.z);
                _crihitEffect.Emit(1);
            }
            else
            {
                float targetX = Random.Range(_meshRenderer[0].localBounds.min.x, _meshRenderer[0].localBounds.max.x);
                float targetY = Random.Range(_meshRenderer[0].localBounds.min.y, _meshRenderer[0].localBounds.max.y);
                // Unlike the critical path, this position uses local positions.
                Vector3 worldTargetEffect = new Vector3(targetX + _meshRenderer[0].transform.localPosition.x, 0.5f + targetY + _meshRenderer[0].transform.localPosition.y, _hitEffect[hitEffectNum].transform.localPosition.z);


                // The chosen effect is turned on the first time it is used, and its emission
                // settings are handed to the shared emitter.
                if (!_hitEffect[hitEffectNum].gameObject.activeSelf)
                {
                    _hitEffect[hitEffectNum].gameObject.SetActive(true);

                    ParticleEmssionInfo[] particleEmssionInfo = _hitEffect[hitEffectNum].GetComponentsInChildren<ParticleEmssionInfo>();

                    _hitEffectPlayEmit._particles = null;
                    for (int i = 0; i < particleEmssionInfo.Length; ++i)
                    {
                        _hitEffectPlayEmit._particles = particleEmssionInfo;
                    }
                }

                _hitEffectPlayEmit.PlayEmit(worldTargetEffect);
            }

        }
    }

    IEnumerator ResetHitEffect(float time)
    {
        yield return new WaitForSeconds(time);
    }

    public void UnitSkillHitEffect()
    {
        _skillHitEffect.Play();
        _skillHitAnim.gameObject.SetActive(true);
        _skillHitAnim.Play("Hit", -1, 0);
    }

    /// <summary>
    /// Damage from the player's counter skill. The player's counter damage is multiplied by
    /// multiple and truncated, and there is no minimum of 1 here.
    /// </summary>
    public void UnitCounterDamaged(float multiple = 1.0f)
    {
        if (!_live)
        {
            return;
        }

        int hitSoundRand = Random.Range(0, 100);

        if (hitSoundRand < 33)
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike1");
        else if (hitSoundRand >= 33 && hitSoundRand < 66)
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike2");
        else if (hitSoundRand >= 66 && hitSoundRand < 100)
            SoundManager.Instance.PlaySFXSound("SFX_BulletBodyStrike3");

        _counterEffect.Emit(1);
     
        // Damage
        float dmg = GameManager.Instance.GetPlayerCounterDamage() * multiple;
        dmg = (int)dmg;
        // 튜토리얼이면...
        if(GameManager.Instance._gameState == E.GAMESTATE.TUTORIAL)
        {
            // In the tutorial, every counter removes exactly 1 HP.
            dmg = 1;
        }
        _hp -= dmg;
        GameManager.Instance.DisplayDmg((int)dmg, false, transform.position, false);
        _hpSlider._amount = _hp / _maxHP;

        if (_hp <= 0)
        {
            // Marks that this death came from a counter.
            _jGuardDead = true;
            UnitDead();
        }
        else
        {
            if (_meshRenderer.Count != 0)
            {
                StartCoroutine("DamagedEffect");
            }

            _guardAnim.Play("Mon_BudleDamage", -1, 0);

            //SKill
            for (int i = 0; i < 6; ++i)
                GameManager.Instance.SoulDrain(this.transform.position, DataManager.Instance._stageData[GameManager.Instance._gameStage]._attackCP * (DataManager.Instance._playerData._counterAttackCPMult / 6), true);
            _animator.SetTrigger(StateToKey(E.UNITSTATE.DAMAGED));
        }
    }

    /// <summary>
    /// Kills the enemy at once, skipping damage numbers, sounds and guard checks.
    /// </summary>
    public void UnitMustDead()
    {
        if(!_live)
        {
            return;
        }

        _hp = 0;
        _hpSlider._amount = 0;

        if(_hp <= 0)
        {
            UnitDead();
        }
        else
        {
            _animator.SetTrigger(StateToKey(E.UNITSTATE.DAMAGED));
        }
    }

    public void EventStun(bool flag)
    {
        // The stun marker can be empty for some slots, and the generic slot never assigns it.
        if (_stunObj == null)
        {
            return;
        }

        _stunObj.SetActive(flag);
    }

    /// <summary>
    /// Setting _stun freezes AIUpdate. Each call schedules its own recovery, so the first recovery
    /// to finish ends the stun.
    /// </summary>
    public void UnitStun(float time)
    {
        _stun = true;
        EventStun(true);
        PlayerStateChange(E.UNITSTATE.STUN);
        StartCoroutine("UnitStunRecovery", time);
    }

    IEnumerator UnitStunRecovery(float time)
    {
        yield return new WaitForSeconds(time);
        _stun = false;

        EventStun(false);
        _animator.SetTrigger("StunRecovery");
        PlayerStateChange(E.UNITSTATE.IDLE);
    }

    /// <summary>
    /// Ends the enemy's life: clears skill effects, scores the kill, disables hits, pays rewards,
    /// then fades out and leaves the lane.
    /// </summary>
    public void UnitDead()
    {
        // Meteo
        if (_cloudEffect.gameObject.activeSelf)
        {
            _cloudEffect.gameObject.SetActive(false);
        }

        // MonsterSkillFireball
        if (_preattackFireballEffect.activeSelf)
        {
            _preattackFireballEffect.SetActive(false);
        }

        GameManager.Instance.IncreaseGameScore(1);
        _collider.enabled = false;
        MonsterSkillMeteoEnd();

        if (_stun)
        {
            _stun = false;
            EventStun(false);
        }

        // Forces the animator out of a stun pose and through IDLE before DEAD, so the death
        // animation plays from a known state.
        _animator.SetTrigger("StunRecovery");
        PlayerStateChange(E.UNITSTATE.IDLE);

        // Each of the three soul drains below carries 33% of kill CP, for example killCP 30 gives
        // 9.9 each, 29.7 in total.
        float dropCp = (_killCP * 0.33f);
        PlayerStateChange(E.UNITSTATE.DEAD);



        // 모은 CP 시각화
        int randGold = Random.Range(_minGold, _maxGold + 1);
        GameManager.Instance.CoinDrain(this.transform.position, randGold);
        for (int i = 0; i < 3; ++i)
            GameManager.Instance.SoulDrain(this.transform.position, dropCp, true);
        _live = false;

        // The summon name is replaced, so it no longer matches any variant key.
        name = "Dead";
        _hpSlider.gameObject.SetActive(false);
        StartCoroutine("DeadAlpha");
        StopCoroutine("EnemyMoveTo");
        // Tutorial mobs may have no AI enumerator.
        if (!_isTutorialMob)
        {
            StopCoroutine(_aiUpdateRutine);
        }
    }

    /// <summary>
    /// Over 0.5 s, fades the colour to black and the tint alpha from 1 to 0.5 on body and weapon
    /// meshes, then starts WalkOut with a 1 s wait.
    /// </summary>
    IEnumerator DeadAlpha()
    {

        float time = 0.5f;
        float startTime = Time.time;

        while (true)
        {
            float nowT = (Time.time - startTime) / time;
            float alpha = Mathf.Lerp(1f, 0f, nowT);
            float alpha1 = Mathf.Lerp(1f, 0.5f, nowT);

            for (int i = 0; i < _meshRenderer.Count; ++i)
            {
                _meshRenderer[i].material.SetColor("_TintColor", new Color(alpha, alpha, alpha, alpha1));
            }

            if (_weaponRender.Count > 0)
            {
                for (int i = 0; i < _weaponRender.Count; ++i)
                {
                    _weaponRender[i].material.SetColor("_TintColor", new Color(alpha, alpha, alpha, alpha1));
                }
            }

            if (alpha <= 0.0f)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        StartCoroutine("WalkOut", 1f);
    }

    public override bool PlayerStateChange(E.UNITSTATE state)
    {
        return base.PlayerStateChange(state);
    }


    // 적이 맞았을 때 카운터 효과 받는 부분.
    void OnTriggerEnter2D(Collider2D other)
    {
        // Hits come only from trigger tags. The upgraded tag uses the player's super-counter value
        // as the multiplier.
        if (other.tag.CompareTo("CounterSkill") == 0)
        {
            UnitCounterDamaged();
        }
        else if (other.tag.CompareTo("CounterSkill_Upgrade") == 0)
        {
            UnitCounterDamaged(GameManager.Instance.GetPlayerSuperCounter());
        }
    }

    #endregion

    /// <summary>
    /// Plays the death burst at the spine's position. Used as an animation event.
    /// </summary>
    public void EventDeadEffect()
    {
        if(_meshRenderer != null)
        {
            _enemyDeadEffect.gameObject.transform.position = new Vector2(_spine.transform.position.x, _spine.transform.position.y);
            _enemyDeadEffect.gameObject.SetActive(true);
            _enemyDeadEffect.Play();
        }
    }

    public void TutorialPreAttack()
    {
        StartCoroutine("TutorialAttackSeq");       
    }

    /// <summary>
    /// Shows the pre-attack pose, then after 1 s asks GameManager to start the tutorial shield
    /// step.
    /// </summary>
    IEnumerator TutorialAttackSeq()
    {
        PlayerStateChange(E.UNITSTATE.PREATTACK);

        yield return new WaitForSeconds(1.0f);
        GameManager.Instance.TutorialShieldGo();
    }

    public void TutorialAutoPreAttack()
    {
        PlayerStateChange(E.UNITSTATE.PREATTACK);
    }

    /// <summary>
    /// Acts only if the state change succeeded. The first success also schedules the counter prompt
    /// 0.7 s later, and every success opens the counter timing window.
    /// </summary>
    public void TutorialAutoPreAttackForCounter()
    {
        if (PlayerStateChange(E.UNITSTATE.PREATTACK))
        {
            if (!_isFirstCounter)
            {
                _isFirstCounter = true;
                StartCoroutine("TutorialCounterNotice");
            }
            GameManager.Instance.TutorialCounterTiming(true);
        }
    }

    IEnumerator TutorialCounterNotice()
    {
        yield return new WaitForSeconds(0.7f);
        GameManager.Instance.TutorialCounterGo();
    }

    public void TutorialAttack()
    {
        PlayerStateChange(E.UNITSTATE.ATTACK);
    }

    public void TutorialSeqAdd()
    {
        StartCoroutine("AddSeq");
    }

    /// <summary>
    /// After 2 s, turns the tutorial mob into a normal enemy by creating and starting a fresh AI
    /// run. It continues from the current _aiState.
    /// </summary>
    IEnumerator AddSeq()
    {
        yield return new WaitForSeconds(2.0f);
        _isTutorialMob = false;
        _aiUpdateRutine = AIUpdate();
        StartCoroutine(_aiUpdateRutine);
    }
}
