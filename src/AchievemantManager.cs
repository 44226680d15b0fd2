using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// 업적과 일일 업적의 진행도를 센다. (부트 씬 0, 씬이 바뀌어도 남는다)
// 업적 진행도/성공/보상 상태는 DataManager(GLManager 저장 테이블)에 두고,
// 일일 업적 보상 상태는 PlayerPrefs "Daily{i}Reward" (0 진행 중, 1 보상 대기, 2 받음)에, 진행도는 "Daily{종류}Progress" 에 두며 날이 바뀌면 새로 시작한다.
public class AchievemantManager : MonoBehaviour
{
	private const string DAILY_DAY_KEY = "DailyAchieveDay";

	private static AchievemantManager _instance;
	public static AchievemantManager Instance
	{
		get { return _instance; }
	}

	public List<Sprite> _achieveIcon;   //(int)E.ACHIEVEMANT 별 아이콘
	public List<Sprite> _getSprite;     //보상 받기 버튼 0 영어, 1 그 밖

	//성공했고 보상을 아직 받지 않은 업적
	public List<AchievemantData> _achieveClear = new List<AchievemantData>();

	//지금 씬의 업적 창 (CheckAchievement 때 등록된다)
	[NonSerialized]
	public AchievemantController _controller;

	void Awake()
	{
		// A second copy is destroyed, so one instance survives scene loads.
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (_instance != this)
		{
			Destroy(gameObject);
		}
	}

	//부트: 날이 바뀌었으면 일일 업적을 새로 시작한다.
	public IEnumerator SetAchievemantManager()
	{
		CheckDailyDay();
		yield return null;
	}

	//부트: 저장된 업적 상태를 읽는다.
	public IEnumerator SetAchievemantData()
	{
		LoadAchieveClear();
		yield return null;
	}

	//클라우드에서 불러온 뒤 저장소에서 다시 읽는다.
	public IEnumerator ResetAchieve()
	{
		LoadAchieveClear();
		yield break;
	}

	public void CheckArchievemant(E.ACHIEVEMANT type, int value)
	{
		int progress = DataManager.Instance.GetUserAchieveProgress(type) + value;
		DataManager.Instance.SetUserAchieveProgress(type, progress);

		List<AchievemantData> achieveData = DataManager.Instance._achieveData;
		for (int i = 0; i < achieveData.Count; i++)
		{
			AchievemantData data = achieveData[i];
			// The success flag keeps a goal from being added to _achieveClear twice, and one call
			// can clear several rows of the same type.
			if (data._achievetype == type && progress >= data._succesCount && !DataManager.Instance.GetAchieveSuccess(data._index))
			{
				DataManager.Instance.SetAchieveSuccess(data._index, true);
				_achieveClear.Add(data);
				ShowNoti();
			}
		}
	}

	public void CheckDailyAchieve(E.ACHIEVEMANT type, int value)
	{
		// The day is checked before adding, so progress from a past day is never counted toward
		// today.
		CheckDailyDay();

		string progressKey = string.Format("Daily{0}Progress", type);
		int progress = PlayerPrefs.GetInt(progressKey) + value;
		PlayerPrefs.SetInt(progressKey, progress);

		List<AchievemantData> dailyData = DataManager.Instance._dailyAchieveData;
		for (int i = 0; i < dailyData.Count; i++)
		{
			AchievemantData data = dailyData[i];
			string key = string.Format("Daily{0}Reward", data._index);
			// Only 0 moves to 1, so a reward waiting or already taken stays as it is.
			if (data._achievetype == type && progress >= data._succesCount && PlayerPrefs.GetInt(key) == 0)
			{
				PlayerPrefs.SetInt(key, 1);
				ShowNoti();
			}
		}
	}

	//마지막 보스 처치 업적. 보상을 받은 뒤로는 세지 않는다.
	public void CheckBoss()
	{
		if (PlayerPrefs.GetInt("LastBossReward", 0) == 0)
		{
			CheckArchievemant(E.ACHIEVEMANT.KILLCOUNTE, 1);
		}
	}

	private void ShowNoti()
	{
		if (_controller != null)
		{
			_controller.CheckAchievement();
		}
	}

	private void LoadAchieveClear()
	{
		// Clearing first keeps repeated loads from listing the same goal twice.
		_achieveClear.Clear();
		List<AchievemantData> achieveData = DataManager.Instance._achieveData;
		for (int i = 0; i < achieveData.Count; i++)
		{
			if (DataManager.Instance.GetAchieveSuccess(achieveData[i]._index) && !DataManager.Instance.GetRewardState(achieveData[i]._index))
			{
				_achieveClear.Add(achieveData[i]);
			}
		}
	}

	//날이 바뀌었으면 일일 업적 보상 상태와 진행도를 0으로 되돌린다.
	private void CheckDailyDay()
	{
		// This uses the device's local day, so a change of time zone or clock can start the daily
		// goals again.
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (PlayerPrefs.GetString(DAILY_DAY_KEY) == today)
		{
			return;
		}
		PlayerPrefs.SetString(DAILY_DAY_KEY, today);

		List<AchievemantData> dailyData = DataManager.Instance._dailyAchieveData;
		for (int i = 0; i < dailyData.Count; i++)
		{
			PlayerPrefs.SetInt(string.Format("Daily{0}Reward", dailyData[i]._index), 0);
			// Progress is stored per type, so rows sharing a type reset the same key.
			PlayerPrefs.SetInt(string.Format("Daily{0}Progress", dailyData[i]._achievetype), 0);
		}
	}
}
