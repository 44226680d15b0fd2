/*
 * Loads the game's balance and content tables at startup, either over HTTP or from bundled text
 * assets, and parses the JSON and CSV into the public lists and dictionaries below. It also
 * exposes the player's saved progress through properties that read and write GLManager's string
 * save tables. Awake makes the first instance the persistent singleton and loads saved data. Start
 * then runs every loader one at a time in a fixed order, initialises the passive, achievement,
 * sound and social managers, and loads scene 1. Coin changes feed CheckCoinUseable, which
 * recomputes the weapon and stats notification flags and raises eventOnCoinChangeValue.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using MacaronSDK;
using SimpleJSON;

/// <summary>
/// Holds all parsed tables in public fields. They stay empty until Start has run the matching
/// loader, so code that reads them needs to run after loading has finished.
/// </summary>
public class DataManager : MonoBehaviour
{
    #region DataAsset
    /// <summary>
    /// Whatever is set here in the Inspector is replaced in Awake by SetLanguageKey, which always
    /// writes either "ko_KR" or "en_US".
    /// </summary>
    [SerializeField]
    private string languageKey = string.Empty;
    /// <summary>
    /// These assets are read only when _buildLocal is true. Each one must hold the same JSON or CSV
    /// layout that its loader expects from the web.
    /// </summary>
    public TextAsset _playerDataAsset = null;
    public TextAsset _enemyDataAsset = null;
    public TextAsset _stageDataAsset = null;
    public TextAsset _enemyseqDataAsset = null;
    public TextAsset _upgradeDataAsset = null;
    public TextAsset _weaponDataAsset = null;
    public TextAsset _passiveSkillDataAsset = null;
    public TextAsset _talkDataAsset = null;
    public TextAsset _achieveDataAsset = null;
    public TextAsset _gameSettingDataAsset = null;
    public TextAsset _costumeDataAsset = null;
    public TextAsset _dailyAchieveDataAsset = null;
    /// <summary>
    /// Start and every loader write to this label without a null check, so it must be assigned
    /// before Start runs.
    /// </summary>
    [HideInInspector]
    public Text ShowProgress = null;
    public List<RuntimeAnimatorController> _enemyAnimatorData;
    #endregion

    #region WWWData
    /// <summary>
    /// The loaders append to these collections and never clear them. Running a loader a second time
    /// duplicates list entries, and the dictionary Add calls throw on the repeated keys.
    /// </summary>
    public PlayerData _playerData = new PlayerData();
    public Dictionary<string, EnemyData> _enemyData = new Dictionary<string, EnemyData>();
    public List<StageData> _stageData = new List<StageData>();
    public StageBalanceData _stageBalanceData = new StageBalanceData();
    public Dictionary<string, EnemySeqData> _enemySeqData = new Dictionary<string, EnemySeqData>();
    /// <summary>
    /// Distinct aiSeq names gathered by AddEnemySeqKey while enemies are parsed.
    /// RequestEenemySeqData reads only these keys from the sequence file.
    /// </summary>
    public List<string> _seqKey = new List<string>();
    public List<UpgradeData> _upgradeData = new List<UpgradeData>();
    public List<UpgradePrice> _upgradePrice = new List<UpgradePrice>();
    public List<AchievemantData> _achieveData = new List<AchievemantData>();
    public List<AchievemantData> _dailyAchieveData = new List<AchievemantData>();
    public List<CostumeData> _costumeData = new List<CostumeData>();
    public Dictionary<string, PassiveData> _passiveData = new Dictionary<string, PassiveData>();
    public List<WeaponData> _weaponData = new List<WeaponData>();
    /// <summary>
    /// Keyed by store code. The entries come from both weapons and costume packages, and each
    /// entry's index is the position in whichever list it came from: _weaponData or _costumeData.
    /// </summary>
    public Dictionary<string, InAppItem> _inAppWeaponData = new Dictionary<string, InAppItem>();
    /// <summary>
    /// Keys 0 to 4 follow the order of importKey in RequestTalkData, so key 0 holds the
    /// battle-start lines and key 4 holds the title lines.
    /// </summary>
    public Dictionary<int, List<string>> _talkData = new Dictionary<int, List<string>>();
    /// <summary>
    /// One entry per StageGoldMonster record. RequestStageData compares their clear scores against
    /// stages to fill _stageWaveCount.
    /// </summary>
    public List<StageGoldMonster> _stageSplit = new List<StageGoldMonster>();
    public List<int> _stageWaveCount = new List<int>();
    public GameSettings _gameSettings = new GameSettings();
    public PlayerUpgradeData _playerUpgradeData = new PlayerUpgradeData();

    #endregion

    #region URL
    /// <summary>
    /// Each URL ends in an open query parameter. Start appends Random.value to it before the
    /// request, so the requested address differs on each run.
    /// </summary>
    private string _PlayerDataURL = "http://203.0.113.10/Web/Devil/PlayerData.json?t=";
    private string _EnemyDataURL = "http://203.0.113.10/Web/Devil/EnemyData.json?t=";
    private string _StageDataURL = "http://203.0.113.10/Web/Devil/StageLevelData.json?t=";
    private string _EnemySeqURL = "http://203.0.113.10/Web/Devil/EnemySequenceData.json?t=";
    private string _UpgradeDataURL = "http://203.0.113.10/Web/Devil/UpgradeData.json?t=";
    private string _WeaponDataURL = "http://203.0.113.10/Web/Devil/SPWeaponData.json?t=";
    private string _PassiveSkillDataURL = "http://203.0.113.10/Web/Devil/PassiveSkillData.json?t=";
    private string _TalkDataURL = "http://203.0.113.10/Web/Devil/TalkData.json?t=";
    private string _AchieveDataURL = "http://203.0.113.10/Web/Devil/AchieveData.csv?t=";
    private string _GameSettingsURL = "http://203.0.113.10/Web/Devil/GameSettings.json?t=";
    private string _CostumeDataURL = "http://203.0.113.10/Web/Devil/CostumeData.json?t=";
    private string _DailyAchieveDataURL = "http://203.0.113.10/Web/Devil/DailyAchieveData.csv?t=";
    #endregion
    #region InnerData
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy.
    /// </summary>
    private static DataManager _instance = null;

    public delegate void OnCoinChangeValue();
    public event OnCoinChangeValue eventOnCoinChangeValue;

    public static DataManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Reading returns the stored value and resets it to zero. For example, after SkipCount = 3,
    /// the first read gives 3 and the next gives 0.
    /// </summary>
    public int SkipCount
    {
        get
        {
            int returner = _skipCount;
            _skipCount = 0;
            return returner;
        }
        set
        {
            _skipCount = value;
        }
    }

    /// <summary>
    /// Read-and-clear, like SkipCount: one read returns the stored value and zeroes it.
    /// </summary>
    public int CoinBeforeShowEnding
    {
        get
        {
            int returner = _coinBeforeShowEnding;
            _coinBeforeShowEnding = 0;
            return returner;
        }
        set
        {
            _coinBeforeShowEnding = value;
        }
    }
    /// <summary>
    /// Read-and-clear, like SkipCount.
    /// </summary>
    public int KillBeforeShowEnding
    {
        get
        {
            int returner = _killBeforeShowEnding;
            _killBeforeShowEnding = 0;
            return returner;
        }
        set
        {
            _killBeforeShowEnding = value;
        }
    }

    /// <summary>
    /// This backing field is public, so it can be read directly without the reset that the
    /// SkipCount getter performs.
    /// </summary>
    public int _skipCount;
    private int _coinBeforeShowEnding;
    private int _killBeforeShowEnding;
    #endregion

    #region DataInterface
    public bool _resetPlayerpref;
    public bool _replayTutorial;
    public string _languageKey { get { return languageKey; } }
    /// <summary>
    /// Backed by save slot 1. Setting it saves right away, then refreshes the notification flags
    /// only when a GameManager exists and its state is not PLAY. Any exception from that refresh is
    /// swallowed, so the saved value is kept even if the refresh fails.
    /// </summary>
    public int _coin
    {
        get
        {
            return GetCoin();
        }
        set
        {
            SetCoin(value);
            try
            {
                if (GameManager.Instance != null && GameManager.Instance._gameState != E.GAMESTATE.PLAY)
                {
                    CheckCoinUseable();
                }
            }
            catch { }
            
        }
    }

    /// <summary>
    /// Backed by costume table slot 0. Setting it saves and then raises eventOnCoinChangeValue
    /// through CheckaCoinUseable, with exceptions swallowed.
    /// </summary>
    public int _aCoin
    {
        get
        {
            return GetACoin();
        }
        set
        {
            SetACoin(value);
            try
            {
                CheckaCoinUseable();
            }
            catch { }    
        }
    }
    /// <summary>
    /// Best score, stored in save slot 0. Writing it also reports the value to TrackingManager.
    /// </summary>
    public int _highScore
    {
        get
        {
            return GetBestScore();
        }

        set
        {
            SetBestScore(value);
        }
    }

    /// <summary>
    /// Upgrade slot 0 maps to save table index 2 (2 + index). Speed uses slot 1, which is index 3,
    /// and defence uses slot 2, which is index 4.
    /// </summary>
    public int PlayerAtkLv
    {
        get
        {
            return GetUpgrade(0);
        }

        set
        {
            SetUpgrade(0, value);
        }
    }

    public int PlayerSpeedLv
    {
        get
        {
            return GetUpgrade(1);
        }

        set
        {
            SetUpgrade(1, value);
        }
    }

    public int PlayerDefLv
    {
        get
        {
            return GetUpgrade(2);
        }

        set
        {
            SetUpgrade(2, value);
        }
    }

    /// <summary>
    /// Stored in costume table slot 1, not in the main save table.
    /// </summary>
    public int PlayerCostumeID
    {
        get
        {
            return GetUserCostumeID();
        }

        set
        {
            SetUserCostumeID(value);
        }
    }

    /// <summary>
    /// Stored in save slot 5.
    /// </summary>
    public int PlayerEquipID
    {
        get
        {
            return GetUserItemID();
        }

        set
        {
            SetUserItemID(value);
        }
    }

    /// <summary>
    /// Save slot 6 holds the BGM volume and slot 7 holds the SFX volume, both stored as strings and
    /// parsed with Convert.ToSingle.
    /// </summary>
    public float BGMVolume
    {
        get {
            return GetBGMVolume();
        }

        set {
            SetBGMVolume(value);
        }
    }

    public float SFXVolume
    {
        get {
            return GetSFXVolume();
        }

        set {
            SetSFXVolume(value);
        }
    }

    #endregion

    /// <summary>
    /// Only the first instance keeps itself. It prepares GLManager's save keys and loads the saved
    /// tables before any property here can be read, then detects the language and survives scene
    /// loads. Any later copy destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            GLManager.InitializeSaveKeyList();
            GLManager.LoadAllData();
            DataIOManager.LoadBaseAll();
            SetLanguageKey(LocalTextData.CheckLanguage());
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Clears the static reference so Instance returns null after this object is gone.
    /// </summary>
    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Notification flags. CheckCoinUseable writes _GunNotiState and _StatsNotiState. _buildLocal
    /// chooses between bundled assets and web requests in Start and in every loader.
    /// </summary>
    public bool _EveryRECState;
    public bool _AchievementNotiState;
    public bool _StatsNotiState;
    public bool _GunNotiState;
    public bool _buildLocal;

    // Use this for initialization
    IEnumerator Start()
    {
        // Caches the saved bless flag. RestoreCloud and RestoreItem test this cached field rather
        // than reading the save table again.
        _DoubleState = GetDoubleState();
        if (Debug.isDebugBuild)
        {
            ShowProgress.color = Color.black;
        }
        // This runs in Start, after Awake has already loaded the save tables through GLManager.
        if (_resetPlayerpref)
        {
            PlayerPrefs.DeleteAll();
        }
        if (!_buildLocal)
        {
            // Each loader is attached to _OnHttpRequest only while its own request runs and is
            // detached afterwards. This way each response reaches exactly one parser, and the
            // yield makes the requests run strictly one after another.
            WWWManager wwwManager = WWWManager.Instance;
            wwwManager._OnHttpRequest += RequestPlayerData;
            // Appending a random float changes the query string, so the response is not reused
            // from a cache.
            _PlayerDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_PlayerDataURL));
            wwwManager._OnHttpRequest -= RequestPlayerData;

            wwwManager._OnHttpRequest += RequestEnemyData;
            _EnemyDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_EnemyDataURL));
            wwwManager._OnHttpRequest -= RequestEnemyData;

            wwwManager._OnHttpRequest += RequestStageData;
            _StageDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_StageDataURL));
            wwwManager._OnHttpRequest -= RequestStageData;

            // This has to follow the enemy request, because the sequence parser loops over the
            // _seqKey list that enemy parsing fills.
            wwwManager._OnHttpRequest += RequestEenemySeqData;
            _EnemySeqURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_EnemySeqURL));
            wwwManager._OnHttpRequest -= RequestEenemySeqData;

            wwwManager._OnHttpRequest += RequestUpgradeData;
            _UpgradeDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_UpgradeDataURL));
            wwwManager._OnHttpRequest -= RequestUpgradeData;

            wwwManager._OnHttpRequest += RequestWeaponData;
            _WeaponDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_WeaponDataURL));
            wwwManager._OnHttpRequest -= RequestWeaponData;

            wwwManager._OnHttpRequest += RequestPassiveSkillData;
            _PassiveSkillDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_PassiveSkillDataURL));
            wwwManager._OnHttpRequest -= RequestPassiveSkillData;

            wwwManager._OnHttpRequest += RequestTalkData;
            _TalkDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_TalkDataURL));
            wwwManager._OnHttpRequest -= RequestTalkData;

            wwwManager._OnHttpRequest += RequestAchievemantData;
            _AchieveDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_AchieveDataURL));
            wwwManager._OnHttpRequest -= RequestAchievemantData;

            wwwManager._OnHttpRequest += RequestGameSettings;
            _GameSettingsURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_GameSettingsURL));
            wwwManager._OnHttpRequest -= RequestGameSettings;

            wwwManager._OnHttpRequest += RequestCostumeData;
            _CostumeDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_CostumeDataURL));
            wwwManager._OnHttpRequest -= RequestCostumeData;

            wwwManager._OnHttpRequest += RequestDailyAchievemantData;
            _DailyAchieveDataURL += Random.value;
            yield return StartCoroutine(wwwManager.RequestURL(_DailyAchieveDataURL));
            wwwManager._OnHttpRequest -= RequestDailyAchievemantData;
        }
        else
        {
            // The local path calls each loader directly with www left null. Each loader then reads
            // its TextAsset, and a 0.1-second wait separates the steps. The order is the same as
            // on the web path.
            RequestPlayerData();
            yield return new WaitForSeconds(.1f);
            RequestEnemyData();
            yield return new WaitForSeconds(.1f);
            RequestStageData();
            yield return new WaitForSeconds(.1f);
            RequestEenemySeqData();
            yield return new WaitForSeconds(.1f);
            RequestUpgradeData();
            yield return new WaitForSeconds(.1f);
            RequestWeaponData();
            yield return new WaitForSeconds(.1f);
            RequestPassiveSkillData();
            yield return new WaitForSeconds(.1f);
            RequestTalkData();
            yield return new WaitForSeconds(.1f);
            RequestAchievemantData();
            yield return new WaitForSeconds(.1f);
            RequestGameSettings();
            yield return new WaitForSeconds(.1f);
            RequestCostumeData();
            yield return new WaitForSeconds(.1f);
            RequestDailyAchievemantData();
        }
        
        // These managers are set up only after every table has been parsed, since passive and
        // achievement setup follow the loaded data.
        PassiveManager.Instance.SetPassiveData();
        yield return StartCoroutine(AchievemantManager.Instance.SetAchievemantManager());
        yield return StartCoroutine(AchievemantManager.Instance.SetAchievemantData());

        ShowProgress.text = "Init Sound";
        yield return StartCoroutine(SoundManager.Instance.Init());

        // Forces a collection after loading, then pauses two seconds before social setup.
        System.GC.Collect();
        yield return new WaitForSeconds(2f);

        ShowProgress.text = "Init Social Platform";
        SocialManager.Instance.SocialInit();

        SoundManager.Instance.PlaySFXSound("SFX_IWillKillYou");
        ShowProgress.text = "COMPLETE";
        // Loads build index 1 asynchronously without waiting for it. This object persists because
        // of DontDestroyOnLoad in Awake.
        Application.LoadLevelAsync(1);
    }

    #region DataRequest
    /// <summary>
    /// Fills _playerData from the "PlayerData" object, then rebuilds the state dictionary from the
    /// "PlayerStateData" array. It is shown as the handler for the first request in Start.
    /// </summary>
    public void RequestPlayerData(WWW www = null)
    {
        ShowProgress.text = "LOADING PlayerData";

        // On the web path, www must be non-null. The null default is used only when _buildLocal is
        // true.
        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_playerDataAsset.text);

        JSONNode parsedPlayerData = data["PlayerData"];

        _playerData._hp = parsedPlayerData["hp"].AsFloat;
        // A true "direction" value means RIGHT. False or a missing value means LEFT.
        _playerData._direction = parsedPlayerData["direction"].AsBool ? E.DIRECTION.RIGHT : E.DIRECTION.LEFT;
        _playerData._attack = parsedPlayerData["damage"].AsFloat;
        _playerData._defence = parsedPlayerData["defence"].AsFloat;
        _playerData._attackRate = parsedPlayerData["attackRate"].AsFloat;
        _playerData._critRate = parsedPlayerData["critRate"].AsFloat;
        _playerData._critDmgMult = parsedPlayerData["critDmgMult"].AsFloat;
        _playerData._justGuardTime = parsedPlayerData["justGuardTime"].AsFloat;
        _playerData._counterAttackDmgMult = parsedPlayerData["counterAttackDmgMult"].AsFloat;
        _playerData._superCcounterAttackDmgMult = parsedPlayerData["superCcounterAttackDmgMult"].AsFloat;
        _playerData._attackCP = parsedPlayerData["attackCP"].AsFloat;
        _playerData._counterAttackCPMult = parsedPlayerData["counterAttackCPMult"].AsFloat;
        _playerData._skillShotDmgMult = parsedPlayerData["skillShotDmgMult"].AsFloat;
        _playerData._skillShotStunTime = parsedPlayerData["skillShotStunTime"].AsFloat;
        _playerData._skillShotReloadCount = parsedPlayerData["skillShotReloadCount"].AsInt;
        _playerData._maxSkillShotBullet = parsedPlayerData["maxSkillShotBullet"].AsInt;

        // These level_* values are read into the _test* fields and are kept apart from the saved
        // upgrade levels in PlayerAtkLv and the related properties.
        _playerData._testatklv = parsedPlayerData["level_atk"].AsInt;
        _playerData._testdeflv = parsedPlayerData["level_def"].AsInt;
        _playerData._testspdlv = parsedPlayerData["level_spd"].AsInt;

        // The same variable is reused for the state array. A new dictionary is created here, so
        // earlier state entries are dropped.
        parsedPlayerData = data["PlayerStateData"];
        _playerData._dicStateData = new Dictionary<string, PlayerStateData>();

        for (int i = 0; i < parsedPlayerData.Count; i++)
        {
            PlayerStateData playerStateData = new PlayerStateData();

            playerStateData._name = (string)parsedPlayerData[i]["name"];
            playerStateData._animName = (string)parsedPlayerData[i]["animName"];
            playerStateData._rank = parsedPlayerData[i]["rank"].AsInt;
            playerStateData._stateOverTime = parsedPlayerData[i]["stateOverTime"].AsFloat;
            playerStateData._stateChangeTime = parsedPlayerData[i]["stateChangeableTime"].AsFloat;

            // States are keyed by name. Two entries with the same name make Dictionary.Add throw,
            // which stops parsing of the rest.
            _playerData._dicStateData.Add(playerStateData._name, playerStateData);
        }
    }
    /// <summary>
    /// Builds one EnemyData per element of the "Enemy" array, keyed by its "type" string. It also
    /// records each enemy's aiSeq so that the sequence loader knows which sequences to read.
    /// </summary>
    public void RequestEnemyData(WWW www = null)
    {
        ShowProgress.text = "LOADING EnemyData";

        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_enemyDataAsset.text);

        JSONNode parsedEnemyDatas = data["Enemy"];

        for (int i = 0; i < parsedEnemyDatas.Count; i++)
        {
            EnemyData enemyData = new EnemyData();
            enemyData._name = (string)parsedEnemyDatas[i]["type"];
            enemyData._direction = parsedEnemyDatas[i]["direction"].AsBool ? E.DIRECTION.RIGHT : E.DIRECTION.LEFT;
            enemyData._hp = parsedEnemyDatas[i]["hp"].AsFloat;
            enemyData._attack = parsedEnemyDatas[i]["damage"].AsInt;
            enemyData._appearWaitingTime = parsedEnemyDatas[i]["appearWaitingTime"].AsFloat;
            enemyData._animatorIndex = parsedEnemyDatas[i]["animatorIndex"].AsInt;
            enemyData._command = (string)parsedEnemyDatas[i]["command"];
            enemyData._aiSeq = (string)parsedEnemyDatas[i]["aiSeq"];

            // goldDrop is read as a two-element array of [min, max]. When it is empty, _minGold
            // and _maxGold keep the defaults that EnemyData gives them.
            JSONNode parsedGold = parsedEnemyDatas[i]["goldDrop"];
            if (parsedGold.Count != 0)
            {
                enemyData._minGold = parsedGold[0].AsInt;
                enemyData._maxGold = parsedGold[1].AsInt;
            }
            enemyData._color = (string)parsedEnemyDatas[i]["color"];

            // Kill CP is fixed at zero here. The per-stage killCP lives in StagePoolData instead.
            enemyData._killCP = 0;

            // Registers the sequence name before the enemy is added, so that even an enemy whose
            // Add later throws has its key recorded.
            AddEnemySeqKey(enemyData._aiSeq);
            _enemyData.Add(enemyData._name, enemyData);
        }
    }
    /// <summary>
    /// Reads global balance values, the StageGoldMonster split list and the per-stage data,
    /// including each stage's weighted enemy pool.
    /// </summary>
    public void RequestStageData(WWW www = null)
    {
        ShowProgress.text = "LOADING StageData";

        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_stageDataAsset.text);

        JSONNode parsedStageBalanceData = data["StageBalanceData"];

        _stageBalanceData._initialEnemyRegenCooltime = parsedStageBalanceData["initialEnemyRegenCooltime"].AsInt;
        _stageBalanceData._enemyRegenCooltimeDecreaseMult = parsedStageBalanceData["enemyRegenCooltimeDecreaseMult"].AsFloat;
        _stageBalanceData._minEnemyRegeonCooltime = parsedStageBalanceData["minEnemyRegeonCooltime"].AsInt;
        _stageBalanceData._maxCP = parsedStageBalanceData["maxCP"].AsFloat;
        _stageBalanceData._hitCP = parsedStageBalanceData["hitCP"].AsFloat;
        _stageBalanceData._justGuardAttackDamage = parsedStageBalanceData["justGuardAttackDamage"].AsInt;

        // Every split's clearScore is copied into scoreSplitList, in file order, for the wave
        // matching below.
        JSONNode parsedSplit = data["StageGoldMonster"];
        List<int> scoreSplitList = new List<int>();

        for (int i = 0; i < parsedSplit.Count; i++)
        {
            StageGoldMonster goldMonster = new StageGoldMonster();
            goldMonster._clearScore = parsedSplit[i]["clearScore"].AsInt;
            goldMonster._stageSplit = (string)parsedSplit[i]["stageSplit"];
            scoreSplitList.Add(goldMonster._clearScore);
            _stageSplit.Add(goldMonster);
        }

        JSONNode parsedStageData = data["StageLevelData"];
        int pos = 0;
        for (int i = 0; i < parsedStageData.Count; i++)
        {
            JSONNode parsedStage = parsedStageData[i];

            StageData stageData = new StageData();
            stageData._name = (string)parsedStage["name"];
            stageData._clearScore = parsedStage["clearScore"].AsInt;
            stageData._attackCP = parsedStage["attackCP"].AsFloat;
            stageData._secondCP = parsedStage["secondCP"].AsFloat;
            stageData._enemyHpMult = parsedStage["enemyHpMult"].AsFloat;
            stageData._enemyRegenCoolTime = parsedStage["enemyRegenCooltime"].AsFloat;
            stageData._stagePoolData = new List<StagePoolData>();
            // Marks stage i as a wave boundary when its clearScore equals the next unmatched split
            // score. This relies on splits being listed in the same order as stages. For example,
            // with splits [100, 300] and stage scores [50, 100, 200, 300], _stageWaveCount becomes
            // [1, 3].
            if (stageData._clearScore == scoreSplitList[pos])
            {
                _stageWaveCount.Add(i);
                pos++;
            }

            // Each pool entry names an enemy type with its spawn ratio and the CP gained for a
            // kill in this stage.
            JSONNode parsedPool = parsedStage["enemyPoolData"];

            for (int j = 0; j < parsedPool.Count; j++)
            {
                StagePoolData poolData = new StagePoolData();
                poolData._key = (string)parsedPool[j]["type"];
                poolData._ratio = parsedPool[j]["ratio"].AsFloat;
                poolData._killCP = parsedPool[j]["killCP"].AsFloat;

                stageData._stagePoolData.Add(poolData);
            }
            _stageData.Add(stageData);
        }
    }
    /// <summary>
    /// For each key that enemy parsing collected, reads the matching array under "Sequence" into an
    /// EnemySeqData. Sequences whose names no enemy uses are never read.
    /// </summary>
    public void RequestEenemySeqData(WWW www = null)
    {
        ShowProgress.text = "LOADING EnemyData";

        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_enemyseqDataAsset.text);

        JSONNode parsedSequences = data["Sequence"];

        for (int i = 0; i < _seqKey.Count; i++)
        {
            EnemySeqData enemyseqData = new EnemySeqData();
            enemyseqData._seq = new List<Sequence>();

            // A key that is missing from the file gives a node with Count 0, which stores an empty
            // sequence list for that key.
            JSONNode parsedEnemySeqDatas = parsedSequences[_seqKey[i]];

            for (int j = 0; j < parsedEnemySeqDatas.Count; j++)
            {
                Sequence seq = new Sequence();
                seq._stateName = (string)parsedEnemySeqDatas[j]["stateName"];
                seq._stateTime = parsedEnemySeqDatas[j]["stateTime"].AsFloat;
                seq._seqSplit = parsedEnemySeqDatas[j]["seqSplit"].AsBool;
                seq._stateTime_range = parsedEnemySeqDatas[j]["stateTimeRange"].AsFloat;
                enemyseqData._seq.Add(seq);
            }
            _enemySeqData.Add(_seqKey[i], enemyseqData);
        }
    }
    /// <summary>
    /// Parses the per-level upgrade amounts with their passive unlocks, then the price tables. The
    /// progress label is set only after the input has been parsed.
    /// </summary>
    public void RequestUpgradeData(WWW www = null)
    {
        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_upgradeDataAsset.text);

        ShowProgress.text = "LOADING UpgradeData";

        JSONNode parsedUpgradeData = data["UpgradeData"];

        for (int i = 0; i < parsedUpgradeData.Count; i++)
        {
            JSONNode parsedLevelData = parsedUpgradeData[i];
            UpgradeData upgrade = new UpgradeData();
            upgrade._data = new Upgrade();
            upgrade._data._increaseAmount = parsedLevelData["increaseAmount"].AsFloat;

            JSONNode parsedPassiveData = parsedLevelData["skillUnlock"];
            upgrade._data._skillUnlock = new List<Passive>();
            for (int j = 0; j < parsedPassiveData.Count; j++)
            {
                Passive passive = new Passive();
                passive._passive = (string)parsedPassiveData[j]["passive"];
                passive._unlockLevel = parsedPassiveData[j]["unlockLevel"].AsInt;
                upgrade._data._skillUnlock.Add(passive);
            }
            _upgradeData.Add(upgrade);
        }

        string[] upgradePriceName = new string[]{ "DamageUpgrade", "SpeedUpgrade", "DefenceUpgrade" };
        // Each element is an array of prices indexed by the current level. CheckCoinUseable reads
        // _upgradePrice[(int)E.Upgrade.X]._data[level], so the order of the arrays must match
        // E.Upgrade.
        JSONNode parsedUpgradePrice = data["UpgradePrice"];

        for (int i = 0; i < parsedUpgradePrice.Count; i++)
        {
            JSONNode parsedPriceData = parsedUpgradePrice[i];

            UpgradePrice upgradePrice = new UpgradePrice();            
            upgradePrice._data = new List<int>();

            for (int j = 0; j < parsedPriceData.Count; j++)
            {
                upgradePrice._data.Add(parsedPriceData[j].AsInt);
            }

            _upgradePrice.Add(upgradePrice);
        }
    }
    /// <summary>
    /// Builds WeaponData in file order, so a weapon's list index is also its slot in
    /// GLManager.itemDataTableList, as used by GetItemData. Store-bought weapons are also
    /// registered in _inAppWeaponData.
    /// </summary>
    public void RequestWeaponData(WWW www = null)
    {
        ShowProgress.text = "LOADING WeaponData";

        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_weaponDataAsset.text);

        JSONNode parsedWeaponData = data["SPWeaponData"];

        for (int i = 0; i < parsedWeaponData.Count; i++)
        {
            WeaponData weaponData = new WeaponData();

            weaponData._id = (string)parsedWeaponData[i]["id"];
            weaponData._assetName = (string)parsedWeaponData[i]["shopImg"];
            weaponData._name = (string)parsedWeaponData[i]["name"];
            weaponData._desc = (string)parsedWeaponData[i]["desc"];
            // Shifts the file's 1-based hitEffect to a 0-based index. A value of 1 becomes 0, and
            // a missing value becomes -1.
            weaponData._hitEffect = parsedWeaponData[i]["hitEffect"].AsInt - 1;

            // The colour array is copied as is, with as many components as the file gives.
            JSONNode rgbValueTmp = parsedWeaponData[i]["rarityColor"];
            weaponData._rgb = new float[rgbValueTmp.Count];
            for (int j = 0; j < rgbValueTmp.Count; j++)
            {
                weaponData._rgb[j] = rgbValueTmp[j].AsFloat;
            }

            weaponData._damage = parsedWeaponData[i]["damage"].AsFloat;

            // An unlockType outside the four cases leaves _type at its default, and no price or
            // code is stored.
            switch ((string)parsedWeaponData[i]["unlockType"])
            {
                case "GOLD":
                    weaponData._type = E.UNLOCKTYPE.GOLD;
                    weaponData._unlockGoldPrice = parsedWeaponData[i]["unlockPrice"].AsInt;
                    break;
                case "IAP":
                    weaponData._type = E.UNLOCKTYPE.IAP;
                    weaponData._unlockIAPCode = (string)parsedWeaponData[i]["iapCode"];
                    weaponData._unlockid = (string)parsedWeaponData[i]["unlockPrice"];
                    InAppItem inAppTemp = new InAppItem();
                    // The stored index is the weapon's position i. RestoreCloud and RestoreItem
                    // pass it to GetItemData and SetItemData. A repeated store code makes Add
                    // throw.
                    inAppTemp.index = i;
                    inAppTemp.SKU = weaponData._unlockIAPCode;
                    _inAppWeaponData.Add(weaponData._unlockIAPCode, inAppTemp);
                    break;
                case "PACKAGE":
                    weaponData._type = E.UNLOCKTYPE.PACKAGE;
                    weaponData._unlockIAPCode = (string)parsedWeaponData[i]["iapCode"];
                    InAppItem inPackTemp = new InAppItem();
                    inPackTemp.index = i;
                    inPackTemp.SKU = weaponData._unlockIAPCode;
                    _inAppWeaponData.Add(weaponData._unlockIAPCode, inPackTemp);
                    break;
                case "FREE":
                    weaponData._type = E.UNLOCKTYPE.FREE;
                    break;
            }

            weaponData._passive = new List<string>();
            JSONNode parsedPassiveData = parsedWeaponData[i]["passive"];
            for (int j = 0; j < parsedPassiveData.Count; j++)
            {
                weaponData._passive.Add((string)parsedPassiveData[j]);
            }

            _weaponData.Add(weaponData);
        }
    }
    /// <summary>
    /// Parses costumes like weapons. Only PACKAGE costumes go into _inAppWeaponData, with an index
    /// into _costumeData that GetCostumeData offsets by 7.
    /// </summary>
    public void RequestCostumeData(WWW www = null)
    {
        ShowProgress.text = "LOADING CostumeData";
        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_costumeDataAsset.text);

        JSONNode parsedCostumeData = data["CostumeData"];

        for (int i = 0; i < parsedCostumeData.Count; i++)
        {
            CostumeData costumeData = new CostumeData();

            costumeData._id = (string)parsedCostumeData[i]["id"];
            costumeData._name = (string)parsedCostumeData[i]["name"];
            costumeData._desc = (string)parsedCostumeData[i]["desc"];

            JSONNode rgbValueTmp = parsedCostumeData[i]["rarityColor"];
            costumeData._rgb = new float[rgbValueTmp.Count];
            for (int j = 0; j < rgbValueTmp.Count; j++)
                costumeData._rgb[j] = rgbValueTmp[j].AsFloat;


            // Costumes use "COIN" where weapons use "GOLD". An unknown string leaves the type and
            // the price at their defaults.
            switch ((string)parsedCostumeData[i]["unlockType"])
            {
                case "COIN":
                    costumeData._type = E.COSTUMETYPE.COIN;
                    costumeData._unlockPrice = parsedCostumeData[i]["unlockPrice"].AsInt;
                    break;
                // IAP costumes keep their store code but are not added to _inAppWeaponData, so
                // RestoreCloud and RestoreItem cannot look them up.
                case "IAP":
                    costumeData._type = E.COSTUMETYPE.IAP;
                    costumeData._unlockIAPCode = (string)parsedCostumeData[i]["iapCode"];
                    break;
                case "PACKAGE":
                    costumeData._type = E.COSTUMETYPE.PACKAGE;
                    costumeData._unlockIAPCode = (string)parsedCostumeData[i]["iapCode"];

                    // This shares the dictionary with weapon codes, so a costume package code that
                    // equals a weapon code makes Add throw.
                    InAppItem inPackTemp = new InAppItem();
                    inPackTemp.index = i;
                    inPackTemp.SKU = costumeData._unlockIAPCode;
                    _inAppWeaponData.Add(costumeData._unlockIAPCode, inPackTemp);

                    break;
                case "FREE":
                    costumeData._type = E.COSTUMETYPE.FREE;
                    break;
            }

            costumeData._passive = new List<string>();

            JSONNode parsedPassiveData = parsedCostumeData[i]["passive"];
            for (int j = 0; j < parsedPassiveData.Count; j++)
            {
                costumeData._passive.Add((string)parsedPassiveData[j]);
            }

            _costumeData.Add(costumeData);
        }
    }
                
    /// <summary>
    /// Builds PassiveData keyed by "id". GetPassiveData looks entries up by that key.
    /// </summary>
    public void RequestPassiveSkillData(WWW www = null)
    {
        ShowProgress.text = "LOADING PassiveSkillData";

        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_passiveSkillDataAsset.text);

        JSONNode parsedPassiveData = data["PassiveSkillData"];

        for (int i = 0; i < parsedPassiveData.Count; i++)
        {
            PassiveData passiveData = new PassiveData();

            passiveData._id = (string)parsedPassiveData[i]["id"];
            // _index comes from "iconIndex" and _icon comes from the "Index" field. These are two
            // different JSON keys.
            passiveData._index = parsedPassiveData[i]["iconIndex"].AsInt;
            passiveData._icon = (string)parsedPassiveData[i]["Index"];
            passiveData._name = (string)parsedPassiveData[i]["name"];
            passiveData._desc = (string)parsedPassiveData[i]["desc"];
            passiveData._amount = parsedPassiveData[i]["value"].AsFloat;
            // UtilFuncs turns the type string into the passive type value.
            passiveData._type = UtilFuncs.GetPassiveType((string)parsedPassiveData[i]["type"]);

            _passiveData.Add(passiveData._id, passiveData);
        }
    }
    /// <summary>
    /// Reads five fixed arrays in order and stores them under integer keys 0 to 4. A missing array
    /// stores an empty list.
    /// </summary>
    public void RequestTalkData(WWW www = null)
    {
        ShowProgress.text = "LOADING TalkData";

        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_talkDataAsset.text);

        string[] importKey = new string[] { "Talk_BattleStart", "Talk_Battle", "Talk_BattleDie", "Talk_BattleSkillShot","Talk_Title" };
        for (int i = 0; i < importKey.Length; i++)
        {
            JSONNode parsedTalkData = data[importKey[i]];
            List<string> talkDatas = new List<string>();
            for (int j = 0; j < parsedTalkData.Count; j++)
            {
                talkDatas.Add((string)parsedTalkData[j]);
            }
            _talkData.Add(i, talkDatas);
        }
    }
    /// <summary>
    /// CSVReader returns the grid as [column, row]. Row 0 is treated as a header and skipped. Each
    /// later row supplies seven columns: index, name, description, type, success count, reward type
    /// and reward.
    /// </summary>
    public void RequestAchievemantData(WWW www = null)
    {
        ShowProgress.text = "LOADING ArchievemantData";

        string[,] data;
        if (!_buildLocal)
            data = CSVReader.SplitCsvGrid(www.text);
        else
            data = CSVReader.SplitCsvGrid(_achieveDataAsset.text);

        int columns = data.GetUpperBound(0);
        // rows holds the upper bound of the row dimension, and the loop stops before that index.
        int rows = data.GetUpperBound(1);

        for (int j = 1; j < rows; j++)
        {
            AchievemantData achieveData = new AchievemantData();
            // Convert.ToInt32 throws on text that is not a number, which stops the loader at that
            // row.
            achieveData._index = System.Convert.ToInt32(data[0, j]);
            achieveData._name = data[1, j];
            achieveData._desc = data[2, j];
            achieveData._achievetype = UtilFuncs.GetAchieveType(data[3, j]);
            achieveData._succesCount = System.Convert.ToInt32(data[4, j]);
            achieveData._rewardType = UtilFuncs.GetRewardType(data[5, j]);
            achieveData._reward = System.Convert.ToInt32(data[6, j]);
            _achieveData.Add(achieveData);
        }
    }

    /// <summary>
    /// Uses the same seven-column CSV layout as RequestAchievemantData, but fills
    /// _dailyAchieveData.
    /// </summary>
    public void RequestDailyAchievemantData(WWW www = null)
    {
        ShowProgress.text = "LOADING DailyAchievemantData";
        string[,] data;
        if (!_buildLocal)
            data = CSVReader.SplitCsvGrid(www.text);
        else
            data = CSVReader.SplitCsvGrid(_dailyAchieveDataAsset.text);

        int columns = data.GetUpperBound(0);
        int rows = data.GetUpperBound(1);

        for (int j = 1; j < rows; j++)
        {
            AchievemantData achieveData = new AchievemantData();
            achieveData._index = System.Convert.ToInt32(data[0, j]);
            achieveData._name = data[1, j];
            achieveData._desc = data[2, j];
            achieveData._achievetype = UtilFuncs.GetAchieveType(data[3, j]);
            achieveData._succesCount = System.Convert.ToInt32(data[4, j]);
            achieveData._rewardType = UtilFuncs.GetRewardType(data[5, j]);
            achieveData._reward = System.Convert.ToInt32(data[6, j]);
            _dailyAchieveData.Add(achieveData);
        }
    }
    /// <summary>
    /// Copies scalar settings and several per-level integer lists from the "GameSettings" object.
    /// Array fields that are missing leave their lists empty.
    /// </summary>
    public void RequestGameSettings(WWW www = null)
    {
        ShowProgress.text = "LOADING GameSetting";

        JSONNode data;
        if (!_buildLocal)
            data = JSON.Parse(www.text);
        else
            data = JSON.Parse(_gameSettingDataAsset.text);

        JSONNode parsedGameSettingsData = data["GameSettings"];

        _gameSettings._adCoolTimeSec_result = parsedGameSettingsData["adCoolTimeSec_result"].AsInt;
        _gameSettings._stageJumpMax = parsedGameSettingsData["stageJumpMax"].AsInt;
        // stageJumpPrice is rebuilt as a fresh list, so it holds only this file's values.
        _gameSettings._stageJumpPrice = new List<int>();
        JSONNode parsedStageJumpPriceData = parsedGameSettingsData["stageJumpPrice"];

        for (int i = 0; i < parsedStageJumpPriceData.Count; i++)
        {
            _gameSettings._stageJumpPrice.Add(parsedStageJumpPriceData[i].AsInt);
        }
        _gameSettings._stopMotionTime = parsedGameSettingsData["stopMotionTime"].AsFloat;
        _gameSettings._playerGuardDmgRate = parsedGameSettingsData["playerGuardDmgRate"].AsFloat;
        _gameSettings._enemyGuardDmgRate = parsedGameSettingsData["enemyGuardDmgRate"].AsFloat;
        _gameSettings._playerHitInvincibleTime = parsedGameSettingsData["playerHitInvincibleTime"].AsFloat;
        _gameSettings._enemyWaitAfterPlayerHit = parsedGameSettingsData["enemyWaitAfterPlayerHit"].AsFloat;
        _gameSettings._justGuardStopMotionTime = parsedGameSettingsData["justGuardStopMotionTime"].AsFloat;
        _gameSettings._goldMonsterAppearRate = parsedGameSettingsData["goldMonsterAppearRate"].AsInt;
        _gameSettings._adRatebuff = parsedGameSettingsData["adRate_buff"].AsInt;
        _gameSettings._adRateGoldDouble = parsedGameSettingsData["adRate_goldDouble"].AsInt;
        _gameSettings._counterHelperDuration = parsedGameSettingsData["counterHelperDuration"].AsInt;

        // New lists are created first, so each call replaces earlier values instead of appending
        // to them.
        _gameSettings._secretHp = new List<int>();
        _gameSettings._secretReviveSec = new List<int>();
        _gameSettings._ghostReviveSec = new List<int>();
        _gameSettings._hellfireHP = new List<int>();
        _gameSettings._hellfireHPSecRegen = new List<int>();
        _gameSettings._hellfireReviveSec = new List<int>();

        JSONNode parsedSecretHp = parsedGameSettingsData["secret_hp"];
        JSONNode parsedSecretReviveSec = parsedGameSettingsData["secret_reviveSec"];
        JSONNode parsedGhostReviveSec = parsedGameSettingsData["ghost_reviveSec"];
        // The hellfire lists are filled from the "flamewall_*" JSON keys.
        JSONNode parsedHellfireHP = parsedGameSettingsData["flamewall_hp"];
        JSONNode parsedHellfireHPSecRegen = parsedGameSettingsData["flamewall_hpSecRegen"];
        JSONNode parsedHellfireReviveSec = parsedGameSettingsData["flamewall_reviveSec"];

        for (int i = 0; i < parsedSecretHp.Count; i++)
        {
            _gameSettings._secretHp.Add(parsedSecretHp[i].AsInt);
        }

        for (int i = 0; i < parsedSecretReviveSec.Count; i++)
        {
            _gameSettings._secretReviveSec.Add(parsedSecretReviveSec[i].AsInt);
        }

        for (int i = 0; i < parsedGhostReviveSec.Count; i++)
        {
            _gameSettings._ghostReviveSec.Add(parsedGhostReviveSec[i].AsInt);
        }

        for (int i = 0; i < parsedHellfireHP.Count; i++)
        {
            _gameSettings._hellfireHP.Add(parsedHellfireHP[i].AsInt);
        }

        for (int i = 0; i < parsedHellfireHPSecRegen.Count; i++)
        {
            _gameSettings._hellfireHPSecRegen.Add(parsedHellfireHPSecRegen[i].AsInt);
        }

        for (int i = 0; i < parsedHellfireReviveSec.Count; i++)
        {
            _gameSettings._hellfireReviveSec.Add(parsedHellfireReviveSec[i].AsInt);
        }

        _gameSettings._adsShieldCount = parsedGameSettingsData["ad_shieldCount"].AsInt;
        _gameSettings._stageJumpPriceMult = parsedGameSettingsData["stageJumpPriceMult"].AsFloat;
        _gameSettings._finalBossID = (string)parsedGameSettingsData["finalBossID"];
        _gameSettings._energybeamDmgMult = parsedGameSettingsData["energybeamDmgMult"].AsFloat;
    }
    #endregion

    #region EnemySequenceDataMethod
    /// <summary>
    /// Adds key to _seqKey only if no existing entry compares equal through string.Compare, so each
    /// sequence name is kept once. The empty-list branch gives the same result as the search would.
    /// </summary>
    public void AddEnemySeqKey(string key)
    {
        bool alreadyExist = false;
        if (_seqKey.Count == 0)
        {
            _seqKey.Add(key);
        }
        else
        {
            for (int i = 0; i < _seqKey.Count; i++)
            {
                if (string.Compare(_seqKey[i], key) == 0)
                {
                    alreadyExist = true;
                    break;
                }
            }
            if (alreadyExist == false)
            {
                _seqKey.Add(key);
            }
        }
    }
    /// <summary>
    /// Throws KeyNotFoundException when no sequence was loaded for key.
    /// </summary>
    public List<Sequence> GetEnemySeqData(string key)
    {
        return _enemySeqData[key]._seq;
    }
    #endregion

    #region PassiveData
    /// <summary>
    /// Throws KeyNotFoundException for an unknown passive id.
    /// </summary>
    public PassiveData GetPassiveData(string key)
    {
        return _passiveData[key];
    }
    #endregion

    #region GameLogicMethod
    /// <summary>
    /// Values are saved as strings, and SaveData is called on every write.
    /// </summary>
    private void SetBestScore(int bestScore)
    {
        GLManager.saveDataTableList[0]["saveValue"] = string.Empty + bestScore;
        GLManager.SaveData();
        // Reads the score back through the property, so the reported value is the one just stored.
        TrackingManager.SetUserLevel(Instance._highScore);
    }
    /// <summary>
    /// Convert.ToInt32 parses the stored string, and a non-numeric value throws.
    /// </summary>
    private int GetBestScore()
    {
        int bestScore = System.Convert.ToInt32(GLManager.saveDataTableList[0]["saveValue"]);
        return bestScore;
    }
    /// <summary>
    /// Coin is save slot 1. The _coin setter wraps this call and adds the notification refresh.
    /// </summary>
    private void SetCoin(int coin)
    {
        GLManager.saveDataTableList[1]["saveValue"] = string.Empty + coin;        
        GLManager.SaveData();
    }

    private int GetCoin()
    {
        int coin = System.Convert.ToInt32(GLManager.saveDataTableList[1]["saveValue"]);
        return coin;
    }


    //a코인
    private void SetACoin(int coin)
    {
        // The a-coin lives in costume table slot 0 and is persisted with SaveCostumeData,
        // separately from the main save data.
        GLManager.costumeDataTableList[0]["saveValue"] = string.Empty + coin;        
        GLManager.SaveCostumeData();
    }

    private int GetACoin()
    {
        int coin = System.Convert.ToInt32(GLManager.costumeDataTableList[0]["saveValue"]);
        return coin;
    }

    /// <summary>
    /// index 0, 1 and 2 map to save slots 2, 3 and 4. There is no range check, so other indexes
    /// reach whatever slot lies at 2 + index.
    /// </summary>
    private void SetUpgrade(int index, int value)
    {
        GLManager.saveDataTableList[2+index]["saveValue"] = string.Empty + value;
        GLManager.SaveData();
    }

    private int GetUpgrade(int index)
    {
        int upgradeLv = System.Convert.ToInt32(GLManager.saveDataTableList[2 + index]["saveValue"]);
        return upgradeLv;
    }

    /// <summary>
    /// The equipped item ID is stored in save slot 5.
    /// </summary>
    private int GetUserItemID()
    {
        int userItemID = System.Convert.ToInt32(GLManager.saveDataTableList[5]["saveValue"]);
        return userItemID;
    }

    private void SetUserItemID(int ID)
    {
        GLManager.saveDataTableList[5]["saveValue"] = string.Empty + ID;
        GLManager.SaveData();
    }

    /// <summary>
    /// The costume ID is stored in costume table slot 1.
    /// </summary>
    private int GetUserCostumeID()
    {
        int userCostumeID = System.Convert.ToInt32(GLManager.costumeDataTableList[1]["saveValue"]);
        return userCostumeID;
    }

    private void SetUserCostumeID(int ID)
    {
        GLManager.costumeDataTableList[1]["saveValue"] = string.Empty + ID;
        GLManager.SaveCostumeData();
    }
    #endregion

    #region UnlockDataMethod
    /// <summary>
    /// The enum overload casts to int and indexes the achievement table directly.
    /// </summary>
    public void SetUserAchieveProgress(E.ACHIEVEMANT index, int value)
    {
        GLManager.achievemantTableList[(int)index]["saveValue"] = string.Empty + value;
        GLManager.SaveAchieveData();
    }
    public void SetUserAchieveProgress(int index, int value)
    {
        GLManager.achievemantTableList[index]["saveValue"] = string.Empty + value;
        GLManager.SaveAchieveData();
    }
    public int GetUserAchieveProgress(E.ACHIEVEMANT index)
    {
        // Unlike the int overload below, this one lets any conversion or index error propagate.
        int progressValue = System.Convert.ToInt32(GLManager.achievemantTableList[(int)index]["saveValue"]);
        return progressValue;
    }
    /// <summary>
    /// Any failure while indexing or converting is caught and reported as 0, so a missing or
    /// malformed entry reads as no progress.
    /// </summary>
    public int GetUserAchieveProgress(int index)
    {
        int progressValue;
        try
        {
            progressValue = System.Convert.ToInt32(GLManager.achievemantTableList[index]["saveValue"]);
        }
        catch
        {
            progressValue = 0;
        }
        return progressValue;
    }

    /// <summary>
    /// Success flags are stored from achievement table index 21 onward, so ID 0 uses index 21. The
    /// flag is true only when the stored text is exactly "On".
    /// </summary>
    public bool GetAchieveSuccess(int ID)
    {
        string succesState = string.Empty;
        succesState = (string)GLManager.achievemantTableList[21 + ID]["saveValue"];
        return succesState == "On" ? true : false;
    }

    public void SetAchieveSuccess(int ID, bool value)
    {
        GLManager.achievemantTableList[21 + ID]["saveValue"] = (value) ? "On" : "Off";
        GLManager.SaveAchieveData();
    }

    /// <summary>
    /// Uses the same index 21 + ID as the success flag, but reads the separate "saveState" field.
    /// </summary>
    public bool GetRewardState(int ID)
    {
        string succesState = string.Empty;
        succesState = (string)GLManager.achievemantTableList[21 + ID]["saveState"];
        return succesState == "On" ? true : false;
    }

    public void SetRewardState(int ID, bool value)
    {
        GLManager.achievemantTableList[21 + ID]["saveState"] = (value) ? "On" : "Off";
        GLManager.SaveAchieveData();
    }

    /// <summary>
    /// In-memory copy of the bless flag. Start loads it, and the package_bless branches set it
    /// together with SetDoubleState.
    /// </summary>
    public bool _DoubleState;

    /// <summary>
    /// Stored in the saveState field of achievement table entry 2 as "On" or "Off".
    /// </summary>
    public void SetDoubleState(bool value)
    {
        GLManager.achievemantTableList[2]["saveState"] = (value) ? "On" : "Off";
        GLManager.SaveAchieveData();
    }
    public bool GetDoubleState()
    {
        string doubleState = string.Empty;
        doubleState = (string)GLManager.achievemantTableList[2]["saveState"];
        return doubleState == "On" ? true : false;
    }
    #endregion

    #region UserLanguageMethod
    /// <summary>
    /// KOREAN maps to "ko_KR", and every other language falls back to "en_US".
    /// </summary>
    private void SetLanguageKey(LC_LANGUAGE language)
    {
        switch (language)
        {
            case LC_LANGUAGE.KOREAN:
                languageKey = "ko_KR";
                break;
            case LC_LANGUAGE.ENGLISH:
                languageKey = "en_US";
                break;
            default:
                languageKey = "en_US";
                break;
        }
    }
    #endregion
    
    /// <summary>
    /// The volume is written as text and read back with Convert.ToSingle. Both conversions use the
    /// current culture.
    /// </summary>
    private void SetBGMVolume(float value)
    {
        GLManager.saveDataTableList[6]["saveValue"] = string.Empty + value;
        GLManager.SaveData();
    }

    private float GetBGMVolume()
    {
        float volume = System.Convert.ToSingle(GLManager.saveDataTableList[6]["saveValue"]);
        return volume;
    }

    private void SetSFXVolume(float value)
    {
        GLManager.saveDataTableList[7]["saveValue"] = string.Empty + value;
        GLManager.SaveData();
    }

    private float GetSFXVolume()
    {
        float volume = System.Convert.ToSingle(GLManager.saveDataTableList[7]["saveValue"]);
        return volume;
    }


    //인앱검 얻기
    public bool GetItemData(int ID)
    {
        string itemState = string.Empty;
        // Returns true when the weapon's slot holds "Off". SetItemData(ID, true) writes "Off", so
        // a flag written through SetItemData reads back unchanged.
        itemState = (string)GLManager.itemDataTableList[ID]["saveValue"];
        return itemState == "Off" ? true : false;
    }

    //코스튬 얻기
    public bool GetCostumeData(int ID)
    {
        string itemState = string.Empty;
        // Costume flags start at costume table index 7, so costume 0 is slot 7. The "Off" test
        // works as it does in GetItemData.
        itemState = (string)GLManager.costumeDataTableList[7+ID]["saveValue"];
        return itemState == "Off" ? true : false;
    }

    //인앱검 지급
    public void SetItemData(int ID, bool value)
    {
        // true is stored as "Off" and false as "On", which mirrors the test in GetItemData.
        GLManager.itemDataTableList[ID]["saveValue"] = (value) ? "Off" : "On";
        GLManager.SaveItemData();
    }

    //코스튬 지급
    public void SetCostumeData(int ID, bool value)
    {
        // Writes the costume slot at 7 + ID with the same inverted "Off"/"On" encoding as
        // SetItemData.
        GLManager.costumeDataTableList[7 + ID]["saveValue"] = (value) ? "Off" : "On";
        GLManager.SaveCostumeData();
    }  

    /// <summary>
    /// Grants a restored purchase for a known store code and returns true only when something
    /// changed. The SKU must be present in _inAppWeaponData, otherwise the indexer throws. For the
    /// package codes the PlayerPrefs marker is written whether or not anything is granted, and any
    /// other SKU returns false.
    /// </summary>
    public bool RestoreCloud(string SKU)
    {
        switch (SKU)
        {
            case "wep_uq_6":
            case "wep_le_3":
            case "wep_le_10":
                if (GetItemData(_inAppWeaponData[SKU].index))
                {
                    SetItemData(_inAppWeaponData[SKU].index, false);
                    // For single weapons, the marker is set only when the flag actually changes.
                    PlayerPrefs.SetInt(SKU, 1);
                    return true;
                }
                break;
            case "package_wep":
                if (GetItemData(_inAppWeaponData[SKU].index))
                {
                    // This goes through the _coin setter, which saves and may refresh the
                    // notification flags before the item flag is flipped.
                    _coin += 3000;
                    PlayerPrefs.SetInt(SKU, 1);
                    SetItemData(_inAppWeaponData[SKU].index, false);
                    return true;
                }
                else
                {
                    PlayerPrefs.SetInt(SKU, 1);
                }
                break;
            case "package_wing":
                if (GetCostumeData(_inAppWeaponData[SKU].index))
                {
                    _coin += 5000;
                    SetCostumeData(_inAppWeaponData[SKU].index, false);
                    PlayerPrefs.SetInt(SKU, 1);
                    return true;
                }
                else
                {
                    PlayerPrefs.SetInt(SKU, 1);
                }
                break;
            case "package_bless":
                // Uses the cached _DoubleState, not the saved state, to decide whether the bless
                // package still needs granting.
                if (!_DoubleState)
                {
                    _coin += 10000;
                    SetDoubleState(true);
                    _DoubleState = true;
                    PlayerPrefs.SetInt(SKU, 1);
                    return true;
                }
                else
                {
                    PlayerPrefs.SetInt(SKU, 1);
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Does the same granting as RestoreCloud but returns nothing. For the three single weapons it
    /// writes no PlayerPrefs marker, and for the packages it writes a marker only when it grants.
    /// </summary>
    public void RestoreItem(string SKU)
    {
        switch (SKU)
        {
            case "wep_uq_6":
                if (GetItemData(_inAppWeaponData[SKU].index))
                {
                    SetItemData(_inAppWeaponData[SKU].index, false);
                }
                break;
            case "wep_le_3":
                if (GetItemData(_inAppWeaponData[SKU].index))
                {
                    SetItemData(_inAppWeaponData[SKU].index, false);
                }
                break;
            case "wep_le_10":
                if (GetItemData(_inAppWeaponData[SKU].index))
                {
                    SetItemData(_inAppWeaponData[SKU].index, false);
                }
                break;
            case "package_wep":
                if (GetItemData(_inAppWeaponData[SKU].index))
                {
                    _coin += 3000;
                    PlayerPrefs.SetInt(SKU, 1);
                    SetItemData(_inAppWeaponData[SKU].index, false);
                }
                break;
            case "package_wing":
                if (GetCostumeData(_inAppWeaponData[SKU].index))
                {
                    _coin += 5000;
                    SetCostumeData(_inAppWeaponData[SKU].index, false);
                    PlayerPrefs.SetInt(SKU, 1);
                }
                break;
            case "package_bless":
                if (!_DoubleState)
                {
                    _coin += 10000;
                    SetDoubleState(true);
                    _DoubleState = true;
                    PlayerPrefs.SetInt(SKU, 1);
                }
                break;
        }
    }

    /// <summary>
    /// Decides whether to show the special popup, based on the play-count achievement and how many
    /// times the popup has been shown. When it returns true, it records the current play count as
    /// the new baseline.
    /// </summary>
    public bool GetStateToShownPopup()
    {
        int playCnt = GetUserAchieveProgress(E.ACHIEVEMANT.PLAYCOUNT);
        int lastPlayCnt = PlayerPrefs.GetInt("SpecialPopupLastPlayCount", 0);
        int popupCount = GetCountShownSpecialPopup;
        Debug.Log(playCnt+ " " + lastPlayCnt + " " + popupCount);
        // The gap after the last showing grows from 3 plays to 8, then 12, then 14. Case 3 does
        // not raise the count, so from then on the popup repeats every 14 plays. Starting from
        // zero, it shows at plays 3, 11, 23, 37, 51 and so on. A count above 3 never shows it.
        switch (popupCount)
        {
            case 0:
                if (playCnt >= 3)
                {
                    GetCountShownSpecialPopup = 1;
                    PlayerPrefs.SetInt("SpecialPopupLastPlayCount", playCnt);
                    return true;
                }
                break;
            case 1:
                if (playCnt >= lastPlayCnt + 8)
                {
                    GetCountShownSpecialPopup = 1;
                    PlayerPrefs.SetInt("SpecialPopupLastPlayCount", playCnt);
                    return true;
                }
                break;
            case 2:
                if (playCnt >= lastPlayCnt + 12)
                {
                    GetCountShownSpecialPopup = 1;
                    PlayerPrefs.SetInt("SpecialPopupLastPlayCount", playCnt);
                    return true;
                }
                break;
            case 3:
                if (playCnt >= lastPlayCnt + 14)
                {
                    PlayerPrefs.SetInt("SpecialPopupLastPlayCount", playCnt);
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// The setter adds the assigned value to the stored count instead of replacing it, so
    /// GetCountShownSpecialPopup = 1 increases the count by one.
    /// </summary>
    public int GetCountShownSpecialPopup
    {
        get
        {
            int count = PlayerPrefs.GetInt("SpecialPopupCount", 0);
            return count;
        }
        set
        {
            int count = PlayerPrefs.GetInt("SpecialPopupCount", 0);
            count += value;
            PlayerPrefs.SetInt("SpecialPopupCount", count);
        }
    }
    /// <summary>
    /// Raises eventOnCoinChangeValue when it has subscribers and does nothing otherwise.
    /// </summary>
    public void CheckaCoinUseable()
    {
        if (eventOnCoinChangeValue != null)
        {
            eventOnCoinChangeValue();
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// Recomputes the two flags from the current coin total. _GunNotiState becomes true if any
    /// coin-priced weapon is affordable. _StatsNotiState reflects the upgrade checks in the order
    /// attack, defence, speed. The event is raised when a stat upgrade is affordable and also at
    /// the end.
    /// </summary>
    public void CheckCoinUseable()
    {
        _GunNotiState = false;

        // Starts at index 1, so weapon 0 is never considered. A weapon is considered only if
        // GetItemData(i) is true and it is not IAP or PACKAGE. The first one whose price is at
        // most _coin sets the flag and stops the loop.
        for (int i = 1; i < _weaponData.Count; i++)
        {
            if (!GetItemData(i))
            {
                _GunNotiState = false;
            }
            else if (_weaponData[i]._type == E.UNLOCKTYPE.IAP || _weaponData[i]._type == E.UNLOCKTYPE.PACKAGE)
            {
                _GunNotiState = false;
            }
            else
            {
                if (_weaponData[i]._unlockGoldPrice <= _coin)
                {
                    _GunNotiState = true;
                    break;
                }
                else
                {
                    _GunNotiState = false;
                }
            }
        }

        // Level 15 or higher skips the price lookup. Below that, the level indexes the price list
        // directly. An affordable attack upgrade sets the flag and returns right away, so defence
        // and speed are then not checked.
        if (PlayerAtkLv >= 15)
        {
            _StatsNotiState = false;
        }
        else if (_coin >= _upgradePrice[(int)E.Upgrade.Attack]._data[PlayerAtkLv])
        {
            _StatsNotiState = true;
            if (eventOnCoinChangeValue != null)
            {
                eventOnCoinChangeValue();
                return;
            }
            else
            {
                return;
            }
        }
        else
        {
            _StatsNotiState = false;
        }
        // Defence is checked only when attack was capped or too expensive. Each branch overwrites
        // _StatsNotiState, and when it is affordable the method ends here.
        if (PlayerDefLv >= 15)
        {
            _StatsNotiState = false;
        }
        else if (_coin >= _upgradePrice[(int)E.Upgrade.Defence]._data[PlayerDefLv])
        {
            _StatsNotiState = true;
            if (eventOnCoinChangeValue != null)
            {
                eventOnCoinChangeValue();
                return;
            }
            else
            {
                return;
            }
        }
        else
        {
            _StatsNotiState = false;
        }
            // The speed check runs last. When speed is affordable and the event has subscribers,
            // the event is raised here and again below. When there are no subscribers, the method
            // returns early.
            if (PlayerSpeedLv >= 15)
            {
                _StatsNotiState = false;
            }
            else if (_coin >= _upgradePrice[(int)E.Upgrade.AttackSpeed]._data[PlayerSpeedLv])
            {
                _StatsNotiState = true;
                if (eventOnCoinChangeValue != null)
                {
                    eventOnCoinChangeValue();
                }
                else
                {
                    return;
                }
            }
            else
            {
                _StatsNotiState = false;
            }
            // Reached when no upgrade returned early, so subscribers are notified after every full
            // recomputation.
            if (eventOnCoinChangeValue != null)
            {
                eventOnCoinChangeValue();
            }
            else
            {
                return;
            }
    }
    /// <summary>
    /// Returns the index of the first stage whose clear score is above score, or -1 when score
    /// meets or passes every stage. With clear scores [100, 300, 600], a score of 250 gives 1 and a
    /// score of 600 gives -1.
    /// </summary>
    public int GetStage(int score)
    {
        return _stageData.FindIndex(stage => stage._clearScore > score);
    }
}
