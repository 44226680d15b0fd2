using UnityEngine;
using System.Collections.Generic;

// 업적 창. 업적 줄과 일일 업적 줄을 채우고, 받을 보상이 있으면 알림(레드닷)을 켜도록 이벤트를 보낸다.
public class AchievemantController : MonoBehaviour
{
	public delegate void OnAchieveShowNoti(bool state);
	public event OnAchieveShowNoti OnAchieveShowNotiDelegate;

	public delegate void OnCheckDailyAchieve(bool state);
	public event OnCheckDailyAchieve OnCheckDailyAchieveDelegate;

	/// <summary>
	/// Items pair with data rows by position, so this list needs at least as many items as
	/// _achieveData has rows, or CheckAchievement throws.
	/// </summary>
	public List<AchivemantItemInfo> _achieveList;   //DataManager._achieveData 한 줄에 하나
	/// <summary>
	/// Pairs with _dailyAchieveData by position in the same way, so it needs at least as many items
	/// as there are daily rows.
	/// </summary>
	public List<AchivemantItemInfo> _dailyList;     //DataManager._dailyAchieveData 한 줄에 하나

	void OnEnable()
	{
		// OnDisable removes it again, so the popup list only holds windows that are open.
		PopupManager.Instance._currentActivePopUp.Add(gameObject);
		CheckAchievement();
		SetDailyArchievemant();
	}

	void OnDisable()
	{
		PopupManager.Instance._currentActivePopUp.Remove(gameObject);
	}

	//업적 줄을 새로 채우고 알림을 갱신한다. 보상을 받은 업적은 숨긴다.
	public void CheckAchievement()
	{
		// This registers the window so the manager's ShowNoti can redraw it when a goal clears
		// during play.
		AchievemantManager.Instance._controller = this;

		List<AchievemantData> achieveData = DataManager.Instance._achieveData;
		for (int i = 0; i < achieveData.Count; i++)
		{
			AchievemantData data = achieveData[i];
			bool taken = DataManager.Instance.GetRewardState(data._index);
			_achieveList[i].gameObject.SetActive(!taken);
			if (!taken)
			{
				SetItem(_achieveList[i], data, DataManager.Instance.GetAchieveSuccess(data._index), 0);
			}
		}

		if (OnAchieveShowNotiDelegate != null)
		{
			OnAchieveShowNotiDelegate(AchievemantManager.Instance._achieveClear.Count > 0);
		}
		CheckDaily();
	}

	//일일 업적 줄을 새로 채운다. 보상을 받은 줄은 숨긴다. (알림은 늘 먼저 부르는 CheckAchievement 가 갱신한다)
	public void SetDailyArchievemant()
	{
		List<AchievemantData> dailyData = DataManager.Instance._dailyAchieveData;
		for (int i = 0; i < dailyData.Count; i++)
		{
			AchievemantData data = dailyData[i];
			// A daily row with no stored state reads 0 (in progress), and a row in state 2 is
			// hidden.
			int state = PlayerPrefs.GetInt(string.Format("Daily{0}Reward", data._index));
			_dailyList[i].gameObject.SetActive(state != 2);
			if (state != 2)
			{
				SetItem(_dailyList[i], data, state == 1, data._index);
			}
		}
	}

	//보상은 한 번만: 보상 대기 중일 때만 코인을 주고 받음으로 표시한다.
	public void SetUserGetReward(AchievemantData data)
	{
		if (DataManager.Instance._dailyAchieveData.Contains(data))
		{
			string key = string.Format("Daily{0}Reward", data._index);
			// Only state 1 pays, so a second tap after the reward is taken gives no coins.
			if (PlayerPrefs.GetInt(key) != 1)
			{
				return;
			}
			PlayerPrefs.SetInt(key, 2);
		}
		else
		{
			if (!DataManager.Instance.GetAchieveSuccess(data._index) || DataManager.Instance.GetRewardState(data._index))
			{
				return;
			}
			DataManager.Instance.SetRewardState(data._index, true);
			AchievemantManager.Instance._achieveClear.Remove(data);
		}

		if (data._rewardType == E.REWARDTYPE.COIN)
		{
			DataManager.Instance._coin += data._reward;
		}
		else if (data._rewardType == E.REWARDTYPE.ACOIN)
		{
			DataManager.Instance._aCoin += data._reward;
		}

		// Rows and both notification events are redrawn from the new state.
		CheckAchievement();
		SetDailyArchievemant();
	}

	//줄 하나를 채운다. 보상 받기 버튼은 보상 대기 중일 때만 켠다.
	private void SetItem(AchivemantItemInfo item, AchievemantData data, bool ready, int index)
	{
		item.SetController(this);
		bool daily = DataManager.Instance._dailyAchieveData.Contains(data);
		// Daily progress is keyed by the enum name, for example "DailyKILLCOUNTEProgress" for
		// KILLCOUNTE.
		item.SetAchieve(data, daily ? PlayerPrefs.GetInt(string.Format("Daily{0}Progress", data._achievetype)) : DataManager.Instance.GetUserAchieveProgress(data._achievetype), index);
		if (item._rewardObject != null)
		{
			item._rewardObject.SetActive(ready);
		}
	}

	private void CheckDaily()
	{
		bool waiting = false;
		List<AchievemantData> dailyData = DataManager.Instance._dailyAchieveData;
		for (int i = 0; i < dailyData.Count; i++)
		{
			if (PlayerPrefs.GetInt(string.Format("Daily{0}Reward", dailyData[i]._index)) == 1)
			{
				waiting = true;
			}
		}

		if (OnCheckDailyAchieveDelegate != null)
		{
			OnCheckDailyAchieveDelegate(waiting);
		}
	}
}
