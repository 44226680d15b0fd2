using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using VoxelBusters.NativePlugins;
using ChartboostSDK;
using UnityEngine.Advertisements;

public class TitleManager : MonoBehaviour {

	public ShopController _shopController;

	public OptionController 	_optionController_ios;
	public OptionController 	_optionController_aos;

	public GameObject 	_achievemantControllerObject;
	public AchievemantController 	_achievemantController;

	public Text 		_bestScore;
	public GameObject 	_showNoti;
	public GameObject   _showNotiWeapon;
	public GameObject   _showNotiOnWeapon;
	public GameObject   _SHOWNotiStats;
	public GameObject   _showNotiOnStats;
    public GameObject   _showNotiCostume;
    public GameObject   _showNotiOnCostume;
    public GameObject   _showNotiDAchive;
    public GameObject   _showNotiOnAchieve;
    public GameObject   _showNotiOnDAchieve;

	public ParticleSystem _showBrireToCheats;

	public Text 		_coinText;
	public Text 		_aCoinText;

	public Sprite[] 	_socialIcon;
	public Sprite[]		_everyIcon;

	public Image 		_socialImage;
	public Image 		_everyImage;
	public Image 		_everyplayImage;
	public Image 		_achieveCoin;

	public Animator 	_everyplayFold;
	public Animator 	_socialFold;
	public GameObject   _uiCanvas;
	public CanvasGroup  _uiCanvasGroup;
	public CreditManager _creditCanvas;
	public Image 		_bgBlack;

	public SkipMinimapController _miniMap;

	public bool _everyplayFoldState
	{
		get 
		{
			return everyplayFoldState;
		}
		set
		{
			everyplayFoldState = value;

			if(!everyplayFoldState)
			{
				_everyplayFold.SetTrigger("Up");
			}
			else
			{
				_everyplayFold.SetTrigger("Down");
			}
		}
	}
	public bool _socialFoldState
	{
		get 
		{
			return socialFoldState;
		}
		set
		{
			socialFoldState = value;

			if(!socialFoldState)
			{
				_socialFold.SetTrigger("Up");
			}
			else
			{
				_socialFold.SetTrigger("Down");
			}
		}
	}

	public bool everyplayFoldState;
	public bool socialFoldState;
	bool _showNotice;

	void OnDestroy()
	{
		DataManager.Instance.eventOnCoinChangeValue -= CheckNoti;

		_achievemantController.OnAchieveShowNotiDelegate -= CheckAchieve;
		PopupManager.Instance.DefaultBackKeyDelegate -= OnExit;

        Chartboost.didCloseInterstitial -= CloseInhouseAD;
        Chartboost.didFailToLoadInterstitial -= FailToLoadInterstitial;

        _achievemantController.OnCheckDailyAchieveDelegate -= CheckDAchieve;
	}

    IEnumerator ShowInhouseAD()
    {
        yield return new WaitForSeconds(0.5f);

        #if UNITY_IOS
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        Chartboost.showRewardedVideo(CBLocation.Default);
        #elif UNITY_ANDROID
        Chartboost.showInterstitial(CBLocation.Default);
        #endif
    }

    void Awake()
    {
        Chartboost.didCloseInterstitial += CloseInhouseAD;
        Chartboost.didFailToLoadInterstitial += FailToLoadInterstitial;
    }

    void FailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        try
        {
            if(error == CBImpressionError.NoAdFound)
            {
                if(!_showNotice)
                {
                    _showNotice = true;
                    MacaronSDK.TapjoyManager.ShowPlacement("AppLaunch");
                }
                
            }
            
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
    }

    void CloseInhouseAD(CBLocation location)
    {
        StartCoroutine("TapjoyNoticeDelay");
    }

    IEnumerator TapjoyNoticeDelay()
    {
        if(!_showNotice)
        {
            _showNotice = true;
            yield return new WaitForSeconds(0.5f);
            MacaronSDK.TapjoyManager.ShowPlacement("AppLaunch");
        }
        
    }

    void Start () {

		DataManager.Instance._DoubleState = DataManager.Instance.GetDoubleState();

        if(AdsTimer.Instance.RunFirstTime == false)
        {
            StartCoroutine(ShowInhouseAD());
            AdsTimer.Instance.RunFirstTime = true;
        }

		PassiveManager.Instance.SetCostumeData(DataManager.Instance.PlayerCostumeID);

		PassiveManager.Instance._weaponHitEffectNum = DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._hitEffect;
		PassiveManager.Instance._gunMaterial.mainTexture = UtilFuncs.textureFromSprite(PassiveManager.Instance._sprite._userGunIcon[DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._assetName]);
		PassiveManager.Instance._gunInGameMaterial.mainTexture = UtilFuncs.textureFromSprite(PassiveManager.Instance._sprite._userGunIcon[DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID]._assetName]);

		_socialImage.sprite = _socialIcon[1];

		_bestScore.text = "BEST : " + DataManager.Instance._highScore.ToString();
		TrackingManager.SetUserLevel(DataManager.Instance._highScore);

		SoundManager.Instance.PlayBGMSound("BGM_Title");
		SoundManager.Instance.SetVolBGMSound(true);
		_coinText.text = DataManager.Instance._coin.ToString();
		
		DataManager.Instance.eventOnCoinChangeValue += CheckNoti;
		_achievemantController.OnAchieveShowNotiDelegate += CheckAchieve;
		_achievemantController.OnCheckDailyAchieveDelegate += CheckDAchieve;

		PopupManager.Instance.DefaultBackKeyDelegate += OnExit;
		PopupManager.Instance._backKeyDefaultState = false;

		DataManager.Instance.CheckCoinUseable();
		_achievemantController.CheckAchievement();

		_bgBlack.gameObject.SetActive(true);
		StartCoroutine(UtilFuncs.ImageFadeToAndDisapear( _bgBlack, 0.0f, 0.5f));

        for(int i = 1; i < DataManager.Instance._costumeData.Count -1; i++)
        {
            
            if(DataManager.Instance.GetCostumeData(i) != false)
            {
                if(DataManager.Instance._costumeData[i]._type != E.COSTUMETYPE.PACKAGE)
                {
                    if(DataManager.Instance._costumeData[i]._unlockPrice <= DataManager.Instance._aCoin)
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
                else
                {
                    _showNotiOnCostume.SetActive(false);
                    _showNotiCostume.SetActive(false);
                }
            }
        }

		SoundManager.Instance.PlayBGMSFXSound("SFX_thunder");
	}

	public void CheckAchieve(bool state)
	{
		_showNoti.SetActive(state);
        _showNotiOnAchieve.SetActive(state);
	}
    public void CheckDAchieve(bool state)
    {
        _showNotiDAchive.SetActive(state);
        _showNotiOnDAchieve.SetActive(state);
    }

	public void CheckNoti()
	{
		if(DataManager.Instance._GunNotiState)
		{
			_showNotiWeapon.SetActive(true);
		    _showNotiOnWeapon.SetActive(true);
		}

		else
		{
			_showNotiWeapon.SetActive(false);
		    _showNotiOnWeapon.SetActive(false);
		}

		if(DataManager.Instance._StatsNotiState)
		{
			_SHOWNotiStats.SetActive(true);
		    _showNotiOnStats.SetActive(true);
		}
		else
		{
			_SHOWNotiStats.SetActive(false);
		    _showNotiOnStats.SetActive(false);
		}

        _shopController.SetWeaponDeem();

        for(int i = 1; i < DataManager.Instance._costumeData.Count -1; i++)
        {
            Debug.Log(DataManager.Instance._costumeData[i]._unlockPrice + "     " + DataManager.Instance._aCoin);
            if(DataManager.Instance.GetCostumeData(i) != false)
            {
                if(DataManager.Instance._costumeData[i]._type == E.COSTUMETYPE.PACKAGE)
                    continue;
                if(DataManager.Instance._costumeData[i]._unlockPrice <= DataManager.Instance._aCoin)
                {
                    _showNotiOnCostume.SetActive(true);
                    _showNotiCostume.SetActive(true);
                    return;
                }
                else
                {
                    _showNotiOnCostume.SetActive(false);
                    _showNotiCostume.SetActive(false);
                }
            }
        }
	}

	public bool CheckDaily()
	{
		for(int i = 0; i < 5; i++)
		{
			if(PlayerPrefs.GetInt(string.Format("Daily{0}Reward", i)) == 1)
				return true;
		}
		return false;
	}

	void Update () {

		if(!DataManager.Instance._EveryRECState)
			_everyImage.sprite = _everyIcon[0];
		else
			_everyImage.sprite = _everyIcon[1];


		if(_everyplayFoldState)
		{
			 _everyplayImage.color = new Color(0.36f, 0.36f, 0.36f);
		}
		else
		{
			 _everyplayImage.color = Color.white;
		}

		if(_socialFoldState)
		{
			 _socialImage.color = new Color(0.36f, 0.36f, 0.36f);
		}
		else
		{
			 _socialImage.color = Color.white;
		}

		if(Input.GetKeyDown(KeyCode.A))
            AchievemantManager.Instance.CheckBoss();

		_coinText.text = DataManager.Instance._coin.ToString();
		_aCoinText.text = DataManager.Instance._aCoin.ToString();
	}

	public void CheckNotiStats()
	{
		if(DataManager.Instance._coin >= DataManager.Instance._upgradePrice[(int)E.Upgrade.Attack]._data[DataManager.Instance.PlayerAtkLv]
		   || DataManager.Instance._coin >= DataManager.Instance._upgradePrice[(int)E.Upgrade.Defence]._data[DataManager.Instance.PlayerDefLv] 
		   || DataManager.Instance._coin >= DataManager.Instance._upgradePrice[(int)E.Upgrade.AttackSpeed]._data[DataManager.Instance.PlayerSpeedLv])
		{
			_SHOWNotiStats.SetActive(true);
            _showNotiOnStats.SetActive(true);
		}
		else
		{
			_SHOWNotiStats.SetActive(false);
            _showNotiOnStats.SetActive(false);
		}	
	}

	public void CheckNotiGuns()
	{
		for(int i = 1; i < DataManager.Instance._weaponData.Count; i++)
		{
			if(DataManager.Instance.GetItemData(i) != false)
			{
				if(DataManager.Instance._weaponData[i]._unlockGoldPrice <= DataManager.Instance._coin)
				{
					_showNotiWeapon.SetActive(true);
				    _showNotiOnWeapon.SetActive(true);
					break;
				}
				else
				{
					_showNotiWeapon.SetActive(false);
				    _showNotiOnWeapon.SetActive(false);
				}
			}
			else
			{
				_showNotiWeapon.SetActive(false);
                _showNotiOnWeapon.SetActive(false);
				
			}
		}
	}

	public void CheckNotiArchieve()
	{
		if(AchievemantManager.Instance._achieveClear.Count == 0)
		{
			_showNoti.SetActive(false);
		}
		else
		{
			_showNoti.SetActive(true);
		}
	}

	public void OnGameStart() // 게임시작 
	{
		SoundManager.Instance.StopBGMSFXSound();

			int rnd = UnityEngine.Random.Range(0, 100);
			int chk = PlayerPrefs.GetInt("Tutorial", 0);

            if(DataManager.Instance._gameSettings._adRatebuff > rnd && chk != 0)
            {
				CallbackDelegate okDelegate = delegate(object value){

                        PopupManager.Instance.SetActiveFalse(false);

                        System.Action onSuccessAction = delegate 
                        {
                            PassiveManager.Instance.AdsBuffFlag = true;
                            SoundManager.Instance.PlaySFXSound("SFX_game_start");

                            AchievemantManager.Instance.CheckDailyAchieve(E.ACHIEVEMANT.ADVIEW, 1);

                            SoundManager.Instance.PlaySFXSound("SFX_blessed");

                            Debug.Log("TitleManager - OnGameStart() - OnFonfirm");

                            Application.LoadLevelAsync(2);
                        };

                        System.Action faieldAction = delegate {

                               CallbackDelegate faildCallBackHandler = delegate(object valueError){

                                    PopupManager.Instance.SetActiveFalse(false);

                                    SoundManager.Instance.PlaySFXSound("SFX_game_start");

                                    Debug.Log("TitleManager - OnGameStart() - faieldAction");                                      

                                    Application.LoadLevelAsync(2);
                                };
                                PopupManager.Instance.ActivePopup("Error_0", faildCallBackHandler, faildCallBackHandler, faildCallBackHandler);

                        };

                        AdSwitcherManager.Show(onSuccessAction, faieldAction, -1);

				};

				CallbackDelegate cancelDelegate = delegate(object value){

			                PopupManager.Instance.SetActiveFalse(false);
			                SoundManager.Instance.PlaySFXSound("SFX_game_start");
			                Debug.Log("TitleManager - OnGameStart() - OnCancel");
			                Application.LoadLevelAsync(2);
				};
				PopupManager.Instance.ActivePopup("Buff_0", okDelegate, okDelegate, cancelDelegate);
			} 
			else 
			{
				Debug.Log ("TitleManager - OnGameStart() -End" );
				Application.LoadLevelAsync(2);
			}
	}

	public void StartGameDelegate()
	{
		PopupManager.Instance.ExistBackKeyDelegate -= StartGameDelegate;
		
		Debug.Log("TitleManager - StartGameDelegate()");
		Application.LoadLevelAsync(2);
	}

	public void OnGunShopOpen()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_shopController.gameObject.SetActive(true);
		_shopController._upgrade = E.SHOP.GUN;
	}

    public void OnCostumeShopOpen()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _shopController.gameObject.SetActive(true);
        _shopController._upgrade = E.SHOP.COSTUME;
        
    }

	public void OnExit(bool state)
	{
		if(_creditCanvas.isActiveAndEnabled)
			return;

		if(_socialFoldState == true || _everyplayFoldState == true)
		{
			if(_socialFoldState == true)
			{
				_socialFoldState = false;
			}
			if(_everyplayFoldState == true)
			{
				_everyplayFoldState = false;
			}

			PopupManager.Instance._backKeyDefaultState = true;
		}
		else
		{
			if(!state)
			{
				CallbackDelegate okDelegate = delegate(object value){
					
					// 48시간
                    SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_48H", DataManager.Instance._languageKey), 172800);
                    SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_7D", DataManager.Instance._languageKey), 604800);
                    SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_15D", DataManager.Instance._languageKey), 1296000);
                    SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_1M", DataManager.Instance._languageKey), 2592000);
				
					Application.Quit();
				};
				CallbackDelegate cancelDelegate = delegate(object value){

					SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
					PopupManager.Instance.SetActiveFalse(false);
				};

				PopupManager.Instance.ActivePopup("Exit_0", okDelegate, cancelDelegate, cancelDelegate);
			}
			else
			{
				PopupManager.Instance.SetActiveFalse(false);
			}
		}	
	}

	public void OnShopOpen()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_shopController.gameObject.SetActive(true);
		_shopController._upgrade = E.SHOP.STATS;
	}

	public void OnShopClose()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
		_shopController.gameObject.SetActive(false);
	}
	
	public void OnBrireto() // 치트 코드
	{
		DataManager.Instance.PlayerAtkLv 	= 0;
		DataManager.Instance.PlayerDefLv 	= 0;
		DataManager.Instance.PlayerSpeedLv = 0;



		DataManager.Instance._aCoin += 100;
	}

	public void OnOfferwall()
	{
		MacaronSDK.TapjoyManager.ShowOffers();
	}



	public void OnOptionOpen()
	{
		if(_socialFoldState)
		{
			_socialFoldState = false;
		}
		if(_everyplayFoldState == true)
		{
			_everyplayFoldState = false;
		}
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_optionController_aos.gameObject.SetActive(true);
		_optionController_aos.gameObject.SetActive(true);
	}

	public void OnAchieveOpen() // 업적 창 열기 
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_achievemantControllerObject.SetActive(true);
	}

	public void OnAchieveClose()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
		_achievemantControllerObject.SetActive(false);
	}

	public void OnOptionClose()
	{
		PopupManager.Instance._currentActivePopUp.Remove(_optionController_aos.gameObject);

		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");

		DataManager.Instance.BGMVolume = _optionController_aos.BGMSlider.value;
		DataManager.Instance.SFXVolume = _optionController_aos.SFXSlider.value;
	
		_optionController_aos.gameObject.SetActive(false);


	}

	public void OnMinimapOpen()
	{
		_miniMap.gameObject.SetActive(true);


		PopupManager.Instance._backKeyDefaultState = false;
		PopupManager.Instance.DefaultBackKeyDelegate -= OnExit;
		PopupManager.Instance.DefaultBackKeyDelegate += MinimapBackKeyDelegate;

		
		CallbackDelegate _minimapClose = delegate(object value){

			PopupManager.Instance.DefaultBackKeyDelegate -= MinimapBackKeyDelegate;
			PopupManager.Instance.DefaultBackKeyDelegate += OnExit;
			Debug.Log("Minimap Closed");
		};

		_miniMap.InitProcess(_minimapClose);
		
	}

	public void MinimapBackKeyDelegate(bool state)
	{
		PopupManager.Instance.DefaultBackKeyDelegate -= MinimapBackKeyDelegate;
		PopupManager.Instance.DefaultBackKeyDelegate += OnExit;

		_miniMap.gameObject.SetActive(false);

	}


	public void BrireToGetCoin()
	{
		DataManager.Instance._coin += 123456;
		AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);

		_showBrireToCheats.Play();
		DataManager.Instance._aCoin += 100;
	}



	public void OnShare()
	{
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

		MacaronSDK.NativeShareManager.Instance.ShareMedia("DEVLIL EATER", "DEVIL EATER");
	}
	IEnumerator GameStart()
	{
		SoundManager.Instance.PlaySFXSound("SFX_game_start");
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevelAsync(2);
	}

	public void OnSocialFold()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_socialFoldState = !_socialFoldState;
		
	}

	public void OnAchievenemtOpen()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        MacaronSDK.SocialManager.Instance.OpenAchievements();
	}

	public void OnLeaderboardOpen()
	{
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        MacaronSDK.SocialManager.Instance.OpenLeaderBoard();
	}

	public void OnEveryplayFold()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_everyplayFoldState = !_everyplayFoldState;
	}

	public void EveryplayStart()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		DataManager.Instance._EveryRECState = !DataManager.Instance._EveryRECState;
	}

	public void EveryplayStop()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		MacaronSDK.EveryplayManager.Instance.StopRecording();
	}

	public void EveryplayOpen()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		MacaronSDK.EveryplayManager.Instance.OpenEveryPlay();
	}
	
	public void EventCreditOn()
	{
		_uiCanvasGroup.alpha = 0;
		PopupManager.Instance._backKeyDefaultState = true;
		PopupManager.Instance.CreditBackKeyDelegate += EventCreditOff;
		_creditCanvas.gameObject.SetActive(true);
	}

	public void EventCreditOff()
	{
		PopupManager.Instance.CreditBackKeyDelegate -= EventCreditOff;
		_uiCanvasGroup.alpha = 1;
		_creditCanvas.gameObject.SetActive(false);

		AchievemantManager.Instance.CheckDailyAchieve(E.ACHIEVEMANT.CREDIT, 1);
	}


	public void CloudShow()
	{
		CloudSaveManager.Instance.ShowSaveSystemUI(Social.localUser, null, false );
	}

	public void CloudLoad()
	{
		CallbackDelegate loadToCloud = delegate(object value){

			PopupManager.Instance.SetActiveFalse(false);
			MacaronSDK.Preloader.ShowPreloader("Loading...", string.Empty);
			LoadFromCloud();
		};

		CallbackDelegate cancelDelegate = delegate(object value){
			
		};

		PopupManager.Instance.ActivePopup("Exit_1", loadToCloud, cancelDelegate, cancelDelegate);
	}

	public void LoadFromCloud()
	{
        CloudSaveManager.Instance.LoadSavedGame(delegate (DataClass saveBundle)
        {
            MacaronSDK.Preloader.HidePreloader();
            if (saveBundle != null)
            {
                saveBundle.SaveDataToGLManager();
                PopupManager.Instance.ExistBackKeyDelegate += ResetSceneDelegate;

                CallbackDelegate callback = delegate(object value){
                    ResetSceneDelegate();
                };

                PopupManager.Instance.ActivePopup("Error_5", callback, null, null);
            }
        });
	}

	void ResetSceneDelegate()
	{
		PopupManager.Instance.ExistBackKeyDelegate -= ResetSceneDelegate;
		PopupManager.Instance.SetActiveFalse(false);

		StartCoroutine(AchievemantManager.Instance.ResetAchieve());
		//Amazon 대응 코드
		DataManager.Instance._DoubleState = DataManager.Instance.GetDoubleState();
		//Amazon 대응 코드
		string restoredItem = string.Empty;
		bool restoredState = false;

		System.Action<MacaronSDK.IAPManager.RestoreResult> callBackHandler = delegate(MacaronSDK.IAPManager.RestoreResult result) 
		{
			for(int j = 0; j < SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.products.Count; j++)
	        {
	            GoogleProductTemplate product = SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.products[j];

	            if(SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.IsProductPurchased(product.SKU))
	            {
	                restoredItem += product.title + "\n";
	                bool _callState = DataManager.Instance.RestoreCloud(product.SKU);

	                if(!restoredState && _callState)
	                    restoredState = _callState;
	            }
	        }

	        if(string.IsNullOrEmpty(restoredItem) == false)
	        {
				string sendText = restoredItem;

				CallbackDelegate callbackDelegate_ok = delegate(object value)
				{
					PopupManager.Instance.SetActiveFalse(false);
				};

	            PopupManager.Instance._angelShopConfirmPopup._title.text = LocalTextData.GetLocalText("TEXT_OPTION_RESTORE", DataManager.Instance._languageKey);
	            PopupManager.Instance._angelShopConfirmPopup._desc.text  = sendText;

	            PopupManager.Instance.ActivePopup("OKINAPP_0", callbackDelegate_ok, null, callbackDelegate_ok);
	        }
		};

		MacaronSDK.IAPManager.Restore(callBackHandler, string.Empty, string.Empty);

		Application.LoadLevelAsync(1);
	}

	public void CloudSave()
	{
		CallbackDelegate saveToCloud = delegate(object value){

			PopupManager.Instance.SetActiveFalse(false);
			SaveToCloud();
		};

		CallbackDelegate cancelDelegate = delegate(object value){
			
		};

		PopupManager.Instance.ActivePopup("Exit_2", saveToCloud, cancelDelegate, cancelDelegate);
	}

	public void SaveToCloud()
	{
		MacaronSDK.Preloader.ShowPreloader("Loading...", string.Empty);
		CloudSaveManager.Instance.SaveGame(CloudSaved);
	}

    private void CloudSaved(DataClass data)
    {
        MacaronSDK.Preloader.HidePreloader();

        CallbackDelegate callback = delegate (object value)
        {

        };
        PopupManager.Instance.ActivePopup("Error_6", callback, null, null);
    }
}
