/*
 * Drives one battle scene: Awake registers the single instance and loads saved coin and score,
 * Start either replays a run saved before the ending or lands the player, and ReadyToStart then
 * branches into the tutorial, the skip-ahead sequence or GameStart. Score rises through GameScore
 * or direct _gameScore increments, and each rise runs CheckGameStage to advance _gameStage and
 * _gameWave against DataManager's stage tables. Every write to _gameState passes through
 * ChangeGameState, which sets Time.timeScale and on OVER runs the result path, possibly behind a
 * gold popup. Coroutines animate the camera for skip and boss scenes; most other methods forward
 * calls to the player, UIManager, EnemyManager or the shake component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MacaronSDK;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Receives the new total. It is raised by the GameScore setter and also directly by Start and
    /// SkipDirect, which bump _gameScore without going through the setter.
    /// </summary>
    public delegate void ScoreDelegate(int score);
    public static event ScoreDelegate OnScoreChanged;

    /// <summary>
    /// Carries no value, so listeners read CurrentCoin themselves; only the CurrentCoin setter
    /// raises it.
    /// </summary>
    public delegate void CoinDelegate();
    public static event CoinDelegate OnCoinChanged;

    public Camera _camera;
    public Canvas _bossCanvas;
    public SpriteRenderer _bossBg;
    public Animator _bossNameAnim;
    public Text _bossNameDes;

    public GameObject _testResBtn;

    /// <summary>
    /// Pool of soul objects that SoulDrain reuses, searching from _soulDrainOrder for an inactive
    /// one.
    /// </summary>
    public GameObject[] _soulDrainObjs;
    public GameObject _test1;
    /// <summary>
    /// Pool of coin objects cycled by CoinDrain through _coinDrainOrder, wrapping back to index 0
    /// at the end.
    /// </summary>
    public GameObject[] _coinDrainObjs;
    public GameObject _mobSkillFireball;
    public GameObject _mobSkillMeteo;
    public GameObject _mobSkillWindKnife;
    public GameObject[] _mobSkillDeadScythe;
    public GameObject _mobSkillDarkball;
    public GameObject _mobSkillDarkballBezier;
    public GameObject _mobSkillEnergyBeam;
    public GameObject _mobSkillBigEnergyBeam;
    public GameObject _mobSkillBat;

    public DarkGauge _darkGauge;
    public bool _testPaused = false;

    /// <summary>
    /// Gold monster flags; CheckGameStage clears _goldMonState and _goldMonMustSummon and
    /// increments _goldMonIndex each time a wave boundary is crossed.
    /// </summary>
    public bool _goldMonState = false;
    public bool _goldMonMustSummon = false;
    public int _goldMonIndex = 0;

    public CameraShake _cameraShakeMgr;

    public UIManager _uiMgr;
    [SerializeField]
    private E.GAMESTATE gameState;
    /// <summary>
    /// State saved by OnGamePause when pausing and written back when unpausing.
    /// </summary>
    public E.GAMESTATE _prevGameState;

    public EnemyManager _enemyManager;

    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy; any later copy destroys its own GameObject
    /// in Awake.
    /// </summary>
    private static GameManager _instance = null;

    public GameObject _playerObject;

    public Material _monster1;
    public Material _monster1_weapon;
    public Material _monster2;
    public Material _monster3;
    public Material _monster3_weapon;
    public Material _monster4;
    public Material _monster4_shield;
    public Material _monster4_weapon;

    public Texture[] _monster1Tex;
    public Texture[] _monster1_weaponTex;
    public Texture[] _monster2Tex;
    public Texture[] _monster3Tex;
    public Texture[] _monster3_weaponTex;
    public Texture[] _monster4Tex;
    public Texture[] _monster4_shieldTex;
    public Texture[] _monster4_weaponTex;

    /// <summary>
    /// Objects hidden while a boss zoom-in runs and shown again after the zoom-out, in both cases
    /// only when GetStageTheme returns 1.
    /// </summary>
    public GameObject[] _boss2EFrogffect;

    /// <summary>
    /// UIOff and UIOn switch this group's alpha, the effect objects and the buttons' interactable
    /// flags together.
    /// </summary>
    public CanvasGroup _uiObject;
    public GameObject[] _uiEffectObject;
    public Button[] _uiBtnEnable;

    public Animator _pendantsAnim;

    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public bool _isLastBoss = false;

    /// <summary>
    /// Reading is one-shot: the getter returns the flag and resets it to false, so a second read
    /// returns false until something sets it again. Each boss zoom-in coroutine reads it once to
    /// pick the name animation.
    /// </summary>
    public bool IsLastBoss
    {
        get
        {
            bool result = _isLastBoss;
            _isLastBoss = false;
            return result;
        }
        set
        {
            _isLastBoss = value;
        }
    }

    public GameObject _eliseMask;
    public Animator _stoneElise;

    /// <summary>
    /// Wave 0 gives 0, the last wave index (the _stageSplit count minus one) gives 4, and every
    /// other wave wraps modulo 4. Example with 6 split entries: wave 2 gives 2, wave 4 gives 0,
    /// wave 5 gives 4.
    /// </summary>
    public int GetStageTheme()
    {
        int theme = Instance._gameWave;
        if (theme > 0)
        {
            if (theme != DataManager.Instance._stageSplit.Count - 1)
                theme = theme % 4;
            else
                theme = 4;
        }
        return theme;
    }

    public int _userHighScore;
    public int _userCoin;

    public int _gameScore = 0;
    public int _gameStage = 0;
    public int _gameWave = 0;

    //결과창 변수
    public int _currentScore;
    /// <summary>
    /// Coins earned in this run only, as opposed to the saved total held in _userCoin and
    /// DataManager._coin; read by the result screen and the tracking calls.
    /// </summary>
    public int _currentCoin;
    /// <summary>
    /// Target handed to each CoinDrain component as its _goal.
    /// </summary>
    public GameObject _coinGoal;

    private float _time;
    
    /// <summary>
    /// Set true by ReadyToStart, or by the endless landing coroutine when a saved run is replayed.
    /// </summary>
    public bool _gameReady = false;

    /// <summary>
    /// Time.time at which GameStart or StartNextWave last began a stage.
    /// </summary>
    public float stageStartTime = 0.0f;

    /// <summary>
    /// The setter raises OnCoinChanged on every assignment, even when the value does not change.
    /// </summary>
    public int CurrentCoin
    {
        get { return _currentCoin; }
        set
        {
            _currentCoin = value;
            if (OnCoinChanged != null)
            {
                OnCoinChanged();
            }
        }
    }

    /// <summary>
    /// The first instance registers itself, starts the battle BGM, copies the saved coin and high
    /// score and reloads base data. A duplicate destroys its own GameObject so Instance keeps
    /// pointing at the first.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            _goldMonState = false;

            SoundManager.Instance.PlayBGMSound("BGM_Battle");

            _userCoin = DataManager.Instance._coin;
            _userHighScore = DataManager.Instance._highScore;

            SoundManager.Instance.SetVolBGMSound(true);
            
            DataIOManager.LoadBaseAll();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Clears the static reference so the Awake of the next loaded scene can register a new
    /// instance.
    /// </summary>
    void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// ChangeGameState runs before the backing field is written, so inside it gameState still holds
    /// the previous state. An early return inside ChangeGameState does not stop the assignment that
    /// follows.
    /// </summary>
    public E.GAMESTATE _gameState
    {
        get { return gameState; }
        set
        {
            ChangeGameState(value);
            gameState = value;
        }
    }
    public UnitPlayer _testPlayer;

    /// <summary>
    /// Stores the value, then runs CheckGameStage before raising OnScoreChanged, so listeners see
    /// the stage already advanced.
    /// </summary>
    public int GameScore
    {
        get { return _gameScore; }
        set
        {
            _gameScore = value;
            CheckGameStage();
            if (OnScoreChanged != null)
            {
                OnScoreChanged(_gameScore);
            }
        }
    }

    /// <summary>
    /// Becomes true once ReadyToStart has subscribed the pause handler for the tutorial; Start and
    /// GameStart check it so the handler is not added twice.
    /// </summary>
    bool _isTutorialBackkey = false;

    /// <summary>
    /// Nonzero coin and kill counts saved in DataManager mean a stored run is resumed; otherwise
    /// the scene starts in READY and waits for the player to land.
    /// </summary>
    void Start()
    {
        if (DataManager.Instance._EveryRECState)
        {
            if (Everyplay.IsRecordingSupported())
            {
                EveryplayManager.Instance.StartRecording();
            }
        }
        // Empties the active popup list carried over from the previous scene.
        PopupManager.Instance._currentActivePopUp.Clear();
        int coin = DataManager.Instance.CoinBeforeShowEnding;
        int kill = DataManager.Instance.KillBeforeShowEnding;
        // Both counts must be nonzero; if either is zero the normal start path runs.
        if (coin != 0 && kill != 0)
        {
            SoundManager.Instance.PlayBGMSound("BGM_Battle");
            // SKIP is set before the replay so CheckGameStage does not start PlayerJumpAction at
            // each wave boundary crossed.
            _gameState = E.GAMESTATE.SKIP;
            this.CurrentCoin = coin;
            _uiMgr.DisplayCoin();
            // Replays the kills one point at a time so CheckGameStage can advance a stage at each
            // threshold; with kill 400 the loop runs 400 times, raising OnScoreChanged each time
            // and keeping _summonCount equal to the points added.
            for (int i = 0; i < kill; i++)
            {
                _gameScore += 1;
                CheckGameStage();
                _enemyManager._summonCount++;
                if (OnScoreChanged != null)
                {
                    OnScoreChanged(_gameScore);
                }
            }
            _uiMgr.TutorialBtnBlockDisable();
            BackgroundChanger.Instance.ImageChange(-1);

            if (_isTutorialBackkey == false)
                PopupManager.Instance.DefaultBackKeyDelegate += InGameBackKeyDelegate;

            // The player is hidden here and reactivated two frames later by the landing coroutine.
            _testPlayer.gameObject.SetActive(false);
            StartCameraShake();
            StartCoroutine("WaitPlayerLandingForEndless");
        }
        else
        {               
            BackgroundChanger.Instance.ImageChange(-1);
            _gameState = E.GAMESTATE.READY;
            _testPlayer.gameObject.SetActive(false);
            StartCameraShake();
            StartCoroutine("WaitPlayerLanding");
        }
    }

    /// <summary>
    /// Writes very small nonzero values; Boss4AttackCameraShake, CameraShake and CounterEffect
    /// write larger values into the same two fields.
    /// </summary>
    void StartCameraShake()
    {
        _cameraShakeMgr.shake = 0.000001f;
        _cameraShakeMgr.shakeAmount = 0.0000001f;
    }
    
    public void Boss4AttackCameraShake()
    {
        _cameraShakeMgr.shake = 0.1f;
        _cameraShakeMgr.shakeAmount = 0.2f;
    }

    /// <summary>
    /// Waits for two end-of-frame points before showing the player and starting the jump-down;
    /// unlike the endless version it leaves _gameReady for ReadyToStart to set.
    /// </summary>
    IEnumerator WaitPlayerLanding()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        _testPlayer.gameObject.SetActive(true);
        _testPlayer.PlayerJumpDownAction();
    }

    IEnumerator WaitPlayerLandingForEndless()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        _testPlayer.gameObject.SetActive(true);
        _gameReady = true;
        _testPlayer.PlayerJumpDownAction();
    }

    /// <summary>
    /// A Tutorial preference of 0 (never set) or a replay request starts the tutorial; a replay
    /// skips the tutorial-start tracking. Otherwise the skip UI opens with a callback: a nonzero
    /// SkipCount plays the skip sequence and zero starts normally. While the skip UI is open the
    /// back key goes to SkipBackKeyDelegate.
    /// </summary>
    public void ReadyToStart()
    {
        _gameReady = true;
        int islearn = PlayerPrefs.GetInt("Tutorial", 0);
        if (islearn == 0 || DataManager.Instance._replayTutorial == true)
        {
            if (DataManager.Instance._replayTutorial == false)
            {
                TrackingManager.TrackTutorialStart();
            }
            DataManager.Instance._replayTutorial = false;
            _uiMgr.SkipEffectBGOffDirect();
            _gameState = E.GAMESTATE.TUTORIAL;
            BeforeTutorial();
            //백키 델리게이트
            PopupManager.Instance.DefaultBackKeyDelegate += InGameBackKeyDelegate;
            _isTutorialBackkey = true;
        }
        else
        {
            _uiMgr.TutorialBtnBlockDisable();

            // Both branches remove SkipBackKeyDelegate and clear the default back-key state before
            // going on, so the back key cannot also start the game.
            CallbackDelegate callback = (object value) =>
            {
                int skipkill = DataManager.Instance.SkipCount;
                if (skipkill != 0)
                {
                    PopupManager.Instance.DefaultBackKeyDelegate -= SkipBackKeyDelegate;
                    PopupManager.Instance._backKeyDefaultState = false;
                    // Moves the player to z -14 for the skip effect; SkipDirect puts z back to 0
                    // after the camera zoom-out.
                    _playerObject.transform.localPosition = new Vector3(_playerObject.transform.localPosition.x, _playerObject.transform.localPosition.y, -14.0f);
                    _uiMgr.SkipEffectBGActive(true);
                    SoundManager.Instance.PlaySFXSound("SFX_skip_pre");
                    _testPlayer.PlayerSkipAction();
                    StartCoroutine("SkipDirect", skipkill);
                }
                else
                {
                    PopupManager.Instance.DefaultBackKeyDelegate -= SkipBackKeyDelegate;
                    PopupManager.Instance._backKeyDefaultState = false;
                    _uiMgr.SkipEffectBGOffDirect();
                    GameStart();
                }
            };
            // While the skip choice is shown, the default back-key state is off and the back key
            // routes to SkipBackKeyDelegate.
            PopupManager.Instance._backKeyDefaultState = false;
            PopupManager.Instance.DefaultBackKeyDelegate += SkipBackKeyDelegate;
            _uiMgr.ActiveSkip(callback);
        }
    }
    /// <summary>
    /// Back key during the skip offer hides the skip controller and starts without skipping; the
    /// bool argument is not used.
    /// </summary>
    public void SkipBackKeyDelegate(bool state)
    {
        PopupManager.Instance.DefaultBackKeyDelegate -= SkipBackKeyDelegate;
        _uiMgr._skipController.gameObject.SetActive(false);
        _uiMgr.SkipEffectBGOffDirect();
        GameStart();
    }

    /// <summary>
    /// Records the stage start time, shows the stage name, schedules the first summon 1.5 seconds
    /// later and sets PLAY, which puts Time.timeScale back to 1.
    /// </summary>
    void GameStart()
    {
        stageStartTime = Time.time;
        _uiMgr.DisplayStageName();
        StartCoroutine(StartSummonWaitForSeconds(1.5f));
        _gameState = E.GAMESTATE.PLAY;
        if (_isTutorialBackkey == false)
            PopupManager.Instance.DefaultBackKeyDelegate += InGameBackKeyDelegate;
        _testPlayer.DisplayAdsBuff();
    }

    /// <summary>
    /// Also called by UnlockStoneElise, so the back key stops toggling pause once the ending
    /// begins.
    /// </summary>
    public void DeleteBackKetDelegate()
    {
        PopupManager.Instance.DefaultBackKeyDelegate -= InGameBackKeyDelegate;
    }

    /// <summary>
    /// The argument is ignored; every back-key press goes to OnGamePause, which toggles.
    /// </summary>
    public void InGameBackKeyDelegate(bool state)
    {
        OnGamePause();
    }

    IEnumerator StartSummonWaitForSeconds(float time)
    {
        yield return new WaitForSeconds(time);
        _enemyManager.SummonStart();
    }

    public void PlayerTalk(int key)
    {
        _uiMgr.LoadTextBox(key);
    }

    /// <summary>
    /// Keeps BigShot and SmallShot looping; SkipActionEndFlag clears it and SkipDirect waits for it
    /// to drop.
    /// </summary>
    bool _shotEffect = false;

    /// <summary>
    /// Repeats the large effect at random 0.01 to 0.03 second intervals; the check after the wait
    /// ends the loop without one extra effect once the flag drops.
    /// </summary>
    IEnumerator BigShot()
    {
        while(_shotEffect)
        {
            _uiMgr.SkipAttackEffect();
            yield return new WaitForSeconds(Random.Range(0.01f, 0.03f));
            if (_shotEffect == false)
                break;
        }
    }
    IEnumerator SmallShot()
    {
        while (_shotEffect)
        {
            _uiMgr.SkipAttackEffectSmall();
            yield return new WaitForSeconds(Random.Range(0.01f, 0.03f));
            if (_shotEffect == false)
                break;
        }
    }

    bool _skipActionEnd = false;
    /// <summary>
    /// Next pool slot SoulDrain tries; it persists between calls so the search resumes where the
    /// last one stopped.
    /// </summary>
    int _soulDrainOrder = 0;

    int _coinDrainOrder=0;

    /// <summary>
    /// Adds killCount points in 13 ticks 0.1 seconds apart, then tops up the remainder. Example:
    /// killCount 200 gives divCount 15, the ticks add 195 and the while loop adds 5 more; killCount
    /// 10 gives divCount 0, so the ticks add nothing and the loop adds all 10. OnScoreChanged fires
    /// once per tick and once after the top-up, not per point.
    /// </summary>
    IEnumerator SkipDirect(int killCount)
    {
        // SKIP keeps CheckGameStage from starting PlayerJumpAction while stages advance in bulk.
        _gameState = E.GAMESTATE.SKIP;
        _skipActionEnd = false;
        StartCoroutine("CameraZoomIn");
        // The 1.1 second wait outlasts the 0.7 second CameraZoomIn before the shots begin.
        yield return new WaitForSeconds(1.1f);
        int divCount = killCount / 13;
        _shotEffect = true;
        StartCoroutine("BigShot");
        StartCoroutine("SmallShot");
        SoundManager.Instance.PlaySFXSound("SFX_skip_after");
        for (int i = 0; i < 13; i++)
        {
            for(int j=0; j< divCount; j++)
            {
                _gameScore += 1;
                CheckGameStage();
                _enemyManager._summonCount++;
            }
            if (OnScoreChanged != null)
            {
                OnScoreChanged(_gameScore);
            }

            yield return new WaitForSeconds(0.1f);
        }
        
        // Compares the whole score, so the top-up stops once the total reaches killCount rather
        // than after killCount more points.
        while(GameScore < killCount)
        {
            _gameScore += 1;
            CheckGameStage();
            _enemyManager._summonCount++;
        }

        if (OnScoreChanged != null)
        {
            OnScoreChanged(_gameScore);
        }

        // The sequence continues only after SkipActionEndFlag has been called.
        while(_shotEffect)
            yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.1f);
        BackgroundChanger.Instance.ImageChange(-1);
        _uiMgr.SkipEffectBGActive(false);
        StartCoroutine("CameraZoomOut");
        yield return new WaitForSeconds(1.0f);
        // Runs after the 1 second wait, which covers the 0.7 second zoom-out, and returns the
        // player to z 0.
        _playerObject.transform.localPosition = new Vector3(_playerObject.transform.localPosition.x, _playerObject.transform.localPosition.y, 0.0f);
        GameStart();
    }

    /// <summary>
    /// Only clears _shotEffect, which ends both shot loops and lets SkipDirect move past its wait.
    /// </summary>
    public void SkipActionEndFlag()
    {
        _shotEffect = false;
    }

    /// <summary>
    /// Lerps over 0.7 seconds of Time.time from (0, 0) at size 3.6 to (-3.1, -0.5) at size 1.5;
    /// Mathf.Lerp clamps, so the last frame lands exactly on the target. Example: after 0.35
    /// seconds fade is 0.5, giving x -1.55, y -0.25 and size 2.55.
    /// </summary>
    IEnumerator CameraZoomIn()
    {
        float startTime = Time.time;

        while (true)
        {
            float fade = (Time.time - startTime) / 0.7f;
            float newX = Mathf.Lerp(0.0f, -3.1f, fade);
            float newY = Mathf.Lerp(0.0f, -0.5f, fade);
            float newSize = Mathf.Lerp(3.6f, 1.5f, fade);
            _camera.transform.localPosition = new Vector3(newX, newY, -10.0f);
            _camera.orthographicSize = newSize;
            if (fade >= 1.0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
    
    /// <summary>
    /// Exact reverse of CameraZoomIn over the same 0.7 seconds.
    /// </summary>
    IEnumerator CameraZoomOut()
    {
        float startTime = Time.time;

        while (true)
        {
            float fade = (Time.time - startTime) / 0.7f;
            float newX = Mathf.Lerp(-3.1f, 0.0f , fade);
            float newY = Mathf.Lerp(-0.5f, 0.0f, fade);
            float newSize = Mathf.Lerp(1.5f, 3.6f, fade);
            _camera.transform.localPosition = new Vector3(newX, newY, -10.0f);
            _camera.orthographicSize = newSize;
            if (fade >= 1.0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// These methods pass hits from enemy skills straight to the matching reaction on the player
    /// component.
    /// </summary>
    public void PlayerFireballDamage()
    {
        _testPlayer.FireballDamaged();
    }
    public void PlayerMeteoDamage()
    {
        _testPlayer.MeteoDamaged();
    }
    public void PlayerWindKnifeDamage()
    {
        _testPlayer.PlayerWindKnifeDamaged();
    }
    public void PlayerDeathScytheDamage()
    {
        _testPlayer.PlayerDeathScytheDamaged();
    }
    public void PlayerBombDamage()
    {
        _testPlayer.PlayerBombDamaged();
    }
    public void PlayerDarkballDamge()
    {
        _testPlayer.PlayerDarkballDamged();
    }
    public void PlayerWolfDamaged()
    {
        _testPlayer.WolfDamaged();
    }

    public void LazerHitEffect()
    {
        _testPlayer.LazerHitEffect();
    }

    public void BatHitEffect()
    {
        _testPlayer.BatHitEffect();
    }

    /// <summary>
    /// Forwards the raw damage value to the player.
    /// </summary>
    public void TestEnemyAttack(float damage)
    {
        _testPlayer.Damaged(damage);
    }

    /// <summary>
    /// Writes the same shake values as CounterEffect.
    /// </summary>
    public void CameraShake()
    {
        _cameraShakeMgr.shake = 0.3f;
        _cameraShakeMgr.shakeAmount = 0.1f;
    }
    public void CameraShakeDead()
    {
        StartCoroutine("CameraDeadZoomIn");
    }

    /// <summary>
    /// Waits one end-of-frame point, then turns on the dead zoom shake and writes the strongest
    /// shake values set in this class.
    /// </summary>
    IEnumerator CameraDeadZoomIn()
    {
        yield return new WaitForEndOfFrame();
        _cameraShakeMgr.deadZoomInShake = true;
        _cameraShakeMgr.shake = 1.0f;
        _cameraShakeMgr.shakeAmount = 0.2f;
    }

    /// <summary>
    /// Copies the camera's current local position into the shake component's bossZoominOriginalPos.
    /// </summary>
    public void SetCameraBossShakeOriginPos()
    {
        _cameraShakeMgr.bossZoominOriginalPos = _camera.transform.localPosition;
    }

    public void CameraBossShake()
    {
        _cameraShakeMgr.bossShake = 0.2f;
        _cameraShakeMgr.bossShakeAmount = 0.2f;
    }

    public float GetPlayerCounterDamage()
    {
        return _testPlayer.CounterAttackCalc();
    }

    public float GetPlayerSuperCounter()
    {
        return _testPlayer.SuperCounterAttackMult();

    }
    public void CounterEffect()
    {
        _cameraShakeMgr.shake = 0.3f;
        _cameraShakeMgr.shakeAmount = 0.1f;
    }
    /// <summary>
    /// Player damage is applied to the dark gauge.
    /// </summary>
    public void DecreasePlayerHeart(float damage)
    {
        _darkGauge.PlayerDamaged(damage);
    }

    /// <summary>
    /// PLAY sets Time.timeScale to 1 and PAUSED to 0; other states leave it as it is, so the 0.2
    /// set by a boss zoom-in stays until a zoom-out restores 1. OVER tracks gold, then returns
    /// early if the gold popup is shown, leaving the result screen to its callbacks; otherwise it
    /// records achievements and analytics, hides the mask, shows the result with false as the third
    /// argument and posts the leaderboard score.
    /// </summary>
    void ChangeGameState(E.GAMESTATE toState)
    {
        switch(toState)
        {
            case E.GAMESTATE.MENU:
                break;
            case E.GAMESTATE.PLAY:
                Time.timeScale = 1.0f;
                break;
            case E.GAMESTATE.PAUSED:
                Time.timeScale = 0.0f;
                break;
            case E.GAMESTATE.OVER:
                TrackingManager.TrackGoldGain(_currentCoin, TrackingManager.GoldGainType.Ingame);
                if (SetActiveGoldPopUp())
                {
                    return;
                }
                AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
                AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);
                // The stage name is looked up at _gameStage, so _stageData needs an entry at the
                // current stage index.
                AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore,
                    DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);
                if (_eliseMask.activeSelf)
                {
                    _eliseMask.SetActive(false);
                }
                _uiMgr.ShowResult(GameScore,_currentCoin,false);
                _uiMgr._achievement.CheckAchievement();
                MacaronSDK.SocialManager.Instance.LeaderboardProgress(GameScore);
                break;
        }
    }
    /// <summary>
    /// Stops the BGM and removes the pause handler on every call. Zero coins returns false.
    /// Otherwise it rolls 0 to 99 and shows the popup when _adRatebuff exceeds the roll: 30 shows
    /// it for rolls 0 to 29, 0 never and 100 or more always. Returns true only when the popup is
    /// shown.
    /// </summary>
    public bool SetActiveGoldPopUp()
    {
        SoundManager.Instance.StopBGMSFXSound();
        PopupManager.Instance.DefaultBackKeyDelegate -= InGameBackKeyDelegate;
        if (_currentCoin == 0)
        {
            return false;
        }
        else
        {
            int rate = Random.Range(0, 100);
            if (DataManager.Instance._gameSettings._adRatebuff > rate)
            {
                // Accept path: plays an ad; success shows the result with true and counts a daily
                // ad view, while failure opens an error popup whose every callback shows the
                // result with false.
                CallbackDelegate showad = (object value) =>
                {
                    // The leaderboard score is posted before the ad, so the success branch does
                    // not post it again.
                    SocialManager.Instance.LeaderboardProgress(GameScore);
                    PopupManager.Instance.SetActiveFalse(false);
                    System.Action success = () =>
                    {
                        TrackingManager.TrackAdView(GameScore, true);
                        PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
                        AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
                        AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);
                        AchievemantManager.Instance.CheckDailyAchieve(E.ACHIEVEMANT.ADVIEW, 1);
                        AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore,
                            DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);
                        if (_eliseMask.activeSelf)
                        {
                            _eliseMask.SetActive(false);
                        }
                        _uiMgr.ShowResult(GameScore, _currentCoin, true);
                        _uiMgr._achievement.CheckAchievement();
                    };

                    System.Action fail = () =>
                    {
                        CallbackDelegate showadcallback = (object valueError) =>
                        {
                            PopupManager.Instance.SetActiveFalse(false);
                            AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
                            AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);

                            AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore,
                                DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);

                            if (_eliseMask.activeSelf)
                            {
                                _eliseMask.SetActive(false);
                            }
                            _uiMgr.ShowResult(GameScore, _currentCoin, false);
                            _uiMgr._achievement.CheckAchievement();
                            PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
                            MacaronSDK.SocialManager.Instance.LeaderboardProgress(GameScore);
                        };
                        PopupManager.Instance.ExistBackKeyDelegate += ShowResultMenuDelegate;
                        PopupManager.Instance.ActivePopup("Error_0", showadcallback, showadcallback, showadcallback);
                    };

                    // Removes the back-key result handler so the back key does not show the result
                    // while the ad is running.
                    PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
                    AdSwitcherManager.Show(success, fail, -1);
                };
                // Decline path: closes the popup, tracks a declined ad view and shows the result
                // with false.
                CallbackDelegate cancelAD = (object value) =>
                {
                    PopupManager.Instance.SetActiveFalse(false);
                    PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
                    TrackingManager.TrackAdView(GameScore, false);
                    AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
                    AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);
                    AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore,
                        DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);
                    if (_eliseMask.activeSelf)
                    {
                        _eliseMask.SetActive(false);
                    }
                    _uiMgr.ShowResult(GameScore, _currentCoin, false);
                    _uiMgr._achievement.CheckAchievement();
                    MacaronSDK.SocialManager.Instance.LeaderboardProgress(GameScore);
                };
                // While the popup is open, the back key runs ShowResultMenuDelegate, which matches
                // the decline path except that it tracks no ad view and does not close the popup.
                PopupManager.Instance.ExistBackKeyDelegate += ShowResultMenuDelegate;
                PopupManager.Instance.ActivePopup("Gold_0", showad, showad, cancelAD);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Removes itself first so the back key can trigger this result path only once.
    /// </summary>
    public void ShowResultMenuDelegate()
    {
        PopupManager.Instance.ExistBackKeyDelegate -= ShowResultMenuDelegate;
        AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
        AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GOLDEARN, _currentCoin);
        AnalyticsManager.GameOver(DataManager.Instance._stageData[_gameStage]._name, GameScore,
            DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._name, _currentCoin);

        if (_eliseMask.activeSelf)
        {
            _eliseMask.SetActive(false);
        }
        _uiMgr.ShowResult(GameScore, _currentCoin, false);
        _uiMgr._achievement.CheckAchievement();
        MacaronSDK.SocialManager.Instance.LeaderboardProgress(GameScore);
        Debug.Log("ShowResultDelegate");
    }
    
    /// <summary>
    /// Reloads the scene at build index 2; this GameManager is destroyed and OnDestroy clears
    /// Instance.
    /// </summary>
    public void Restart()
    {
        Application.LoadLevel(2);
        Debug.Log("GameManager - Restart()");
    }
    
    /// <summary>
    /// Adds to both this run's coins, raising OnCoinChanged, and the saved total in DataManager.
    /// </summary>
    public void IncreaseGameCoin(int coin)
    {
        CurrentCoin += coin;
        DataManager.Instance._coin += coin;
    }

    /// <summary>
    /// Goes through the setter, so the stage check and OnScoreChanged both run.
    /// </summary>
    public void IncreaseGameScore(int score = 1)
    {
        GameScore += score;
    }
    /// <summary>
    /// Once the score reaches the current stage's _clearScore, the stage advances by exactly one
    /// and the gauge gets the new stage's data, which is why bulk score changes call this after
    /// each point. If the new stage's name matches an entry in _stageSplit, a wave begins: the gold
    /// monster flags reset and _goldMonIndex and _gameWave advance.
    /// </summary>
    void CheckGameStage()
    {
        if (GameScore >= DataManager.Instance._stageData[_gameStage]._clearScore)
        {
            _gameStage++;
            _darkGauge.SetGaugeInfo(DataManager.Instance._stageData[Instance._gameStage]);
            // When _gameWave has reached the _stageSplit count, the stage still advances but no
            // further wave starts.
            if(DataManager.Instance._stageSplit.Count <= _gameWave)
            {
                return;
            }
            for(int i=0; i<DataManager.Instance._stageSplit.Count; i++)
            {
                // Names are compared with string.Compare, which is case-sensitive; a result of 0
                // counts as a match.
                if(string.Compare(DataManager.Instance._stageData[_gameStage]._name, DataManager.Instance._stageSplit[i]._stageSplit) == 0)
                {
                    _goldMonState = false;
                    _goldMonMustSummon = false;
                    _goldMonIndex++;
                    _gameWave++;
                    if (_gameState != E.GAMESTATE.SKIP)
                    {
                        // Outside SKIP, a wave boundary reached at exactly 400 stores CurrentCoin
                        // and the score in DataManager instead of jumping; a later Start sees
                        // these nonzero values and replays the run. Any other boundary starts
                        // PlayerJumpAction.
                        if (GameScore == 400)
                        {
                            DataManager.Instance.CoinBeforeShowEnding = CurrentCoin;
                            DataManager.Instance.KillBeforeShowEnding = GameScore;
                        }
                        else
                        {
                            StartCoroutine("PlayerJumpAction");
                        }
                    }
                }    
            }
        }
    }

    /// <summary>
    /// On a score that is a multiple of 100 it waits in 1.5 second steps while the boss flag is
    /// set, then one more frame, before starting the jump.
    /// </summary>
    IEnumerator GainPendantParts()
    {
        if (GameScore % 100 == 0)
        {
            while (_enemyManager.BossAppearFlag)
            {
                yield return new WaitForSeconds(1.5f);
            }
        }
        yield return new WaitForEndOfFrame();
        StartCoroutine("PlayerJumpAction");
    }

    /// <summary>
    /// Sets JUMP first, which OnGamePause refuses to pause, then waits frame by frame until neither
    /// the boss nor the pendant animation flag is set before the jump-up.
    /// </summary>
    IEnumerator PlayerJumpAction()
    {
        Instance._gameState = E.GAMESTATE.JUMP;
        while(_enemyManager.BossAppearFlag || _enemyManager.PendantAnimationFlag)
        {
            yield return new WaitForEndOfFrame();
        }
        _testPlayer.PlayerJumpUpAction();
    }

    /// <summary>
    /// Plays the timeout death, stops the UI manager's coroutines and zooms in; ChangeGameState has
    /// no TIMEOUT case, so Time.timeScale is left unchanged.
    /// </summary>
    public void GameTimeOut()
    {
        _testPlayer.TimeOutDead();
        _uiMgr.StopAllCoroutines();
        StartCoroutine("CameraZoomIn");
        _gameState = E.GAMESTATE.TIMEOUT;
    }

    /// <summary>
    /// Setting OVER runs the end-of-run path in ChangeGameState.
    /// </summary>
    public void GameOver()
    {
        _gameState = E.GAMESTATE.OVER;
    }

    /// <summary>
    /// Toggles pause. Example: from PLAY at time scale 1 the first call saves 1 and PLAY and sets
    /// PAUSED, which freezes time; the second restores scale 1 and state PLAY. The listed states
    /// cannot be paused, and the UI is told the resulting flag in every case, including a refused
    /// pause.
    /// </summary>
    public void OnGamePause()
    {
        if (_testPaused)
        {
            Time.timeScale = _prevTimeScale;
            _prevTimeScale = 1.0f;
            _gameState = _prevGameState;
            _testPaused = false;
        }
        else if (_gameState != E.GAMESTATE.OVER && _gameState != E.GAMESTATE.TIMEOUT &&
            _gameState != E.GAMESTATE.READY && _gameState != E.GAMESTATE.JUMP &&
            _gameState != E.GAMESTATE.BOSS_APPEAR && _gameState != E.GAMESTATE.BOSS_DEAD)
        {
            _prevTimeScale = Time.timeScale;
            _prevGameState = _gameState;
            _gameState = E.GAMESTATE.PAUSED;
            _testPaused = true;
        }

        _uiMgr.ShowResult(_testPaused);

    }

    float _prveTimeScale = 1.0f;
    /// <summary>
    /// Time scale saved by OnGamePause; reset to 1 after each restore.
    /// </summary>
    float _prevTimeScale = 1.0f;


    /// <summary>
    /// Raises the spawn point by 1 and fixes z at -5. The search skips active slots, wrapping at
    /// the end, and stops after 30 busy slots; it then reuses whatever slot it reached even if
    /// active. With a pool of 10 all active, 30 steps wrap three times back to the starting slot.
    /// The index is not advanced after a pick, so the next call starts at the same slot.
    /// </summary>
    public void SoulDrain(Vector3 pos, float decreaseGaugeAmount, bool killDrain = false)
    {
        pos = new Vector3(pos.x, pos.y + 1.0f, -5.0f);
        int count = 0;
        while (true)
        {
            if (_soulDrainObjs[_soulDrainOrder].activeSelf == true)
            {
                ++_soulDrainOrder;
                if (_soulDrainOrder >= _soulDrainObjs.Length)
                {
                    _soulDrainOrder = 0;
                }
                ++count;
            }
            else
            {
                _soulDrainObjs[_soulDrainOrder].gameObject.SetActive(true);
                break;
            }

            if (count >= 30)
                break;
        }
        _soulDrainObjs[_soulDrainOrder].transform.position = new Vector3(pos.x, pos.y, pos.z);
        _soulDrainObjs[_soulDrainOrder].gameObject.SetActive(true);
        ObjectDrain od = _soulDrainObjs[_soulDrainOrder].GetComponent<ObjectDrain>();
        od._killdrain = killDrain;
        od._decreaseGauge = decreaseGaugeAmount;
        od.Gogo();
    }

    /// <summary>
    /// Shows at most 5 coin objects and splits the amount across them. Up to 5, each coin carries 1
    /// and amount 0 shows none. Above 5, each carries floor(amount / 5) plus any fractional carry
    /// that reaches 1. Example: 12 gives 2.4 per coin, so the coins carry 2, 2, 3, 2, 3 for a total
    /// of 12, up to float rounding.
    /// </summary>
    public void CoinDrain(Vector3 pos, int amount)
    {
        // Keeps the original amount before it is capped at 5 on the next lines.
        float decimals = amount;
        float decimalsCount = 0;
        amount = Mathf.Min(amount, 5);
        pos = new Vector3(pos.x, pos.y + 1.0f, pos.z);
        for (int i = 0; i < amount; i++)
        {
            _coinDrainObjs[_coinDrainOrder].SetActive(true);
            _coinDrainObjs[_coinDrainOrder].transform.position = new Vector3(pos.x, pos.y, pos.z);
            var rigidbody = _coinDrainObjs[_coinDrainOrder].GetComponent<Rigidbody2D>();
            rigidbody.AddForce(new Vector2(UnityEngine.Random.Range(150, 100), UnityEngine.Random.Range(200, 250)));
            CoinDrain cd = _coinDrainObjs[_coinDrainOrder].GetComponent<CoinDrain>();
            cd._goal = _coinGoal;
            cd._amount = 1;

            // Compares against the uncapped total, so amounts of 5 or less keep 1 per coin.
            if (decimals > 5)
            {
                int value = (int)decimals / 5;
                decimalsCount += (decimals / 5) - value;

                if (decimalsCount >= 1)
                {
                    value += (int)decimalsCount;
                    decimalsCount -= (int)decimalsCount;
                }
                cd._amount = value;

            }
            cd.Gogo();

            _coinDrainOrder++;
            if (_coinDrainOrder >= _coinDrainObjs.Length)
            {
                _coinDrainOrder = 0;
            }
        }
    }

    /// <summary>
    /// These methods pass skill gauge, warning, damage, miss and block display calls to UIManager.
    /// </summary>
    public void DisplaySkillGauge(int count, int reloadCount)
    {
        _uiMgr.DisplaySkillGauge(count, reloadCount);
    }

    public void DamagedScreenEffect()
    {
        _uiMgr.DamagedScreenEffect();
    }

    public void GaugeWarning(bool flag)
    {
        _uiMgr.GaugeWarning(flag);
    }
    public void InitSkillGauge(int count)
    {
        _uiMgr.InitSkillGauge(count);
    }
    public void DisplayLoadedSkillBullet()
    {
        _uiMgr.DisplayLoadedSkillBullet();
    }

    public int GetSkillLoadedCount()
    {
        return _testPlayer.SkillBulletCount();
    }

    public void DisplayDmg(int damage, bool playerDamage, Vector2 pos, bool isCritical = false)
    {
        _uiMgr.DisplayDmg(damage, playerDamage, pos, isCritical);
    }

    public void DisplayMiss(Vector2 pos)
    {
        _uiMgr.DisplayMiss(pos);
    }
    public void DisplayBlock(Vector2 pos)
    {
        _uiMgr.DisplayBlock(pos);
    }

    /// <summary>
    /// Reports whether UIManager currently has the result screen active.
    /// </summary>
    public bool IsGameResultActive()
    {
        return _uiMgr.IsGameResultActive();
    }

    /// <summary>
    /// Sets the shake component's _gameOver flag.
    /// </summary>
    public void CameraPosSetOrigin()
    {
        _cameraShakeMgr._gameOver = true;
    }

    //tutorial edit
    public void BeforeTutorial()
    {
        // Starts the tutorial chain: opening dialogue, then StartTutorial summons after 2 seconds
        // and shows the fire dialogue, and 1 second later UIManager starts the tutorial.
        _uiMgr.ShowTutorialDialogue("TEXT_TUTO_TALK_START1", false);
        StartCoroutine("StartTutorial");
    }
    IEnumerator StartTutorial()
    {
        yield return new WaitForSeconds(2.0f);
        _enemyManager.SummonStart();
        ShowTutorialDialogue("TEXT_TUTO_TALK_FIRE1", false);
        StartCoroutine("TutorialSeq0");
    }
    IEnumerator TutorialSeq0()
    {
        yield return new WaitForSeconds(1.0f);
        _uiMgr.TutorialStart();
    }
    //seq 1
    public void PlayTutorialSeq1()
    {
        StartCoroutine("TutorialSeq1");
    }
    /// <summary>
    /// Shows the guard dialogue, then one second later has the enemy begin a tutorial pre-attack.
    /// </summary>
    IEnumerator TutorialSeq1()
    {
        ShowTutorialDialogue("TEXT_TUTO_TALK_GUARD1", false);

        yield return new WaitForSeconds(1.0f);
        TutorialEnemyPreAttack();
    }

    /// <summary>
    /// Guards counted during the tutorial's guard step; TutroialGuardReset puts it back to 0.
    /// </summary>
    public int _nTutorialGuardCount = 0;
    public bool _isGuardBlock = false;

    public void TutroialGuardReset()
    {
        _nTutorialGuardCount = 0;
        _uiMgr.AddTutorialGuardCount();
    }

    /// <summary>
    /// At three guards it turns tutorial step 3 off and shows the counter count; counting continues
    /// past 3, so each further call repeats both.
    /// </summary>
    public void TutorialGuardCountUp()
    {
        ++_nTutorialGuardCount;
        _uiMgr.AddTutorialGuardCount();
        if (_nTutorialGuardCount >= 3)
        {
            _uiMgr.SetTutorialOff(3);
            _uiMgr.DisplayTutorialCounterCount();
        }
    }

    public void ShowTutorialDialogue(string key, bool isNotice = false)
    {
        _uiMgr.ShowTutorialDialogue(key, isNotice);
    }

    /// <summary>
    /// The tutorial step number is held by UIManager, not here.
    /// </summary>
    public int GetTutorialSeq()
    {
        return _uiMgr._tutorialSeq;
    }

    public void AddTutorialCounterCount()
    {
        _uiMgr.AddTutorialCounterCount();
    }
    public void RefreshTutorialSkillBulletCount(int count)
    {
        _uiMgr.RefreshTutorialSkillBulletCount(count);
    }

    public bool GetTutorialShieldBtn()
    {
        // Returns whether the tutorial arrow at index 1 is active; the array needs at least two
        // entries.
        return _uiMgr._tutorialArrow[1].activeSelf;
    }

    public void SetTutorialOff(int order)
    {
        _uiMgr.SetTutorialOff(order);
    }

    public void TutorialEnemyPreAttack()
    {
        _enemyManager.TutorialPreAttack();
    }

    public void TutorialShieldGo()
    {
        _testPlayer._isAttackBtnHold = false;
        _uiMgr.TutorialSheildEventOn();
    }

    public void TutorialCounterGo()
    {
        _testPlayer._isAttackBtnHold = false;
        _uiMgr.TutorialCounterGo();
    }

    public bool _bTutorialMustCounter = false;
    /// <summary>
    /// Forwarded only in TUTORIAL state from tutorial step 4 onward.
    /// </summary>
    public void TutorialCounterTiming(bool flag)
    {
        if (Instance._gameState == E.GAMESTATE.TUTORIAL && Instance.GetTutorialSeq() >= 4)
        {
            _uiMgr.TutorialCounterTiming(flag);
        }
    }

    public void TutorialEnemyAutoPreAttack()
    {
        _enemyManager.TutorialAutoPreAttack();
    }

    public void TutorialAutoPreAttackForCounter()
    {
        _enemyManager.TutorialAutoPreAttackForCounter();
    }

    public void TutorialEnemyAttack()
    {
        _enemyManager.TutorialAttack();
        StartCoroutine("TutorialEnemyAIForGuardHold");
    }
    /// <summary>
    /// After half a second, loops while in TUTORIAL at step 3: pre-attack, 0.84 seconds, attack,
    /// 0.5 seconds. State and step are checked only at the start of each cycle.
    /// </summary>
    IEnumerator TutorialEnemyAIForGuardHold()
    {
        yield return new WaitForSeconds(0.5f);
        while (_gameState == E.GAMESTATE.TUTORIAL && GetTutorialSeq() == 3)
        {
            TutorialEnemyAutoPreAttack();
            yield return new WaitForSeconds(0.84f);
            _enemyManager.TutorialAttack();
            yield return new WaitForSeconds(0.5f);
        }
    }


    /// <summary>
    /// One-shot flag for TutorialEnemyAttackForCounter; only that method sets it, and nothing here
    /// resets it.
    /// </summary>
    bool _isFirst = false;

    public void TutorialEnemyAttackForCounter()
    {
        // Starts only on the first call and only while _isGuardBlock is false.
        if (_isFirst == false && _isGuardBlock == false)
        {
            _isFirst = true;
            _uiMgr.TutorialCounterGoOff();
            _bTutorialMustCounter = true;
            _enemyManager.TutorialAttack();
            StartCoroutine("TutorialEnemyAIForCounter");
        }
    }
    /// <summary>
    /// After 2 seconds, loops while in TUTORIAL at step 4: pre-attack, 0.84 seconds, attack, 2
    /// seconds.
    /// </summary>
    IEnumerator TutorialEnemyAIForCounter()
    {
        yield return new WaitForSeconds(2.0f);
        while (_gameState == E.GAMESTATE.TUTORIAL && GetTutorialSeq() == 4)
        {
            TutorialAutoPreAttackForCounter();
            yield return new WaitForSeconds(0.84f);
            _enemyManager.TutorialAttack();
            yield return new WaitForSeconds(2.0f);
        }
    }
    public void TutorialSeqAdd()
    {
        _enemyManager.TutorialSeqAdd();
    }

    /// <summary>
    /// Calls TutorialSeqAdd after a one second wait.
    /// </summary>
    IEnumerator SeqAdd()
    {
        yield return new WaitForSeconds(1.0f);
        TutorialSeqAdd();
    }


    public void TutorialSkillGo()
    {
        _testPlayer._isAttackBtnHold = false;
        _uiMgr.TutorialSkillEventOn();
    }

    /// <summary>
    /// Returns the player's skill reload calculation.
    /// </summary>
    public int TutorialBulletCount()
    {
        return _testPlayer.SkillShotReloadCalc();
    }

    public void ShowWave()
    {
        _uiMgr.ShowWave();
    }

    /// <summary>
    /// Like GameStart but leaves the state and back-key handler alone and calls SummonReStart, not
    /// SummonStart, after 1.5 seconds.
    /// </summary>
    public void StartNextWave()
    {
        stageStartTime = Time.time;
        _uiMgr.DisplayStageName();
        StartCoroutine("StartNextSummon");
    }
    IEnumerator StartNextSummon()
    {
        yield return new WaitForSeconds(1.5f);
        _enemyManager.SummonReStart();
    }


    /// <summary>
    /// Requires _bossEnemy and its _bossHead to be set.
    /// </summary>
    public Vector3 GetBossHead()
    {
        return _enemyManager._bossEnemy._bossHead.transform.position;
    }

    /// <summary>
    /// Alpha 0 hides the group, effect objects are deactivated and buttons stop accepting input.
    /// </summary>
    void UIOff()
    {
        _uiObject.alpha = 0.0f;
        for(int i = 0; i < _uiEffectObject.Length; ++i)
        {
            _uiEffectObject[i].SetActive(false);
        }
        for(int i = 0; i < _uiBtnEnable.Length; ++i)
        {
            _uiBtnEnable[i].interactable = false;
        }
    }

    /// <summary>
    /// Activates every effect object, including any that were already inactive before UIOff.
    /// </summary>
    void UIOn()
    {
        _uiObject.alpha = 1.0f;
        for (int i = 0; i < _uiEffectObject.Length; ++i)
        {
            _uiEffectObject[i].SetActive(true);
        }
        for (int i = 0; i < _uiBtnEnable.Length; ++i)
        {
            _uiBtnEnable[i].interactable = true;
        }
    }

    /// <summary>
    /// BOSS_APPEAR also blocks OnGamePause until BossAppearEnd sets PLAY.
    /// </summary>
    public void BossAppearStart()
    {
        _gameState = E.GAMESTATE.BOSS_APPEAR;
        _darkGauge.DecreaseGaugeBeforeBoss();
        UIOff();
        _uiMgr.OnAttackBtnOff();
    }

    /// <summary>
    /// Appearance zooms pass true, which adds the 1-unit x offset and the 0.15 second duration.
    /// </summary>
    public void BossAppearZoomIn(Vector3 pos)
    {
        StartCoroutine(CameraBossZoomIn(pos, true));
    }
    
    public void BossAppearZoomOut(Vector3 pos)
    {
        StartCoroutine(CameraBossZoomOut(pos, true));
    }
    public void LastBossAppearZoomIn(Vector3 pos) 
    {
        StartCoroutine(CameraLastBossZoomIn(pos, true));
    }
    public void LastBossAppearZoomOut(Vector3 pos) 
    {
        StartCoroutine(CameraLastBossZoomOut(pos, true));
    }
    /// <summary>
    /// BOSS_DEAD blocks pausing; the death zoom-in hides the UI itself and chains into a zoom-out
    /// that ends in JUMP with the UI back on.
    /// </summary>
    public void BossDeadZoomIn(Vector3 pos)
    {
        _gameState = E.GAMESTATE.BOSS_DEAD;
        StartCoroutine(CameraBossZoomIn(pos, false));
    }
    public void BossDeadZoomOut(Vector3 pos)
    {
    }
    /// <summary>
    /// PLAY puts Time.timeScale back to 1 and the UI back on before the boss dialogue.
    /// </summary>
    public void BossAppearEnd()
    {
        UIOn();
        _gameState = E.GAMESTATE.PLAY;
        _uiMgr.DialogueBoss();
    }
    public void SayToEliseStone()
    {
        _uiMgr.DialoguePlayerToEliseStone();
    }

    /// <summary>
    /// Same as BossAppearEnd but with the last boss dialogue, and it marks the boss as appeared in
    /// EnemyManager.
    /// </summary>
    public void LastBossAppearEnd()
    {
        UIOn();
        _gameState = E.GAMESTATE.PLAY;
        _uiMgr.DialoguePlayerToLastBoss();
        _enemyManager._bossAppear = true;
    }


    /// <summary>
    /// The appearance zoom offsets 1 unit left of the target over 0.15 seconds; the death zoom has
    /// no offset and lasts 0.01 seconds. The yield comes before each step, so the first move
    /// applies one frame late. After the loop, time slows to 0.2.
    /// </summary>
    IEnumerator CameraBossZoomIn(Vector3 pos, bool isAppear)
    {
        float startTime = Time.time;

        float xValance = 0.0f;
        float timeValance = 0.01f;

        if (isAppear)
        {
            xValance = 1.0f;
            timeValance = 0.15f;
            if (GetStageTheme() == 1)
            {
                for (int i = 0; i < _boss2EFrogffect.Length; ++i)
                {
                    _boss2EFrogffect[i].SetActive(false);
                }
            }
        }
        else
        {
            UIOff();
        }

        while (true)
        {
            yield return new WaitForEndOfFrame();
            float fade = (Time.time - startTime) / timeValance;
            float newX = Mathf.Lerp(0.0f, pos.x - xValance, fade);
            float newY = Mathf.Lerp(0.0f, pos.y, fade);
            float newSize = Mathf.Lerp(3.6f, 1.5f, fade);
            _camera.transform.localPosition = new Vector3(newX, newY, -2000.0f);
            _camera.orthographicSize = newSize;
            if (fade >= 1.0f)
            {
                break;
            }
        }

        Time.timeScale = 0.2f;
        if (isAppear)
        {
            _bossBg.gameObject.SetActive(true);
            _bossCanvas.gameObject.SetActive(true);
            // Reading IsLastBoss clears it, so only this zoom-in sees the flag set.
            if (Instance.IsLastBoss)
            {
                _bossNameAnim.SetTrigger("LastBoss");
                _bossNameDes.gameObject.SetActive(true);
                _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_BAAL", DataManager.Instance._languageKey);
            }
            else
            {
                // The trigger is "Boss" plus theme + 1, so theme 2 fires "Boss3"; theme 4 fires
                // "Boss5" and leaves the description text unchanged.
                _bossNameAnim.SetTrigger("Boss" + (GetStageTheme() + 1));
                _bossNameDes.gameObject.SetActive(true);
                if (GetStageTheme() == 0)
                {
                    _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_MURMUR", DataManager.Instance._languageKey);
                }
                else if (GetStageTheme() == 1)
                {
                    _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_BORMOS", DataManager.Instance._languageKey);
                }
                else if (GetStageTheme() == 2)
                {
                    _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_LETHE-LA-TOS", DataManager.Instance._languageKey);
                }
                else if (GetStageTheme() == 3)
                {
                    _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_PLUTON", DataManager.Instance._languageKey);
                }
            }
        }
        else
        {
            // WaitForSeconds uses scaled time, so at 0.2 this 0.4 second wait lasts about 2 real
            // seconds before zooming out from the boss head.
            yield return new WaitForSeconds(0.4f);
            pos = GetBossHead();
            StartCoroutine(CameraBossZoomOut(pos, false));
        }
    }
    /// <summary>
    /// Restores Time.timeScale to 1 first so the zoom runs at normal speed. Size is forced to 3.6
    /// after the loop. The death path ends in JUMP with the UI back on; the appearance path changes
    /// no state.
    /// </summary>
    IEnumerator CameraBossZoomOut(Vector3 pos, bool isAppear)
    {
        Time.timeScale = 1.0f;

        float startTime = Time.time;

        float xValance = 0.0f;
        float timeValance = 0.01f;

        if (isAppear)
        {
            xValance = 1.0f;
            timeValance = 0.15f;
            _bossBg.gameObject.SetActive(false);
        }

        while (true)
        {
            float fade = (Time.time - startTime) / timeValance;
            float newX = Mathf.Lerp(pos.x - xValance, 0.0f, fade);
            float newY = Mathf.Lerp(pos.y, 0.0f, fade);
            float newSize = Mathf.Lerp(1.5f, 3.6f, fade);
            _camera.transform.localPosition = new Vector3(newX, newY, -2000.0f);
            _camera.orthographicSize = newSize;
            if (fade >= 1.0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        _camera.orthographicSize = 3.6f;

        if (isAppear)
        {
            if (GetStageTheme() == 1)
            {
                for (int i = 0; i < _boss2EFrogffect.Length; ++i)
                {
                    _boss2EFrogffect[i].SetActive(true);
                }
            }
        }
        else
        {
            UIOn();
            _gameState = E.GAMESTATE.JUMP;
        }
    }

    /// <summary>
    /// Same as CameraBossZoomOut except it starts from size 2.2, the size CameraLastBossZoomIn ends
    /// at.
    /// </summary>
    IEnumerator CameraLastBossZoomOut(Vector3 pos, bool isAppear)
    {
        Time.timeScale = 1.0f;

        float startTime = Time.time;

        float xValance = 0.0f;
        float timeValance = 0.01f;

        if (isAppear)
        {
            xValance = 1.0f;
            timeValance = 0.15f;
           _bossBg.gameObject.SetActive(false);
        }

        while (true)
        {
            float fade = (Time.time - startTime) / timeValance;
            float newX = Mathf.Lerp(pos.x - xValance, 0.0f, fade);
            float newY = Mathf.Lerp(pos.y, 0.0f, fade);
            float newSize = Mathf.Lerp(2.2f, 3.6f, fade);
            _camera.transform.localPosition = new Vector3(newX, newY, -2000.0f);
            _camera.orthographicSize = newSize;
            if (fade >= 1.0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        _camera.orthographicSize = 3.6f;

        if (isAppear)
        {
            if (GetStageTheme() == 1)
            {
                for (int i = 0; i < _boss2EFrogffect.Length; ++i)
                {
                    _boss2EFrogffect[i].SetActive(true);
                }
            }
        }
        else
        {
            UIOn();
            _gameState = E.GAMESTATE.JUMP;
        }
    }
    /// <summary>
    /// Same as CameraBossZoomIn but stops at size 2.2; its death path hands off to
    /// CameraBossZoomOut, not the last-boss version.
    /// </summary>
    IEnumerator CameraLastBossZoomIn(Vector3 pos, bool isAppear)
    {
        float startTime = Time.time;

        float xValance = 0.0f;
        float timeValance = 0.01f;

        if (isAppear)
        {
            xValance = 1.0f;
            timeValance = 0.15f;
            if (GetStageTheme() == 1)
            {
                for (int i = 0; i < _boss2EFrogffect.Length; ++i)
                {
                    _boss2EFrogffect[i].SetActive(false);
                }
            }
        }
        else
        {
            UIOff();
        }

        while (true)
        {
            yield return new WaitForEndOfFrame();
            float fade = (Time.time - startTime) / timeValance;
            float newX = Mathf.Lerp(0.0f, pos.x - xValance, fade);
            float newY = Mathf.Lerp(0.0f, pos.y, fade);
            float newSize = Mathf.Lerp(3.6f, 2.2f, fade);
            _camera.transform.localPosition = new Vector3(newX, newY, -2000.0f);
            _camera.orthographicSize = newSize;
            if (fade >= 1.0f)
            {
                break;
            }
        }

        Time.timeScale = 0.2f;
        if (isAppear)
        {
            _bossBg.gameObject.SetActive(true);
            _bossCanvas.gameObject.SetActive(true);
            if (Instance.IsLastBoss)
            {
                _bossNameAnim.SetTrigger("LastBoss");
                _bossNameDes.gameObject.SetActive(true);
                _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_BAAL", DataManager.Instance._languageKey);
            }
            else
            {
                _bossNameAnim.SetTrigger("Boss" + (GetStageTheme() + 1));
                _bossNameDes.gameObject.SetActive(true);
                if (GetStageTheme() == 0)
                {
                    _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_MURMUR", DataManager.Instance._languageKey);
                }
                else if (GetStageTheme() == 1)
                {
                    _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_BORMOS", DataManager.Instance._languageKey);
                }
                else if (GetStageTheme() == 2)
                {
                    _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_LETHE-LA-TOS", DataManager.Instance._languageKey);
                }
                else if (GetStageTheme() == 3)
                {
                    _bossNameDes.text = LocalTextData.GetLocalText("TEXT_BOSS_NICK_PLUTON", DataManager.Instance._languageKey);
                }
            }
        }
        else
        {
            yield return new WaitForSeconds(0.4f);
            pos = GetBossHead();
            StartCoroutine(CameraBossZoomOut(pos, false));
        }
    }


    /// <summary>
    /// Hides the boss name text and canvas that the zoom-in coroutines show.
    /// </summary>
    public void EventBossNameDisplayEnd()
    {
        _bossNameDes.gameObject.SetActive(false);
        _bossCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// The pendant index is (score - 1) / 100 with integer division: scores 1 to 100 give 0, 101 to
    /// 200 give 1, and 0 also gives 0.
    /// </summary>
    public void GetPendantName()
    {
        int killCnt = GameScore;
        int ind = (killCnt - 1) / 100;
        _pendantsAnim.SetTrigger("Piece" + ind);
        Instance.FadeInPendantBlackBG();
    }
    public void FadeInPendantBlackBG()
    {
        _uiMgr.FadeInPendantBlackBG();
    }
    public void FadeOutPendantBlackBG()
    {
        _uiMgr.FadeOutPendantBlackBG();
    }
    public void FadeInWhiteBG()
    {
        _uiMgr.FadeInWhiteBG();
    }
    public void AppearStoneElise()
    {
        _stoneElise.gameObject.SetActive(true);
    }

    /// <summary>
    /// Removes the pause back-key handler, then triggers the unlock. The ending music crossfade
    /// starts only when BGM volume is above zero.
    /// </summary>
    public void UnlockStoneElise()
    {
        DeleteBackKetDelegate();
        _stoneElise.SetTrigger("Unlock");
        float volbgm = SoundManager.Instance.GetVolBGMSound();
        if (volbgm > 0.0f)
        {
            StartCoroutine("StartEndingBGM");
        }
    }
    /// <summary>
    /// Fades the BGM from its current volume to 0 over one second of scaled time, waits 4 seconds,
    /// starts the ending track and fades back up to the starting volume.
    /// </summary>
    IEnumerator StartEndingBGM()
    {
        float fadeTime = 1.0f;
        float startTime = Time.time;
        float startVol = SoundManager.Instance.GetVolBGMSound();
        while (true)
        {
            float fade = (Time.time - startTime) / fadeTime;
            float newVol = Mathf.Lerp(startVol, 0.0f, fade);
            SoundManager.Instance.SetVolBGMSound(newVol);
            if (fade >= 1.0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        //시작
        yield return new WaitForSeconds(4.0f);

        SoundManager.Instance.PlayBGMSound("BGM_Ending");
        startTime = Time.time;
        while (true)
        {
            float fade = (Time.time - startTime) / fadeTime;
            float newVol = Mathf.Lerp(0.0f, startVol, fade);
            SoundManager.Instance.SetVolBGMSound(newVol);
            if (fade >= 1.0f)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Going to the background pauses the game unless it is already paused; returning leaves it
    /// paused until OnGamePause runs again.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if(_testPaused != true)
            {
                OnGamePause();
            }
        }
        else
        {

        }
    }
}
