/*
 * Drives the in-game HUD and menus. It covers the coin counter, the shop and achievement
 * notification badges, the skill bullet gauge, the skip-mode effects, damage popups, the
 * stage-name and dialogue banners, and a step-by-step tutorial. Awake caches Canvas components
 * from the tutorial buttons. Start subscribes to coin and achievement events, which OnDestroy
 * removes again, and sets the first costume badge and coin text. Tutorial progress is held in
 * _tutorialSeq, and buttons are raised or blocked by moving Canvases between the "TopUI" and "UI"
 * sorting layers. Most timed steps run as coroutines, and many are started by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Bit flags passed to TutorialBtnBlockOn. ETUTOBLOCK_ALL is 1|2|4 = 7, the three flags
    /// combined. TutorialBtnBlockOn tests each bit against the E.TUTORIALBLOCK values.
    /// </summary>
    private const int ETUTOBLOCK_ATTACK = 1;
    private const int ETUTOBLOCK_SHIELD = 2;
    private const int ETUTOBLOCK_SKILL = 4;
    private const int ETUTOBLOCK_ALL = 7;

    public SkillGaugeController _skillGaugeController = null;

    /// <summary>
    /// One indicator per skill bullet, indexed from 0. DisplaySkillGauge hides the slots at or
    /// above the current count, and EventSKillOn shows them again. _bulletEffectCount is indexed
    /// the same way.
    /// </summary>
    public GameObject[] _bulletCount = null;
    public GameObject[] _bulletEffectCount = null;

    public GameObject _upgradeController = null;
    public ShopController _upgrade = null;
    public AchievemantController _achievement = null;
    public GameResultManager _resultMgr = null;
    public GamePauseManager _pauseMgr = null;
    public TextBoxManager _textBoxMgr = null;
    public DisplayDamageManager _displayDmgMgr = null;
    public Animator _skillBtnAnim = null;
    public Image _skillDisableBtnImg;
    public Image _skillableBtnImg;
    public Image _skillDisableBulletImg;

    public DamagedScreenEffect _dsEffect = null;
    public GameObject _gaugeWarning = null;

    public Image _skipEffectBG = null;
    public ParticleSystem _skipPlayerParticle = null;
    public ParticleSystem _skipPlayerParticleBack = null;

    /// <summary>
    /// Pools of hit effects reused round-robin by SkipAttackEffect and SkipAttackEffectSmall. Each
    /// pool has its own cursor, which wraps to 0 after the last element.
    /// </summary>
    public GameObject[] _skipAttackObj = null;
    public GameObject[] _skipAttackObjSmall = null;
    private int _skipattackeffectOrder = 0;
    private int _skipattackeffectOrderSmall = 0;

    public ParticleSystem _attackBtnEffect = null;
    public ParticleSystem _attackBtnEffect1 = null;
    public GameObject _attackBtnCircle = null;
    public ParticleSystem _attackEffectTutorial = null;
    public GameObject _attackBtnCircleTutorial = null;
    /// <summary>
    /// Latch that makes a normal attack press emit particles once. OnAttackBtnOn sets it and
    /// OnAttackBtnOff clears it.
    /// </summary>
    private bool isAttack = false;

    public SkipMinimapController _skipController = null;

    public Text _displayCoin = null;
    public Animator _coinAnim = null;

    // 튜토리얼 UI
    public int _tutorialSeq = -1;
    /// <summary>
    /// Count of successful just-guard counters in the tutorial. It is shown through
    /// TEXT_TUTO_JUSTGUARD, and reaching 3 in AddTutorialCounterCount ends the counter step.
    /// </summary>
    private int _tutorialCounterCount;
    /// <summary>
    /// Blocking canvases, one per button. TutorialBtnBlockOn switches each one between the "TopUI"
    /// and "UI" sorting layers.
    /// </summary>
    public Canvas _tutorialAttackBtnBlock = null;
    public Canvas _tutorialShieldBtnBlock = null;
    public Canvas _tutorialSkillBtnBlock = null;
    public Text[] _tutorialText = null;
    public GameObject _tutorialBG = null;
    /// <summary>
    /// Tutorial arrows and highlights, addressed by fixed indices 0 through 7 in the methods below,
    /// so the array needs at least eight elements.
    /// </summary>
    public GameObject[] _tutorialArrow = null;
    public Text _tutorialSkillBulletCount = null;
    public Animator _tutorialSkillBulletCountAnim = null;
    public GameObject _tutorialSheildBtn = null;
    public GameObject _tutorialAttackBtn = null;
    public GameObject _tutorialSkillBtn = null;
    public GameObject _tutorialSkillBulletBtn = null;
    public Text _tutorialEndText = null;
    public RectTransform _tutorialEndTextImg = null;
    public Image _tutorialShieldTiming = null;
    public Image _tutorialShiledTimingJust = null;
    /// <summary>
    /// Filled in Awake from the tutorial button objects. Setting one of these to "TopUI" lifts that
    /// button above the tutorial background. OnAttackBtnOn also reads _attackBtnCanvas's layer to
    /// tell whether the tutorial is highlighting the attack button.
    /// </summary>
    private Canvas _attackBtnCanvas = null;
    private Canvas _shieldBtnCanvas = null;
    private Canvas _skillBtnCanvas = null;
    private Canvas _skillBulletCanvas = null;
    public GameObject _tutorialOKEffect = null;
    public Text _tutorialDialogue = null;
    public Animator _tutorialDialogueAnim = null;
    public GameObject _tutorialDialogueObject = null;

    // Notification
    public GameObject _stageChangeWall = null;
    /// <summary>
    /// Each notification is a pair of objects, a badge and its "On" counterpart, and the methods
    /// below always toggle both together.
    /// </summary>
    public GameObject _showNoti = null;
    public GameObject _showNotiWeapon = null;
    public GameObject _showNotiOnWeapon = null;
    public GameObject _showNotiStats = null;
    public GameObject _showNotiOnStats = null;
    public GameObject _showNotiCostume = null;
    public GameObject _showNotiOnCostume = null;
    public GameObject _showNotiDAchive = null;
    public GameObject _showNotiOnAchieve = null;
    public GameObject _showNotiOnDAchieve = null;
    public GameObject _showNotiAchieve = null;

    // StageName
    public Image _displayStageNameBG = null;
    public Image _displayStageNameImg = null;
    public Text _displayStageNameName = null;
    public Text _displayStageNameSub = null;
    /// <summary>
    /// Indexed by the stage value computed in DisplayStageName: 0 to 3, or E.STAGENAMEIMG.END for
    /// the last wave.
    /// </summary>
    public Sprite[] _displayStageImgs = null;
    public GameObject _dialoguePlayer = null;
    public Text _dialoguePlayerText = null;
    public GameObject _dialogueBoss = null;
    public Text _dialogueBossText = null;
    public GameObject _blackBG = null;
    public Image _whiteBG = null;
    public GameObject _scoreObject = null;

    void OnDestroy()
    {
        // Removes the four handlers that Start added. DataManager.Instance and _achievement must
        // still be reachable when this object is destroyed.
        GameManager.OnCoinChanged -= DisplayCoin;
        DataManager.Instance.eventOnCoinChangeValue -= ShowNoti;
        _achievement.OnAchieveShowNotiDelegate -= CheckAchieve;
        _achievement.OnCheckDailyAchieveDelegate -= CheckDAchieve;
    }

    void Awake()
    {
        // Runs before Start. GetComponent yields null if a button has no Canvas, and every later
        // sortingLayerName assignment on that field would then fail.
        _attackBtnCanvas = _tutorialAttackBtn.gameObject.GetComponent<Canvas>();
        _shieldBtnCanvas = _tutorialSheildBtn.gameObject.GetComponent<Canvas>();
        _skillBtnCanvas = _tutorialSkillBtn.gameObject.GetComponent<Canvas>();
        _skillBulletCanvas = _tutorialSkillBulletBtn.gameObject.GetComponent<Canvas>();
    }

    //Use this for initialization
    void Start()
    {
        // Subscriptions are undone in OnDestroy. The coin-value event re-runs ShowNoti, so the
        // badges follow the coin total.
        GameManager.OnCoinChanged += DisplayCoin;
        DataManager.Instance.eventOnCoinChangeValue += ShowNoti;
        _achievement.OnAchieveShowNotiDelegate += CheckAchieve;
        _achievement.OnCheckDailyAchieveDelegate += CheckDAchieve;

        //코스튬 노티 체크.. shop 로딩 시점을 잡지 못해서 여기서 처리
        for (int j = 1; j < DataManager.Instance._costumeData.Count - 1; j++)
        {
            // The scan covers indices 1 through Count-2 and skips package entries. For an entry
            // where GetCostumeData(j) is true, an affordable price (_unlockPrice <= _aCoin) turns
            // both badges on and ends the loop. An unaffordable one turns them off and the scan
            // goes on. If no entry passes GetCostumeData, the badges keep their scene state.
            if (DataManager.Instance._costumeData[j]._type == E.COSTUMETYPE.PACKAGE)
            {
                continue;
            }
            if (DataManager.Instance.GetCostumeData(j))
            {
                if (DataManager.Instance._costumeData[j]._unlockPrice <= DataManager.Instance._aCoin)
                {
                    _showNotiOnCostume.SetActive(true);
                    _showNotiCostume.SetActive(true);
                    break;
                }
                else
                {
                    _showNotiOnCostume.SetActive(false);
                    _showNotiCostume.SetActive(false);
                }
            }
        }

        // 코인 처리
        DisplayCoin();
    }

    /// <summary>
    /// Handler for DataManager's coin-value event. It mirrors the gun and stats notification flags
    /// into their badges and refreshes the weapon display through SetWeaponDeem. Then it repeats
    /// the costume badge scan.
    /// </summary>
    public void ShowNoti()
    {
        if (DataManager.Instance._GunNotiState)
        {
            _showNotiWeapon.SetActive(true);
            _showNotiOnWeapon.SetActive(true);
        }
        else
        {
            _showNotiWeapon.SetActive(false);
            _showNotiOnWeapon.SetActive(false);
        }

        if (DataManager.Instance._StatsNotiState)
        {
            _showNotiStats.SetActive(true);
            _showNotiOnStats.SetActive(true);
        }
        else
        {
            _showNotiStats.SetActive(false);
            _showNotiOnStats.SetActive(false);
        }

        _upgrade.SetWeaponDeem();

        // 코스튬 노티
        for (int j = 1; j < DataManager.Instance._costumeData.Count - 1; j++)
        {
            Debug.Log(string.Format("{0}     {1}", DataManager.Instance._costumeData[j]._unlockPrice, DataManager.Instance._aCoin));
            if (DataManager.Instance.GetCostumeData(j))
            {
                // Unlike the scan in Start, this package check comes after GetCostumeData and
                // clears the badges before continuing. A later affordable entry can still turn
                // them back on.
                if (DataManager.Instance._costumeData[j]._type == E.COSTUMETYPE.PACKAGE)
                {
                     _showNotiOnCostume.SetActive(false);
                    _showNotiCostume.SetActive(false);
                    continue;
                }
                if (DataManager.Instance._costumeData[j]._unlockPrice <= DataManager.Instance._aCoin)
                {
                    _showNotiOnCostume.SetActive(true);
                    _showNotiCostume.SetActive(true);
                    break;
                }
                else
                {
                    _showNotiOnCostume.SetActive(false);
                    _showNotiCostume.SetActive(false); 
                }
            }
        }
    }

    public void DisplayCoin()
    {
        // Reads GameManager's current coin, not the value saved in DataManager. "ScoreUp" replays
        // on every call, including the first call from Start.
        _displayCoin.text = string.Format("{0}", GameManager.Instance._currentCoin);
        _coinAnim.Play("ScoreUp");
    }

    public void CheckAchieve(bool state)
    {
        // The state passed by the achievement controller drives both badge objects directly.
        // CheckDAchieve does the same for the daily pair.
        _showNoti.SetActive(state);
        _showNotiOnAchieve.SetActive(state);
    }

    public void CheckDAchieve(bool state)
    {
        _showNotiDAchive.SetActive(state);
        _showNotiOnDAchieve.SetActive(state);
    }

    public void DisplaySkillGauge(int count, int reloadCount)
    {
        // Only hides slots and never re-enables lower ones; EventSKillOn is what activates them.
        // For example, count 2 with 5 slots hides indices 2, 3 and 4.
        for (int i = 0; i < this._bulletCount.Length; i++)
        {
            if (i >= count)
            {
                this._bulletCount[i].SetActive(false);
            }
        }

        // With zero bullets, the disabled button and bullet images replace the active skill image.
        // Any other count shows the active image.
        if (count == 0)
        {
            _skillDisableBtnImg.gameObject.SetActive(true);
            _skillDisableBulletImg.gameObject.SetActive(true);
            _skillableBtnImg.gameObject.SetActive(false);
        }
        else
        {
            _skillDisableBtnImg.gameObject.SetActive(false);
            _skillDisableBulletImg.gameObject.SetActive(false);
            _skillableBtnImg.gameObject.SetActive(true);
        }

        this._skillGaugeController.SkillOn(count, reloadCount);
    }

    public void DisplayLoadedSkillBullet()
    {
        int count = GameManager.Instance.GetSkillLoadedCount();
        // The checks run in order, so count >= 1 is tested before count - 1 is used as an index.
        // Example: a loaded count of 3 checks _bulletCount[2] and, if that slot is inactive,
        // lights _bulletEffectCount[2].
        if (count <= _bulletEffectCount.Length && count >= 1 && !_bulletCount[count - 1].activeSelf)
        {
            this._bulletEffectCount[count - 1].SetActive(true);
        }
    }

    /***************************************
     * Skip 연출
     ***************************************/
    public void SkipEffectBGOffDirect()
    {
        // Hides the background at once without a fade. SkipEffectBGActive(false) is the faded
        // version.
        _skipEffectBG.gameObject.SetActive(false);
    }

    public void SkipEffectBGActive(bool flag)
    {
        if (flag)
        {
            // Fades the alpha to 1 over 1 second. The false branch fades to 0 over the same
            // second, and SkipEffectBGOff deactivates the object only after that second so the
            // fade-out is visible.
            this._skipEffectBG.gameObject.SetActive(flag);
            StartCoroutine(UtilFuncs.ImageFadeTo(_skipEffectBG, 1f, 1f));
            _skipPlayerParticle.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(UtilFuncs.ImageFadeTo(_skipEffectBG, 0f, 1f));
            StartCoroutine("SkipEffectBGOff");
            _skipPlayerParticle.gameObject.SetActive(false);
        }
    }

    IEnumerator SkipEffectBGOff()
    {
        yield return new WaitForSeconds(1f);
        this._skipEffectBG.gameObject.SetActive(false);
    }

    public void SkipAttackEffect()
    {
        // The object is deactivated first so it is enabled again even if it was still active from
        // an earlier hit. It is then moved to a random x between -4.5 and 0, keeping its z.
        _skipAttackObj[_skipattackeffectOrder].SetActive(false);
        Transform objTrans = _skipAttackObj[_skipattackeffectOrder].transform;
        float randomPosX = UnityEngine.Random.Range(-4.5f, 0f);
        float randomPosY = UnityEngine.Random.Range(0.5f, -2f);
        objTrans.position = new Vector3(randomPosX, randomPosY, _skipAttackObj[_skipattackeffectOrder].transform.position.z);
        // Post-increment advances the cursor. With 4 objects, using index 3 leaves the cursor at
        // 4, which the check below resets to 0.
        _skipAttackObj[_skipattackeffectOrder++].SetActive(true);

        if (_skipattackeffectOrder >= _skipAttackObj.Length)
        {
            _skipattackeffectOrder = 0;
        }
    }

    public void SkipAttackEffectSmall()
    {
        _skipAttackObjSmall[_skipattackeffectOrderSmall].SetActive(false);
        Transform objTrans = _skipAttackObjSmall[_skipattackeffectOrderSmall].transform;
        float randomPosX = UnityEngine.Random.Range(-4.5f, 0f);
        float randomPosY = UnityEngine.Random.Range(0.5f, -2f);
        objTrans.position = new Vector3(randomPosX, randomPosY, _skipAttackObjSmall[_skipattackeffectOrderSmall].transform.position.z);
        _skipAttackObjSmall[_skipattackeffectOrderSmall++].SetActive(true);

        if (_skipattackeffectOrderSmall >= _skipAttackObjSmall.Length)
        {
            _skipattackeffectOrderSmall = 0;
        }
    }

    public void EventSKillOn(int index)
    {
        // Shows the slot only when index >= loadedCount - 1. For example, with 3 loaded, indices 2
        // and up are activated and indices 0 and 1 are ignored.
        if (index >= GameManager.Instance.GetSkillLoadedCount() - 1)
        {
            this._bulletCount[index].SetActive(true);
        }
    }

    public void InitSkillGauge(int count)
    {
        this._skillGaugeController.InitGauge(count);
    }

    public void LoadTextBox(int key)
    {
        // Every non-player line restarts the 8-second PlayerTalk timer, so the player speaks 8
        // seconds after the most recent other line. The player line itself does not restart the
        // timer, so the chain stops there.
        if (key != (int)E.TALKTYPE.PLAYER)
        {
            StopCoroutine("PlayerTalk");
            StartCoroutine("PlayerTalk");
        }

        int index = 0;
        switch (key)
        {
            case (int)E.TALKTYPE.PLAYER:
                // Integer Random.Range excludes its maximum. The picks are player 0-2, monster
                // 0-1, elise 0-2, tutorial 0-2 and boss 0-4; any other key uses index 0.
                // _talkData[key] must hold that many entries.
                index = UnityEngine.Random.Range(0, 3);
                break;
            case (int)E.TALKTYPE.MONSTER:
                index = UnityEngine.Random.Range(0, 2);
                break;
            case (int)E.TALKTYPE.ELISE:
                index = UnityEngine.Random.Range(0, 3);
                break;
            case (int)E.TALKTYPE.TUTORIAL:
                index = UnityEngine.Random.Range(0, 3);
                break;
            case (int)E.TALKTYPE.BOSS:
                index = UnityEngine.Random.Range(0, 5);
                break;
            default:
                break;
        }

        _textBoxMgr.gameObject.SetActive(true);
        _textBoxMgr.InitTextBox(DataManager.Instance._talkData[key][index]);
    }

    IEnumerator PlayerTalk()
    {
        yield return new WaitForSeconds(8f);
        LoadTextBox((int)E.TALKTYPE.PLAYER);
    }

    //업적
    public void OnAchievementOpen()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _achievement.gameObject.SetActive(true);
    }

    public void OnAchievementClose()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        _achievement.gameObject.SetActive(false);
    }

    //스탯상점
    public void OnUpgradeStatsShopOpen()
    {
        // Opening the stats shop clears the weapon tutorial notice. The costume and gun shops
        // clear the shop tutorial notice instead.
        if (_resultMgr._tutorialWeaponNotice.activeSelf)
        {
            _resultMgr._tutorialWeaponNotice.SetActive(false);
        }
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgrade.gameObject.SetActive(true);
        _upgrade._upgrade = E.SHOP.STATS;
    }

    //코스튬상점
    public void OnUpgradeCostumeShopOpen()
    {
        if (_resultMgr._tutorialShopNotice.activeSelf)
        {
            _resultMgr._tutorialShopNotice.SetActive(false);
        }
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgrade.gameObject.SetActive(true);
        _upgrade._upgrade = E.SHOP.COSTUME;
    }

    //건상점
    public void OnUpgradeGunShopOpen()
    {
        if (_resultMgr._tutorialShopNotice.activeSelf)
        {
            _resultMgr._tutorialShopNotice.SetActive(false);
        }
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgrade.gameObject.SetActive(true);
        _upgrade._upgrade = E.SHOP.GUN;
    }

    public void OnShopClose()
    {
        // Only plays the cancel sound; it does not deactivate _upgrade.
        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
    }

    public void ShowResult(int score, int coin, bool coinAd = false)
    {
        // The camera resets immediately. The result panel appears 0.1 seconds later through
        // ShowResultDelay.
        GameManager.Instance.CameraPosSetOrigin();

        StartCoroutine(ShowResultDelay(score, coin, coinAd));
    }

    IEnumerator ShowResultDelay(int score, int coin, bool coinAd = false)
    {
        yield return new WaitForSeconds(0.1f);
        _resultMgr.gameObject.SetActive(true);
        // DisplayResult waits until the end of the frame in which the panel was activated.
        yield return new WaitForEndOfFrame();
        _resultMgr.DisplayResult(score, coin, coinAd);
    }

    public bool IsGameResultActive()
    {
        // activeSelf reads the object's own flag, not whether its parents are active.
        return _resultMgr.gameObject.activeSelf;
    }

    public void ShowResult(bool flag)
    {
        // Toggles the pause panel (_pauseMgr), not the result panel.
        _pauseMgr.gameObject.SetActive(flag);
    }

    public void DamagedScreenEffect()
    {
        _dsEffect.Damaged();
    }

    public void GaugeWarning(bool flag)
    {
        _gaugeWarning.SetActive(flag);
    }

    //업그레이드 상점 열기
    public void OpenUpgrade(bool flag)
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _upgradeController.SetActive(flag);
    }

    //데미지 뷰 출력기 호출
    public void DisplayDmg(int damage, bool playerDamage, Vector2 pos, bool isCritical = false)
    {
        // Damage, block and miss popups are all forwarded to DisplayDamageManager with the given
        // screen position.
        this._displayDmgMgr.DisplayDmg(damage, playerDamage, pos, isCritical);
    }

    public void DisplayBlock(Vector2 pos)
    {
        this._displayDmgMgr.DisplayBlock(pos);
    }

    public void DisplayMiss(Vector2 pos)
    {
        this._displayDmgMgr.DisplayMiss(pos);
    }

    public void OnAttackBtnOn()
    {
        // A "TopUI" layer on the attack button canvas means the tutorial is highlighting it, set
        // by TutorialAttackEventOn. In that case the tutorial effect plays on every press.
        if (_attackBtnCanvas.sortingLayerName.CompareTo("TopUI") == 0)
        {
            _attackEffectTutorial.Play();
            _attackBtnCircleTutorial.SetActive(true);
        }
        else if (isAttack == false)
        {
            // Emits 1 and 3 particles once per press. Later calls are ignored until OnAttackBtnOff
            // clears isAttack.
            _attackBtnEffect.Emit(1);
            _attackBtnEffect1.Emit(3);
            _attackBtnCircle.SetActive(true);
            isAttack = true;
        }
    }

    public void OnAttackBtnOff()
    {
        isAttack = false;
        _attackBtnCircle.SetActive(false);

        if (_attackBtnCircleTutorial.activeSelf)
        {
            _attackBtnCircleTutorial.SetActive(false);
        }
    }

    public void ActiveSkip(CallbackDelegate callback)
    {
        _skipController.gameObject.SetActive(true);
        // The callback is passed to SkipMinimapController.Init after the controller is activated.
        _skipController.Init(callback);
    }

    IEnumerator TutorailAttackGo()
    {
        // Waits 2 seconds, then highlights the attack button. TutorailShieldGo does the same for
        // the shield button.
        yield return new WaitForSeconds(2f);
        TutorialAttackEventOn();
    }

    IEnumerator TutorailShieldGo()
    {
        yield return new WaitForSeconds(2f);
        TutorialSheildEventOn();
    }

    public void ShowTutorialDialogue(string key, bool isNotice = false)
    {
        // Shows the dialogue object and its text only if they are hidden, so repeated calls just
        // swap the text.
        if (!_tutorialDialogueObject.activeSelf)
        {
            _tutorialDialogueObject.SetActive(true);
            _tutorialDialogue.gameObject.SetActive(true);
        }

        _tutorialDialogue.text = LocalTextData.GetLocalText(key, DataManager.Instance._languageKey);
        if (isNotice)
        {
            // Playing with normalized time 0 on layer -1 restarts the "Notice" or "Start" clip
            // even if it is already playing.
            _tutorialDialogueAnim.Play("Notice", -1, 0f);
        }
        else
        {
            _tutorialDialogueAnim.Play("Start", -1, 0f);
        }
    }

    // 튜토리얼 Block 부분
    public void TutorialBtnBlockDisable()
    {
        // The three block canvases are hidden, and then the attack and shield blocks are still set
        // to "TopUI". A layer set on an inactive canvas stays in place for when it is shown again.
        _tutorialAttackBtnBlock.gameObject.SetActive(false);
        _tutorialShieldBtnBlock.gameObject.SetActive(false);
        _tutorialSkillBtnBlock.gameObject.SetActive(false);
        TutorialBtnBlockOn((int)E.TUTORIALBLOCK.TB_ATTACK | (int)E.TUTORIALBLOCK.TB_SHIELD);
    }

    public void TutorialBtnBlockOn(int value)
    {
        // Every call sets all three block layers, so it replaces the earlier state. Example:
        // TB_SHIELD | TB_SKILL lowers the attack block to "UI" and raises the shield and skill
        // blocks to "TopUI".
        if ((value & (int)E.TUTORIALBLOCK.TB_ATTACK) == (int)E.TUTORIALBLOCK.TB_ATTACK)
        {
            this._tutorialAttackBtnBlock.sortingLayerName = "TopUI";
        }
        else
        {
            this._tutorialAttackBtnBlock.sortingLayerName = "UI";
        }

        if ((value & (int)E.TUTORIALBLOCK.TB_SHIELD) == (int)E.TUTORIALBLOCK.TB_SHIELD)
        {
            this._tutorialShieldBtnBlock.sortingLayerName = "TopUI";
        }
        else
        {
            this._tutorialShieldBtnBlock.sortingLayerName = "UI";
        }

        if ((value & (int)E.TUTORIALBLOCK.TB_SKILL) == (int)E.TUTORIALBLOCK.TB_SKILL)
        {
            this._tutorialSkillBtnBlock.sortingLayerName = "TopUI";
        }
        else
        {
            this._tutorialSkillBtnBlock.sortingLayerName = "UI";
        }
    }

    public void TutorialStart()
    {
        // Starts the tutorial at step 0 with the attack button highlighted and any leftover OK
        // effect hidden.
        _tutorialOKEffect.SetActive(false);
        TutorialAttackEventOn();
        _tutorialSeq = 0;
    }

    public void SetTutorialOff(int order)
    {
        // Acts only when order equals _tutorialSeq, so a repeated or out-of-order call does
        // nothing; for example, order 0 while at step 1 is ignored. Steps 0 to 3 each advance
        // _tutorialSeq by one, and order 4 changes nothing.
        if (order == 0 && _tutorialSeq == 0)
        {
            TutorialAttackEventOff();
            _tutorialSeq++;
        }
        else if (order == 1 && _tutorialSeq == 1)
        {
            TutorialSkillEventOff();
            TutorialOKEffect();
            _tutorialSeq++;
        }
        else if (order == 2 && _tutorialSeq == 2)
        {
            GameManager.Instance.TutorialEnemyAttack();
            TutorialSheildEventOff();
            _tutorialSeq++;
        }
        else if (order == 3 && _tutorialSeq == 3)
        {
            TutorialOKEffect();
            // Step 3 shows the OK effect. EnemyPreAttackForCounter then waits for it to hide and 3
            // more seconds before the enemy's pre-attack for the counter lesson.
            StartCoroutine("EnemyPreAttackForCounter");
            _tutorialSeq++;
        }
        else if (order == 4 && _tutorialSeq == 4)
        {
        }
    }

    IEnumerator EnemyPreAttackForCounter()
    {
        // IsTutorialOkEnd polls until the OK effect is hidden, which TutorialWait does after 3
        // seconds.
        yield return StartCoroutine("IsTutorialOkEnd");
        yield return new WaitForSeconds(3f);
        GameManager.Instance.TutorialAutoPreAttackForCounter();
    }

    IEnumerator TSeqAdd()
    {
        yield return StartCoroutine("IsTutorialOkEnd");
        GameManager.Instance.TutorialSeqAdd();
    }

    public void TutorialOKEffect()
    {
        // Shows the praise effect and dialogue. TutorialWait blocks all three buttons and hides
        // the effect after 3 seconds, which releases any coroutine waiting in IsTutorialOkEnd.
        _tutorialOKEffect.SetActive(true);
        ShowTutorialDialogue("TEXT_TUTO_TALK_GREAT");
        StartCoroutine("TutorialWait");
    }

    public IEnumerator TutorialWait()
    {
        // Uses the private flag ETUTOBLOCK_ALL (7), so every bit tested by TutorialBtnBlockOn that
        // falls within 1|2|4 is set.
        TutorialBtnBlockOn(ETUTOBLOCK_ALL);
        yield return new WaitForSeconds(3f);
        _tutorialOKEffect.SetActive(false);
    }

    public IEnumerator IsTutorialOkEnd()
    {
        // Checks once per frame and finishes immediately if the effect is already hidden.
        while (_tutorialOKEffect.activeSelf)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public void RefreshTutorialSkillBulletCount(int count)
    {
        // Produces text such as "HIT : 2/5", where 5 comes from GameManager.TutorialBulletCount.
        _tutorialSkillBulletCount.text = string.Format("HIT : {0}/{1}", count, GameManager.Instance.TutorialBulletCount());
        _tutorialSkillBulletCountAnim.SetTrigger("ScoreUp");
    }

    public void TutorialAttackEventOn()
    {
        _tutorialBG.SetActive(true);
        // Shield and skill are blocked. The attack button's own canvas goes to "TopUI" so it is
        // drawn above the tutorial background.
        TutorialBtnBlockOn((int)E.TUTORIALBLOCK.TB_SHIELD | (int)E.TUTORIALBLOCK.TB_SKILL);
        this._attackBtnCanvas.sortingLayerName = "TopUI";
        _tutorialArrow[0].gameObject.SetActive(true);
    }

    public void TutorialAttackEventOff()
    {
        _tutorialBG.SetActive(false);
        TutorialBtnBlockOn((int)E.TUTORIALBLOCK.TB_SHIELD | (int)E.TUTORIALBLOCK.TB_SKILL);
        // Disabling and re-enabling the Button component runs its disable and enable handling,
        // which clears any press in progress. The attack canvas stays on "TopUI" until TSkillOn
        // lowers it.
        Button btn = _tutorialAttackBtn.GetComponent<Button>();
        btn.enabled = false;
        btn.enabled = true;
        _tutorialArrow[2].gameObject.SetActive(true);
    }

    public void TutorialSheildEventOn()
    {
        // Ignored once the tutorial has moved past step 2, so a delayed call cannot re-highlight
        // the shield.
        if (_tutorialSeq > 2)
        {
            return;
        }
        TutorialBtnBlockOn((int)E.TUTORIALBLOCK.TB_ATTACK | (int)E.TUTORIALBLOCK.TB_SKILL);
        _tutorialBG.SetActive(true);
        this._shieldBtnCanvas.sortingLayerName = "TopUI";
        _tutorialArrow[1].gameObject.SetActive(true);
    }

    public void TutorialSheildEventOff()
    {
        _tutorialBG.SetActive(false);
        this._shieldBtnCanvas.sortingLayerName = "UI";
        // Both guard texts are formatted with a fixed 3. AddTutorialGuardCount later replaces that
        // number with GameManager's guard count.
        _tutorialText[0].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_TALK_GUARD3", DataManager.Instance._languageKey), 3);
        _tutorialText[1].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_TALK_GUARD3", DataManager.Instance._languageKey), 3);
        _tutorialArrow[4].gameObject.SetActive(true);
    }

    public void TutorialSkillEventOn()
    {
        StartCoroutine("TSkillOn");
    }

    IEnumerator TSkillOn()
    {
        ShowTutorialDialogue("TEXT_TUTO_TALK_SKILL1");

        // 이벤트 차단
        Button btn = _tutorialAttackBtn.GetComponent<Button>();
        // The button is disabled while its canvas drops to "UI" and then re-enabled, so it leaves
        // the highlighted layer without a pending press.
        btn.enabled = false;
        this._attackBtnCanvas.sortingLayerName = "UI";
        btn.enabled = true;

        TutorialBtnBlockOn(ETUTOBLOCK_ALL);

        // Every button stays blocked for 1 second. After that, only the skill button and its
        // bullet display are lifted to "TopUI", with attack and shield still blocked.
        yield return new WaitForSeconds(1f);
        
        TutorialBtnBlockOn((int)E.TUTORIALBLOCK.TB_ATTACK | (int)E.TUTORIALBLOCK.TB_SHIELD);
        _tutorialArrow[0].gameObject.SetActive(false);
        _tutorialSkillBulletCount.text = "TAP!";
        _tutorialBG.SetActive(true);
        this._skillBtnCanvas.sortingLayerName = "TopUI";
        this._skillBulletCanvas.sortingLayerName = "TopUI";
        _tutorialArrow[3].gameObject.SetActive(true);
    }

    public void TutorialSkillEventOff()
    {
        // All blocks are raised and the skill highlights removed. TGuardCountOn then handles the
        // move to the guard lesson.
        TutorialBtnBlockOn(ETUTOBLOCK_ALL);
        _tutorialBG.SetActive(false);
        this._skillBtnCanvas.sortingLayerName = "UI";
        this._skillBulletCanvas.sortingLayerName = "UI";
        _tutorialArrow[2].gameObject.SetActive(false);
        _tutorialArrow[3].gameObject.SetActive(false);
        StartCoroutine("TGuardCountOn");
    }

    IEnumerator TGuardCountOn()
    {
        StartCoroutine("TutorialOKEffect");
        yield return StartCoroutine("IsTutorialOkEnd");
        // After the wait, attack and skill stay blocked so only the shield can be used.
        // GameManager then starts the first guard sequence.
        TutorialBtnBlockOn((int)E.TUTORIALBLOCK.TB_ATTACK | (int)E.TUTORIALBLOCK.TB_SKILL);
        GameManager.Instance.PlayTutorialSeq1();
    }

    public void AddTutorialGuardCount()
    {
        // Updates the two guard texts only during step 3, using GameManager's running guard count.
        if (_tutorialSeq == 3)
        {
            _tutorialText[0].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_TALK_GUARD3", DataManager.Instance._languageKey), GameManager.Instance._nTutorialGuardCount);
            _tutorialText[1].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_TALK_GUARD3", DataManager.Instance._languageKey), GameManager.Instance._nTutorialGuardCount);
        }
    }

    public void TutorialCounterGo()
    {
        // Repeats the shield highlight from TutorialSheildEventOn but without the step guard.
        // TutorialCounterGoOff undoes it and hides arrow 1.
        TutorialBtnBlockOn((int)E.TUTORIALBLOCK.TB_ATTACK | (int)E.TUTORIALBLOCK.TB_SKILL);
        _tutorialBG.SetActive(true);
        this._shieldBtnCanvas.sortingLayerName = "TopUI";
    }

    public void TutorialCounterGoOff()
    {
        _tutorialBG.SetActive(false);
        this._shieldBtnCanvas.sortingLayerName = "UI";
        _tutorialArrow[1].gameObject.SetActive(false);
    }

    public void DisplayTutorialCounterCount()
    {
        _tutorialArrow[1].gameObject.SetActive(false);
        StartCoroutine("TCounterCountOn");
    }

    IEnumerator TCounterCountOn()
    {
        StartCoroutine("TutorialOKEffect");
        yield return StartCoroutine("IsTutorialOkEnd");
        // _isGuardBlock is set to true here, and TutorialTapNowActive sets it back to false when a
        // timing ring completes. The texts show the current _tutorialCounterCount, which is 0 at
        // first.
        GameManager.Instance._isGuardBlock = true;
        TutorialBtnBlockOn((int)E.TUTORIALBLOCK.TB_ATTACK | (int)E.TUTORIALBLOCK.TB_SKILL);
        ShowTutorialDialogue("TEXT_TUTO_TALK_JUSTGUARD1");
        yield return new WaitForSeconds(2.0f);
        ShowTutorialDialogue("TEXT_TUTO_TALK_JUSTGUARD2");
        _tutorialText[0].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_JUSTGUARD", DataManager.Instance._languageKey), _tutorialCounterCount);
        _tutorialText[1].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_JUSTGUARD", DataManager.Instance._languageKey), _tutorialCounterCount);
    }

    public void AddTutorialCounterCount()
    {
        if (_tutorialSeq > 3)
        {
            ShowTutorialDialogue("TEXT_TUTO_TALK_GREAT");
            // The += inside the format call increments before formatting, so a count of 0 is shown
            // as 1. The second text reuses the updated value.
            _tutorialText[0].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_JUSTGUARD", DataManager.Instance._languageKey), _tutorialCounterCount += 1);
            _tutorialText[1].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_JUSTGUARD", DataManager.Instance._languageKey), _tutorialCounterCount);
        }

        // This check runs on every call, separate from the step guard above. Reaching 3 hides the
        // counter arrows, advances _tutorialSeq and starts the super-counter explanation.
        if (_tutorialCounterCount >= 3)
        {
            _tutorialArrow[4].gameObject.SetActive(false);
            _tutorialArrow[5].gameObject.SetActive(false);
            _tutorialSeq++;
            StartCoroutine("ShowSuperCounterExplain");
        }
    }

    IEnumerator ShowSuperCounterExplain()
    {
        TutorialBtnBlockDisable();
        StartCoroutine("TutorialOKEffect");
        yield return StartCoroutine("IsTutorialOkEnd");
        _tutorialShieldTiming.gameObject.SetActive(false);
        _tutorialArrow[5].gameObject.SetActive(false);
        _tutorialShiledTimingJust.gameObject.SetActive(false);
        _tutorialText[2].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_SUPERGUARD", DataManager.Instance._languageKey), _tutorialCounterCount);
        _tutorialText[3].text = string.Format(LocalTextData.GetLocalText("TEXT_TUTO_TAPTOCONTINUE", DataManager.Instance._languageKey), _tutorialCounterCount);
        _tutorialArrow[7].gameObject.SetActive(true);
        // Setting timeScale to 0 freezes scaled time, including WaitForSeconds and Time.time. The
        // game stays paused until EventTutorialSuperCounterExplain sets it back to 1.
        Time.timeScale = 0f;
    }

    public void EventTutorialSuperCounterExplain()
    {
        _tutorialDialogueObject.gameObject.SetActive(false);
        // Time is resumed before TSeqAdd and DisableTutorialEndText start, because
        // DisableTutorialEndText waits with WaitForSeconds.
        Time.timeScale = 1f;
        _tutorialArrow[7].gameObject.SetActive(false);
        _tutorialArrow[6].gameObject.SetActive(true);
        _tutorialEndText.text = LocalTextData.GetLocalText("TEXT_TUTO_END", DataManager.Instance._languageKey);
        // Stores "Tutorial" = 1 in PlayerPrefs and reports completion before handing control back
        // with the game state set to PLAY.
        PlayerPrefs.SetInt("Tutorial", 1);
        TrackingManager.TrackTutorialComplete();
        GameManager.Instance._gameState = E.GAMESTATE.PLAY;
        StartCoroutine("TSeqAdd");
        StartCoroutine("DisableTutorialEndText");
    }

    IEnumerator DisableTutorialEndText()
    {
        // Waits for the end of the frame so the text's RectTransform reflects the new string. The
        // backing image is then sized to the text width plus 100, keeping its height; for example,
        // 320 becomes 420.
        yield return new WaitForEndOfFrame();
        RectTransform rt = _tutorialEndText.GetComponent<RectTransform>();
        _tutorialEndTextImg.sizeDelta = new Vector2(rt.rect.width + 100, _tutorialEndTextImg.sizeDelta.y);
        yield return new WaitForSeconds(1.5f);
        _tutorialArrow[6].gameObject.SetActive(false);
    }

    public void TutorialCounterTiming(bool flag)
    {
        // Only acts after step 3. true starts the shrinking timing ring, and false hides the ring,
        // the "just" image and arrow 5 at once.
        if (_tutorialSeq > 3)
        {
            if (flag)
            {
                StartCoroutine("TutorialTapNowActive");
            }
            else
            {
                _tutorialArrow[5].gameObject.SetActive(flag);
                _tutorialShieldTiming.gameObject.SetActive(flag);
                _tutorialShiledTimingJust.gameObject.SetActive(flag);
            }
        }
    }

    IEnumerator TutorialTapNowActive()
    {
        float time = 0.85f;
        float startTime = Time.time;
        _tutorialShieldTiming.gameObject.SetActive(true);
        RectTransform rect = _tutorialShieldTiming.GetComponent<RectTransform>();

        while (true)
        {
            // If the OK effect appears while the ring is running, the ring is hidden and the
            // "just" prompt below is never shown.
            if (_tutorialOKEffect.activeSelf)
            {
                _tutorialShieldTiming.gameObject.SetActive(false);
                yield break;
            }

            // Progress is elapsed scaled time divided by 0.85 seconds. At 0.425 seconds, nowT is
            // 0.5, giving a scale of 1.5 and alpha 0.5. Lerp clamps, so alpha reaches exactly 1
            // once 0.85 seconds have passed, and the loop ends.
            float nowT = (Time.time - startTime) / time;
            float newScale = Mathf.Lerp(2f, 1f, nowT);
            float newAlpha = Mathf.Lerp(0, 1f, nowT);

            rect.localScale = new Vector3(newScale, newScale, newScale);
            this._tutorialShieldTiming.color = new Color(1, 1, 1, newAlpha);
            if (newAlpha >= 1)
            {
                if (GameManager.Instance._isGuardBlock)
                {
                    GameManager.Instance._isGuardBlock = false;
                }
                break;
            }
            yield return new WaitForEndOfFrame();
        }

        _tutorialArrow[5].gameObject.SetActive(true);
        _tutorialShiledTimingJust.gameObject.SetActive(true);
    }

    // 스테이지 표시
    public void ShowWave()
    {
        // The wall starts at x 1750 and slides to 0 over 0.3 seconds. While it covers the screen,
        // the callback changes the background (argument -1) and slides the wall out to -1750 over
        // 0.15 seconds.
        _stageChangeWall.transform.position = new Vector2(1750, 0);
        CallbackDelegate displayWallDone = (value) =>
        {
            BackgroundChanger.Instance.ImageChange(-1);
            StartCoroutine(UtilFuncs.GameObjectMoveToLocal(_stageChangeWall, new Vector2(-1750, 0), 0.15f, null));
        };
        StartCoroutine(UtilFuncs.GameObjectMoveToLocal(_stageChangeWall, new Vector2(0, 0), 0.3f, displayWallDone));
    }

    public void DisplayStageName()
    {
        int stage = GameManager.Instance._gameWave;
        // Wave 0 keeps stage 0, the last wave (_stageSplit.Count - 1) maps to E.STAGENAMEIMG.END,
        // and any other wave uses wave % 4. For example, with 10 splits, wave 5 gives 1 and wave 9
        // gives END.
        if (stage > 0)
        {
            if (stage == DataManager.Instance._stageSplit.Count - 1)
            {
                stage = (int)E.STAGENAMEIMG.END;
            }
            else
            {
                stage %= 4;
            }
        }

        // Text keys use wave + 1, so wave 0 reads "TEXT_STAGE1_NAME".
        this._displayStageNameName.text = LocalTextData.GetLocalText(string.Format("TEXT_STAGE{0}_NAME", (GameManager.Instance._gameWave + 1)), DataManager.Instance._languageKey);
        this._displayStageNameSub.text = LocalTextData.GetLocalText("TEXT_STAGE_INFINITY", DataManager.Instance._languageKey); 
        
        switch (stage)
        {
            case 0:
                // Each color has alpha 0 so DisplayStageNameAnim can fade the name in.
                this._displayStageNameName.color = new Color(217f / 255, 219f / 255, 184f / 255, 0f);
                break;
            case 1:
                this._displayStageNameName.color = new Color(11f / 255, 195f / 255, 46f / 255, 0f);
                break;
            case 2:
                this._displayStageNameName.color = new Color(52f / 255, 139f / 255, 236f / 255, 0f);
                break;
            case 3:
                this._displayStageNameName.color = new Color(128f / 255, 59f / 255, 251f / 255, 0f);
                break;
            // wave % 4 is never 4, so this branch runs only when E.STAGENAMEIMG.END equals 4. Each
            // time it runs, it moves the name 13 units up from wherever it currently sits.
            case 4:
                this._displayStageNameName.gameObject.transform.position = new Vector3(_displayStageNameName.gameObject.transform.position.x, _displayStageNameName.gameObject.transform.position.y + 13f, _displayStageNameName.gameObject.transform.position.z);
                this._displayStageNameName.color = new Color(203f / 255, 0f / 255, 0f / 255, 0f);
                break;
            default:
                break;
        }

        // The stage value must be a valid index into _displayStageImgs. SetNativeSize resizes the
        // image to the new sprite.
        _displayStageNameImg.sprite = _displayStageImgs[stage];
        _displayStageNameImg.SetNativeSize();

        StartCoroutine("DisplayStageNameAnim");
    }

    IEnumerator DisplayStageNameAnim()
    {
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(UtilFuncs.ImageFadeTo(this._displayStageNameBG, 1f, 0.1f));
        yield return new WaitForSeconds(0.05f);
        yield return StartCoroutine(UtilFuncs.TextFadeTo(this._displayStageNameName, 1f, 0.25f));

        // Recomputes the same stage mapping as DisplayStageName so the subtitle fades in and out
        // only for the last wave.
        int stage = GameManager.Instance._gameWave;
        if (stage > 0)
        {
            if (stage == DataManager.Instance._stageSplit.Count - 1)
            {
                stage = (int)E.STAGENAMEIMG.END;
            }
            else
            {
                stage %= 4;
            }
        }

        if (stage == (int)E.STAGENAMEIMG.END)
        {
            yield return StartCoroutine(UtilFuncs.TextFadeTo(this._displayStageNameSub, 1f, 0.25f));
        }
        
        yield return StartCoroutine(UtilFuncs.ImageFadeTo(this._displayStageNameImg, 1f, 0.25f));
        
        yield return new WaitForSeconds(1f);

        if (stage == (int)E.STAGENAMEIMG.END)
        {
            yield return StartCoroutine(UtilFuncs.TextFadeTo(this._displayStageNameSub, 0f, 0.5f));
        }
        // The three fade-outs run together over 0.5 seconds. After 1 more second, the player's
        // wave dialogue follows.
        StartCoroutine(UtilFuncs.ImageFadeTo(this._displayStageNameBG, 0f, 0.5f));
        StartCoroutine(UtilFuncs.TextFadeTo(this._displayStageNameName, 0f, 0.5f));
        StartCoroutine(UtilFuncs.ImageFadeTo(this._displayStageNameImg, 0f, 0.5f));
        
        yield return new WaitForSeconds(1f);
        DialoguePlayer();
    }

    public void DialoguePlayer()
    {
        _dialoguePlayer.SetActive(true);
        // The key uses wave + 1. DialogueDisappear hides the bubble after 2 seconds; it is started
        // by name with the bubble as its argument.
        _dialoguePlayerText.text = LocalTextData.GetLocalText(string.Format("TEXT_DIALOGUE_PLAYER_{0}", (GameManager.Instance._gameWave + 1)), DataManager.Instance._languageKey);
        StartCoroutine("DialogueDisappear", _dialoguePlayer);
    }

    public void DialogueBoss()
    {
        _dialogueBoss.SetActive(true);
        _dialogueBossText.text = LocalTextData.GetLocalText(string.Format("TEXT_DIALOGUE_BOSS{0}", (GameManager.Instance._gameWave + 1)), DataManager.Instance._languageKey);
        StartCoroutine("DialogueDisappear", _dialogueBoss);
    }

    public void DialoguePlayerToEliseStone()
    {
        _dialoguePlayer.SetActive(true);
        _dialoguePlayerText.text = LocalTextData.GetLocalText("TEXT_DIALOGUE_PLAYER_ELISE", DataManager.Instance._languageKey);
        StartCoroutine("DialogueDisappear", _dialoguePlayer);
    }

    public void DialoguePlayerToLastBoss()
    {
        _dialogueBoss.SetActive(true);
        // This line is shown in the boss bubble, with the same 2-second auto-hide.
        _dialogueBossText.text = LocalTextData.GetLocalText("TEXT_DIALOGUE_PLAYER_BAAL", DataManager.Instance._languageKey);
        StartCoroutine("DialogueDisappear", _dialogueBoss);
    }

    IEnumerator DialogueDisappear(GameObject obj)
    {
        yield return new WaitForSeconds(2f);
        obj.SetActive(false);
    }

    public void FadeInPendantBlackBG()
    {
        // Hides the score while the black background is shown. FadeOutPendantBlackBG restores
        // both.
        _blackBG.SetActive(true);
        _scoreObject.SetActive(false);
    }

    public void FadeOutPendantBlackBG()
    {
        _blackBG.SetActive(false);
        _scoreObject.SetActive(true);
    }

    public void FadeInWhiteBG()
    {
        // Activates the white image and fades its alpha to 1 over 0.5 seconds.
        _whiteBG.gameObject.SetActive(true);
        StartCoroutine(UtilFuncs.ImageFadeTo(_whiteBG, 1f, 0.5f));
    }
}
