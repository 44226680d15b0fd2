/*
 * Persistent singleton that runs the cooldown between rewarded ads and computes the coin reward
 * for watching one. A coroutine ticks once per real-time second and counts Minute and Second down
 * while ads are disabled. Each tick it raises OnAdsTimerRunDelegate; when time runs out it sets
 * AdsEnable, which raises OnAdsEnableDelegate. On pause, the remaining time and the current clock
 * time are saved to PlayerPrefs; on resume or the next launch, the time spent away is subtracted,
 * so the cooldown keeps running while the app is closed. Pausing also schedules four retention
 * notifications, which resuming or starting cancels.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

using System;
using System.Collections;

public class AdsTimer : MonoBehaviour
{
    public Coroutine stopTimerRutine;

    private static AdsTimer _instance = null;
    public static AdsTimer Instance { get { return _instance; } }

    #region Delegate, Event
    public delegate void OnAdsEnable(bool state);
    public event OnAdsEnable OnAdsEnableDelegate;

    public delegate void OnAdsTimerRun(int Minute, int Second);
    public event OnAdsTimerRun OnAdsTimerRunDelegate;
    #endregion

    /// <summary>
    /// Remaining cooldown; SetTimer starts it at 5 minutes.
    /// </summary>
    public int Minute;   // 광고보기 타이머
    public int Second;
    public int AdsCount = 0;

    public bool isGamePause;            // 게임이 일시정지 됬는지?

    [SerializeField]
    private bool _AdsEnable = false;    // 광고보기 가능여부


    public bool RunFirstTime = false;   //타이머 최초 실행 
    public bool RunTimer = false;       //타이머 실행 ?

    public bool AdsEnable
    {
        get { return _AdsEnable; }
        set
        {
            _AdsEnable = value;
            if (OnAdsEnableDelegate != null)
                OnAdsEnableDelegate(_AdsEnable);
        }
    }

    /// <summary>
    /// These lines run before the singleton check, so a duplicate that is being destroyed still
    /// cancels notifications, enables ads and runs AwakeGetSleepTime.
    /// </summary>
    void Awake()
    {
        SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();

        AdsEnable = true;
        isGamePause = false;

        if (_instance == null)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

        AwakeGetSleepTime();
    }

    public void SetTimer()
    {
        Minute = 5;
        Second = 0;
    }

    /// <summary>
    /// Waits 10 real-time seconds and hides the preloader, then calls failedCallback only if no ad
    /// is showing by that point.
    /// </summary>
    public IEnumerator StopPreloader(Action failedCallback = null)
    {
        yield return StartCoroutine(UtilFuncs.WaitForRealSeconds(10f));
        MacaronSDK.Preloader.HidePreloader();

        if (Advertisement.isShowing)
        {
            yield break;
        }

        if (failedCallback != null)
            failedCallback();
    } 

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SetSleepTime();
            isGamePause = true;

            // Delays are in seconds: 2*24*60*60 = 172800 is two days, and the other three are 7,
            // 15 and 30 days.
            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_48H", DataManager.Instance._languageKey), 2 * 24 * 60 * 60);
            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_7D", DataManager.Instance._languageKey), 7 * 24 * 60 * 60);
            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_15D", DataManager.Instance._languageKey), 15 * 24 * 60 * 60);
            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("DEVIL EATER", LocalTextData.GetLocalText("TEXT_RETENTION_PUSH_1M", DataManager.Instance._languageKey), 30 * 24 * 60 * 60);
        }
        else
        {
            SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
            // isGamePause stops a resume that had no matching pause from reading the saved time.
            if (isGamePause)
            {
                isGamePause = false;
                GetSleepTime();                
            }
        }
    }

    public void StartTimer()
    {
        RunTimer = true;
        // Starting the timer disables ads, because the coroutine only counts down while AdsEnable
        // is false.
        AdsEnable = false;

        StartCoroutine(UpdateTimer());
    }

    public void SetSleepTime()
    {
        PlayerPrefs.SetString("LastPlayTime", DateTime.Now.ToBinary().ToString());
        PlayerPrefs.SetInt("CurrentLeftMin", Minute);
        PlayerPrefs.SetInt("CurrentLeftSec", Second);
    }
    /// <summary>
    /// Launch-time version of GetSleepTime that also starts the timer; if no time was ever saved it
    /// returns early and the timer is not started here.
    /// </summary>
    public void AwakeGetSleepTime()
    {
        string lastTime = PlayerPrefs.GetString("LastPlayTime", "NULL");

        if (lastTime == "NULL")
        {
            return;
        }
        
        long LastPlayTime = System.Convert.ToInt64(PlayerPrefs.GetString("LastPlayTime"));

        int spendSec = 0;
        // A stored 0 means the saved time has already been used, so no time away is subtracted.
        if (LastPlayTime != 0)
        {
            DateTime curDate = System.DateTime.Now;
            DateTime oldDate = System.DateTime.FromBinary(LastPlayTime);
            System.TimeSpan difference = curDate.Subtract(oldDate);

            spendSec = (int)difference.TotalSeconds;
        }
        
        int checkTime = 0;
        checkTime += PlayerPrefs.GetInt("CurrentLeftMin") * 60;
        checkTime += PlayerPrefs.GetInt("CurrentLeftSec");
        // Example: 2 min 30 s left and 100 s away gives 150 - 100 = 50, so Minute 0 and Second 50;
        // 200 s away gives -50, which enables ads instead.
        checkTime -= spendSec;

        if (checkTime <= 0)
        {
            AdsEnable = true;
        }
        else
        {
            Minute = checkTime / 60;
            Second = checkTime % 60;
        }

        // Marks the saved time as used, so a later read does not subtract the same time away
        // twice.
        PlayerPrefs.SetString("LastPlayTime", "0");

        StartTimer();
    }

    /// <summary>
    /// Resume-time version of the same calculation; it adjusts Minute and Second but does not start
    /// the timer.
    /// </summary>
    public void GetSleepTime()
    {
        string lastTime = PlayerPrefs.GetString("LastPlayTime", "NULL");

        if (lastTime == "NULL")
        {
            return;
        }

        long LastPlayTime = System.Convert.ToInt64(PlayerPrefs.GetString("LastPlayTime"));

        int spendSec = 0;
        if (LastPlayTime != 0)
        {
            DateTime curDate = System.DateTime.Now;
            DateTime oldDate = System.DateTime.FromBinary(LastPlayTime);
            print("oldDate: " + oldDate);
            System.TimeSpan difference = curDate.Subtract(oldDate);

            print("Difference: " + difference.TotalSeconds);
            spendSec = (int)difference.TotalSeconds;
        }

        int checkTime = 0;
        checkTime += PlayerPrefs.GetInt("CurrentLeftMin") * 60;
        checkTime += PlayerPrefs.GetInt("CurrentLeftSec");
        checkTime -= spendSec;

        if (checkTime <= 0)
        {
            AdsEnable = true;
        }
        else
        {
            Minute = checkTime / 60;
            Second = checkTime % 60;
        }

        PlayerPrefs.SetString("LastPlayTime", "0");
    }


    public IEnumerator UpdateTimer()
    {
        while (RunTimer)
        {            

            yield return StartCoroutine(UtilFuncs.WaitForRealSeconds(1));
            if (!AdsEnable)
            {                
                Second--;
                // Carries over from minutes: 1:00 becomes 0:59. At 0:00, Minute drops to -1, which
                // enables ads and ends the loop, and that final tick reports -1 and -1 to
                // listeners.
                if (Second < 0)
                {
                    Minute--;
                    if (Minute < 0)
                    {
                        AdsEnable = true;

                        RunTimer = false;
                    }
                    else
                    {
                        Second = 59;           
                    }
                }                
                    

                // 타이머가 켜있을 때만 상대할 목록 
                if (OnAdsTimerRunDelegate != null)
                    OnAdsTimerRunDelegate(Minute, Second);
            }
        }
        
        yield return null;
    }
    
    /// <summary>
    /// 보스를 제외한 최대 레벨 합산의 1.2배에 스퀘어루트 * 10 한 수치
    /// </summary>
    public int UserGetCoinAdsReward()
    {
        // Each of the three stat levels adds every upgrade price from index 0 up to and including
        // that level, so level 2 in one stat adds prices 0, 1 and 2.
        int SumUpgradePrice = 0;

        int reward = 0;

        // 보스를 제외한 최대 레벨 산정
        for(int i = 0; i < DataManager.Instance._upgradePrice[0]._data.Count; i++)
        {
            
            if(i <= DataManager.Instance.PlayerAtkLv)
            {
                SumUpgradePrice += DataManager.Instance._upgradePrice[0]._data[i];
            }

            if (i <= DataManager.Instance.PlayerSpeedLv)
            {
                SumUpgradePrice += DataManager.Instance._upgradePrice[0]._data[i];
            }

            if (i <= DataManager.Instance.PlayerDefLv)
            {
                SumUpgradePrice += DataManager.Instance._upgradePrice[0]._data[i];
            }
        }

        // 기획에서 준 광고보기 보상 연산식
        reward = Mathf.CeilToInt(Mathf.Sqrt(SumUpgradePrice) * 12f / 10f) * 10;

        // Example: a price sum of 100 gives a square root of 10; times 1.2 is 12, rounded up stays
        // 12, and times 10 returns 120.
        return reward;
    }
}
