/*
 * Each test opens a Session, moves the game between scenes and restarts, then checks the
 * achievement window's rows, the title's badge objects and the coin totals in DataManager.Instance
 * against the rows of the achievement data. Row opens the window and returns the item at the data
 * row's index, so the window's item order is taken to follow the data list. Checks made after
 * Restart expect counts and taken rewards to persist, and setting the DailyAchieveDay pref to
 * yesterday starts a new day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// Achievements and daily achievements: counting, the badges, the window's rewards, the daily reset, the cloud load.
public class AchievementTests
{
	/// <summary>
	/// List.Find gives the first row of that type, or null when there is none; the row's
	/// _succesCount and _reward are the expected counts and payouts.
	/// </summary>
	static AchievemantData Csv(List<AchievemantData> rows, E.ACHIEVEMANT type) { return rows.Find(x => x._achievetype == type); }

	/// The window's row for that achievement, the window opened on the title.
	static AchivemantItemInfo Row(Session s, E.ACHIEVEMANT type, bool daily = false)
	{
		s.Do("TitleManager.OnAchieveOpen");
		AchievemantController window = s.Find<AchievemantController>();
		List<AchievemantData> rows = daily ? DataManager.Instance._dailyAchieveData : DataManager.Instance._achieveData;
		// The daily flag switches both the data list and the window list together; a type with no
		// row gives index -1, which throws.
		return (daily ? window._dailyList : window._achieveList)[rows.IndexOf(Csv(rows, type))];
	}

	static void ToTitle(Session s)
	{
		s.Until(() => Engine.LoadedScene == 1);
		// One more frame after the load, so the title's Start has run before its badges or window
		// are read.
		s.Frames(1);
	}

	[Fact]
	public void APlayMovesThePlayCountAndItsRewardIsTakenOnceAndStaysTaken()
	{
		using (Session s = new Session())
		{
			AchievemantData veteran = Csv(DataManager.Instance._achieveData, E.ACHIEVEMANT.PLAYCOUNT);
			s.Do("TitleManager.OnGameStart");
			s.Until(() => Engine.LoadedScene == 2);
			AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);   // GameManager's game over
			Application.LoadLevel(1);                                                    // GamePauseManager.OnGameGoTitle
			ToTitle(s);
			Assert.Equal("1 / " + veteran._succesCount, Row(s, E.ACHIEVEMANT.PLAYCOUNT)._currentProgress.text);

			s.Restart();
			AchivemantItemInfo row = Row(s, E.ACHIEVEMANT.PLAYCOUNT);
			Assert.Equal("1 / " + veteran._succesCount, row._currentProgress.text);
			// Starting at 1 adds _succesCount - 1 plays, so the count lands exactly on the target:
			// with 10 needed, nine calls make 10 / 10.
			for (int i = 1; i < veteran._succesCount; i++) AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);
			int aCoin = DataManager.Instance._aCoin;
			s.Do("AchivemantItemInfo.OnGetReward");   // the first row's button
			Assert.Equal(aCoin + veteran._reward, DataManager.Instance._aCoin);
			Assert.False(row.gameObject.activeSelf);
			// A second call on the now hidden row must not pay again.
			row.OnGetReward();
			Assert.Equal(aCoin + veteran._reward, DataManager.Instance._aCoin);

			s.Restart();
			Assert.False(Row(s, E.ACHIEVEMANT.PLAYCOUNT).gameObject.activeSelf);
			Assert.Equal(aCoin + veteran._reward, DataManager.Instance._aCoin);
		}
	}

	[Fact]
	public void SuccessAtTheCsvCountRaisesTheBadgesOnTheTitle()
	{
		using (Session s = new Session())
		{
			s.Frames(1);   // the title's Start
			TitleManager title = s.Find<TitleManager>();
			AchievemantData guns = Csv(DataManager.Instance._achieveData, E.ACHIEVEMANT.GUNUNLOCK);
			// One short of the target leaves the badge off; the next single count reaches it and
			// turns on both badges.
			AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GUNUNLOCK, guns._succesCount - 1);
			Assert.False(title._showNoti.activeSelf);
			AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GUNUNLOCK, 1);
			Assert.True(title._showNoti.activeSelf);
			Assert.True(title._showNotiOnAchieve.activeSelf);

			Assert.False(title._showNotiDAchive.activeSelf);
			s.Do("TitleManager.EventCreditOn");
			s.Do("TitleManager.EventCreditOff");   // the daily "watch the credits"
			Assert.True(title._showNotiDAchive.activeSelf);
			Assert.True(title._showNotiOnDAchieve.activeSelf);
		}
	}

	[Fact]
	public void ADailyRewardIsTakenOnceAndTheDailyStartsAgainOnANewDay()
	{
		using (Session s = new Session())
		{
			AchievemantData credit = Csv(DataManager.Instance._dailyAchieveData, E.ACHIEVEMANT.CREDIT);
			s.Do("TitleManager.EventCreditOn");
			s.Do("TitleManager.EventCreditOff");
			AchivemantItemInfo row = Row(s, E.ACHIEVEMANT.CREDIT, true);
			int coin = DataManager.Instance._coin;
			row.OnGetReward();
			row.OnGetReward();
			// The credit daily pays in _coin, and two calls still add its reward only once.
			Assert.Equal(coin + credit._reward, DataManager.Instance._coin);
			Assert.False(row.gameObject.activeSelf);

			s.Restart();   // the same day: still taken
			Assert.False(Row(s, E.ACHIEVEMANT.CREDIT, true).gameObject.activeSelf);

			// a new day: the day the dailies were started is yesterday
			PlayerPrefs.SetString("DailyAchieveDay", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
			s.Restart();
			row = Row(s, E.ACHIEVEMANT.CREDIT, true);
			// On the new day the row is shown again, with progress back at 0 and the daily badge
			// off.
			Assert.True(row.gameObject.activeSelf);
			Assert.Equal("0 / " + credit._succesCount, row._currentProgress.text);
			Assert.False(s.Find<TitleManager>()._showNotiDAchive.activeSelf);
			s.Do("TitleManager.EventCreditOn");
			s.Do("TitleManager.EventCreditOff");
			row.OnGetReward();
			Assert.Equal(coin + 2 * credit._reward, DataManager.Instance._coin);
		}
	}

	[Fact]
	public void ANewDayRestartsADailyButNotTheCountOfAnAchievementOfItsKind()
	{
		using (Session s = new Session(false))
		{
			// a daily "play 3 games today" beside the Veteran (the boot reads the daily file last)
			DataManager.Instance._dailyAchieveDataAsset = new TextAsset("index,name,desc,achieveType,successCount,rewardType,reward\n0,N,D,PLAYCOUNT,3,COIN,300");
			ToTitle(s);
			AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, 1);   // GameManager's game over
			PlayerPrefs.SetString("DailyAchieveDay", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
			s.Do("TitleManager.EventCreditOn");
			s.Do("TitleManager.EventCreditOff");   // the new day's first daily check
			// Without the daily flag Row reads the achievement list, so the daily's new-day reset
			// must leave the achievement's count at 1.
			Assert.StartsWith("1 / ", Row(s, E.ACHIEVEMANT.PLAYCOUNT)._currentProgress.text);
		}
	}

	[Fact]
	public void TheBossCountsUntilItsRewardIsTaken()
	{
		using (Session s = new Session())
		{
			AchievemantData baal = Csv(DataManager.Instance._achieveData, E.ACHIEVEMANT.KILLCOUNTE);
			s.Do("A");   // the title's debug key: CheckBoss
			AchivemantItemInfo row = Row(s, E.ACHIEVEMANT.KILLCOUNTE);
			int aCoin = DataManager.Instance._aCoin;
			row.OnGetReward();
			Assert.Equal(aCoin + baal._reward, DataManager.Instance._aCoin);
			int kills = DataManager.Instance.GetUserAchieveProgress(E.ACHIEVEMANT.KILLCOUNTE);
			s.Do("A");
			// Once the reward is taken, another CheckBoss must leave the kill progress where it
			// was.
			Assert.Equal(kills, DataManager.Instance.GetUserAchieveProgress(E.ACHIEVEMANT.KILLCOUNTE));
		}
	}

	[Fact]
	public void ACloudLoadPutsBackTheRewardsWaitingInTheLoadedData()
	{
		using (Session s = new Session())
		{
			AchievemantData veteran = Csv(DataManager.Instance._achieveData, E.ACHIEVEMANT.PLAYCOUNT);
			AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.PLAYCOUNT, veteran._succesCount);
			s.Do("TitleManager.SaveToCloud");
			s.Do("PopupError.OnConfirm");
			Row(s, E.ACHIEVEMANT.PLAYCOUNT).OnGetReward();
			s.Do("TitleManager.OnAchieveClose");
			// The reward is taken after the cloud save, so the saved data still holds it as
			// waiting, while the badge is now off.
			Assert.False(s.Find<TitleManager>()._showNoti.activeSelf);

			TitleManager before = s.Find<TitleManager>();
			s.Do("TitleManager.LoadFromCloud");
			s.Do("PopupError.OnConfirm");   // "loaded": the title starts again
			// Comparing with the old instance makes the wait end only once a new title exists, not
			// while the old one is still found.
			s.Until(() => s.Find<TitleManager>() != before && s.Find<TitleManager>() != null);
			s.Frames(1);
			// The rebuilt title shows the badge and the row again, as the loaded data has the
			// reward waiting.
			Assert.True(s.Find<TitleManager>()._showNoti.activeSelf);
			Assert.True(Row(s, E.ACHIEVEMANT.PLAYCOUNT).gameObject.activeSelf);
		}
	}
}
