using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// The tutorial, the stage skip, the result screen (score, best, coins, gold-double ad, ads monster and its cool-down),
/// the review and can-skip prompts, restart and back to title.
public class ResultTests
{
	/// <summary>
	/// The top popup is the last entry of the active stack. With nothing open it returns "", which
	/// the tests compare against.
	/// </summary>
	static string TopPopup()
	{
		var stack = PopupManager.Instance._currentActivePopUp;
		return stack.Count == 0 ? "" : stack[stack.Count - 1].name;
	}

	/// A player who has done the tutorial, with this best and these coins, and no ad offers unless a test asks.
	static Session Player(int best, int coins)
	{
		Session s = new Session();
		// Tutorial set to 1 makes the game start go straight to play. A fresh save starts in the
		// TUTORIAL state and only sets this flag at the end.
		PlayerPrefs.SetInt("Tutorial", 1);
		DataManager.Instance._highScore = best;
		DataManager.Instance._coin = coins;
		// An ad rate of 0 keeps the buff and gold-double popups from appearing. Tests that want
		// them set it to 100.
		DataManager.Instance._gameSettings._adRatebuff = 0;
		return s;
	}

	/// Kills enemies one by one with the attack button and its clip events.
	static void Kill(Session s, int kills)
	{
		EnemyManager em = s.Find<EnemyManager>();
		for (int k = 0; k < kills; k++)
		{
			// Waits for an enemy that is alive and standing still, giving up after 900 frames.
			s.Until(() => em._enemyLive.Exists(e => e._live && !e._isMoving), 900);
			s.Do("Z");
			// The attack clip events are fired by hand. The 30-round cap stops a kill that never
			// lands from looping forever.
			for (int i = 0; i < 30 && em._enemyLive.Exists(e => e._live && !e._isMoving); i++)
			{
				s.Do("PlayerAnimationEvent.EventAttackActive left");
				s.Do("PlayerAnimationEvent.EventChangeState");
			}
		}
		s.Frames(120);
	}

	/// A game without a skip, up to its end: kills, then the player's death clip ends it.
	static void PlayToDeath(Session s, int kills)
	{
		GameRun.Land(s);
		// Closing the skip map without skipping starts the game from 0 kills.
		s.Do("SkipMinimapController.OnClose");
		Kill(s, kills);
		// The end of the death clip is what ends the game; without it the result screen never
		// opens.
		s.Do("PlayerAnimationEvent.EventTimeOutDeadAnimFinish");
	}

	/// A game without a skip, and its result counted up.
	static GameResultManager Play(Session s, int kills)
	{
		PlayToDeath(s, kills);
		return Result(s);
	}

	/// A game that jumps ahead on the skip map and ends at once, and its result.
	static void SkipAndDie(Session s)
	{
		GameRun.Land(s);
		s.Do("SkipMinimapController.EventSkip");
		s.Frames(200);
		// The skip action has to end before the game returns to play and can be ended by the death
		// clip.
		s.Do("PlayerAnimationEvent.EventSkipActionEnd");
		s.Frames(100);
		s.Do("PlayerAnimationEvent.EventTimeOutDeadAnimFinish");
		Result(s);
	}

	static GameResultManager Result(Session s)
	{
		GameResultManager result = s.Find<GameResultManager>();
		// The screen gets up to 60 frames to open, then 200 frames for the score to finish
		// counting up. After 3 frames the count has not reached its final value.
		s.Until(() => result.gameObject.activeSelf, 60);
		s.Frames(200);
		return result;
	}

	[Fact]
	public void AFreshSavePlaysTheTutorialToItsEnd()
	{
		using (Session s = new Session())
		{
			s.Do("TitleManager.OnGameStart");
			UnitPlayer player = GameRun.Land(s);
			UIManager ui = s.Find<UIManager>();
			Assert.Equal(E.GAMESTATE.TUTORIAL, GameManager.Instance._gameState);
			// attack until the skill shot is loaded, then fire it
			s.Until(() => ui._tutorialSeq == 0, 600);
			s.Do("Z");
			// Attacks repeat until one skill bullet is loaded, which the skill shot below needs.
			while (player.SkillBulletCount() == 0)
			{
				s.Do("PlayerAnimationEvent.EventAttackActive left");
				s.Do("PlayerAnimationEvent.EventChangeState");
			}
			s.Frames(120);
			s.Do("A");
			s.Do("PlayerAnimationEvent.EventUnitSpecialAttackActive");
			s.Do("PlayerAnimationEvent.EventChangeState");
			// guard three hits
			s.Until(() => ui._tutorialArrow[1].activeSelf, 600);
			s.Do("D");
			// Up to six enemy blows, 2 frames apart, until the guard step leaves sequence 3.
			for (int i = 0; i < 6 && ui._tutorialSeq == 3; i++) { s.Do("EnemyAnimationEvent.EventAttackActive"); s.Frames(2); }
			Assert.Equal(4, ui._tutorialSeq);
			// three just guards, each as the enemy's blow falls
			CBaseEmemy foe = s.Find<EnemyManager>()._enemyLive[0];
			for (int i = 0; i < 10 && ui._tutorialSeq == 4; i++)
			{
				// The guard is pressed only while the enemy winds up and no guard block is
				// running, so each one lands as a just guard.
				s.Until(() => foe._state == E.UNITSTATE.PREATTACK && !GameManager.Instance._isGuardBlock, 1200);
				s.Do("D");
				s.Do("EnemyAnimationEvent.EventAttackActive");
				s.Frames(30);
				s.Do("PlayerAnimationEvent.EventChangeState");
			}
			// the super counter is explained with time stopped, until a tap
			s.Until(() => ui._tutorialArrow[7].activeSelf, 600);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("Tap to continue", ui._tutorialText[3].text);
			// The tutorial flag stays 0 until the explanation is tapped away. Quitting before that
			// tap replays the tutorial.
			Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 0));
			s.Do("UIManager.EventTutorialSuperCounterExplain");
			Assert.Equal(1, PlayerPrefs.GetInt("Tutorial", 0));
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(E.GAMESTATE.PLAY, GameManager.Instance._gameState);
			Assert.Equal("Tutorial complete!", ui._tutorialEndText.text);
			s.Frames(120);   // the end text shows for 1.5 s; then no tutorial text is on screen
			Assert.DoesNotContain(ui._tutorialText.Concat(new[] { ui._tutorialDialogue, ui._tutorialEndText }), t => Engine.Visible(t.gameObject));
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ASkipChargesItsPriceAndTheGameStartsFurtherOn()
	{
		using (Session s = Player(60, 1000))
		{
			s.Do("TitleManager.OnGameStart");
			GameRun.Land(s);
			SkipMinimapController map = s.Find<SkipMinimapController>();
			Assert.True(map.gameObject.activeSelf);
			// the best reached (50, two steps) is offered at 2 steps x 25 x the price mult (2.0)
			Assert.Equal("JUMP 50 KILLS", map._ok.text);
			Assert.Equal("100", map._needsCoin.text);
			Assert.False(Engine.Visible(map._needsCoinAlarmText.gameObject));
			// a tap on a lower grade (the code names the buttons by their kills) picks that one
			s.Do("click 25");
			Assert.Equal("JUMP 25 KILLS", map._ok.text);
			s.Do("SkipMinimapController.EventSkip");
			// The 25 grade is one step, so it costs 1 x 25 x 2.0 = 50: 1000 - 50 = 950.
			Assert.Equal(950, DataManager.Instance._coin);
			Assert.Equal(E.GAMESTATE.SKIP, GameManager.Instance._gameState);
			s.Frames(200);
			Assert.Equal(25, GameManager.Instance.GameScore);
			Assert.True(GameManager.Instance._gameStage > 0);
			s.Do("PlayerAnimationEvent.EventSkipActionEnd");
			s.Frames(100);
			Assert.Equal(E.GAMESTATE.PLAY, GameManager.Instance._gameState);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ASkipWithTooFewCoinsChargesNothingAndTheTitleMapOnlyShowsProgress()
	{
		// 99 is one short of the 100 price of the grade offered by default (50 kills), so the skip
		// must refuse.
		using (Session s = Player(60, 99))
		{
			s.Do("TitleManager.OnMinimapOpen");
			SkipMinimapController map = s.Find<SkipMinimapController>();
			Assert.Equal("BEST 60", map._currentScoreBestText.text);
			// From the title the map shows the best only. There is no helper text and every grade
			// button is disabled.
			Assert.Equal("", map._skipHelperText.text);
			Assert.All(map._skipGradeButtons, b => Assert.False(b.interactable));
			s.Do("Escape");
			Assert.False(map.gameObject.activeSelf);

			s.Do("TitleManager.OnGameStart");
			GameRun.Land(s);
			s.Do("SkipMinimapController.EventSkip");
			Assert.Equal(99, DataManager.Instance._coin);
			Assert.Equal("Not enough gold.", PopupManager.Instance._toastText.text);
			Assert.True(s.Find<SkipMinimapController>().gameObject.activeSelf);
			s.Do("SkipMinimapController.OnClose");
			Assert.Equal(E.GAMESTATE.PLAY, GameManager.Instance._gameState);
			Assert.Equal(0, GameManager.Instance.GameScore);
		}
	}

	[Fact]
	public void TheResultCountsTheScoreUpAndSavesANewBest()
	{
		using (Session s = Player(2, 0))
		{
			s.Do("TitleManager.OnGameStart");
			PlayToDeath(s, 5);
			GameResultManager result = s.Find<GameResultManager>();
			s.Until(() => result.gameObject.activeSelf, 60);
			s.Frames(3);
			// Three frames in, the count-up has not yet reached 5.
			Assert.NotEqual("5", result._scoreText._killCountText.text);
			s.Frames(200);
			Assert.Equal("5", result._scoreText._killCountText.text);
			Assert.Equal("5", result._playerScoreText.text);
			// The best text still shows the old best (2), while the best mark announces the new
			// one.
			Assert.Equal("2", result._bestText.text);
			Assert.True(result._bestMarkAnim.activeSelf);
			Assert.Equal(result._LastCoin.ToString(), result._coinText.text);
			// A restart reads the best back from storage, so 5 here proves it was saved.
			s.Restart();
			Assert.Equal(5, DataManager.Instance._highScore);
		}
	}

	[Fact]
	public void ALowerScoreKeepsTheOldBest()
	{
		using (Session s = Player(40, 0))
		{
			s.Do("TitleManager.OnGameStart");
			GameResultManager result = Play(s, 2);
			Assert.Equal("2", result._playerScoreText.text);
			Assert.False(result._bestMarkAnim.activeSelf);
			// With no gold ad and no double state, the coin display fires no trigger.
			Assert.Empty(result._coinState.TriggerHistory);
			Assert.Equal(40, DataManager.Instance._highScore);
		}
	}

	[Fact]
	public void TheGoldDoubleAdDoublesTheCoins()
	{
		using (Session s = Player(0, 0))
		{
			DataManager.Instance._gameSettings._adRatebuff = 100;
			s.Do("TitleManager.OnGameStart");
			// With the ad rate at 100 the buff popup also opens at game start; it is dismissed so
			// the gold popup is the one tested.
			s.Do("PopupBuff.OnCancel");
			PlayToDeath(s, 2);
			Assert.Equal("PopupGold", TopPopup());
			s.Do("PopupGold.OnConfirm");
			GameResultManager result = Result(s);
			int coins = DataManager.Instance._coin, gained = result._LastCoin;
			Assert.True(gained > 0);
			Assert.Contains("CoinAdDouble", result._coinState.TriggerHistory);
			s.Do("CoinDoubler.eventOnCoinDouble");
			// The wallet gets the gain once more (coins + gained), while the display shows twice
			// the gain.
			Assert.Equal(coins + gained, DataManager.Instance._coin);
			Assert.Equal((2 * gained).ToString(), result._coinText.text);
		}
	}

	[Fact]
	public void RefusingTheGoldAdStillDoublesForTheBlessPackage()
	{
		using (Session s = Player(0, 0))
		{
			// The double state on its own doubles coins once the gold ad is refused. Only the
			// plain "CoinDouble" trigger fires, not the ad one.
			DataManager.Instance._DoubleState = true;
			DataManager.Instance._gameSettings._adRatebuff = 100;
			s.Do("TitleManager.OnGameStart");
			s.Do("PopupBuff.OnCancel");
			PlayToDeath(s, 2);
			s.Do("PopupGold.OnCancel");
			GameResultManager result = Result(s);
			Assert.Equal(new[] { "CoinDouble" }, result._coinState.TriggerHistory);
			int gained = result._LastCoin;
			s.Do("CoinDoubler.eventOnCoinDouble");
			Assert.Equal((2 * gained).ToString(), result._coinText.text);
		}
	}

	[Fact]
	public void TheAdsMonsterGivesCoinsThenCoolsDownForFiveMinutesEvenWhileAway()
	{
		using (Session s = Player(0, 0))
		{
			s.Do("TitleManager.OnGameStart");
			GameResultManager result = Play(s, 0);
			Assert.True(result._adsButton.activeSelf);
			int reward = result.UserGetCoinAdsReward();
			Assert.Equal(reward.ToString(), result._adsMonsterScript._adsRewardText.text);
			s.Do("GameResultManager.OnShowAds");
			Assert.Equal(reward, DataManager.Instance._coin);
			Assert.Equal("You got " + reward + " gold!", PopupManager.Instance._toastText.text);
			Assert.False(AdsTimer.Instance.AdsEnable);
			Assert.Equal(new[] { 5, 0 }, new[] { AdsTimer.Instance.Minute, AdsTimer.Instance.Second });
			s.Until(() => AdsTimer.Instance.Second != 0, 62);    // a second of real time
			Assert.Equal(new[] { 4, 59 }, new[] { AdsTimer.Instance.Minute, AdsTimer.Instance.Second });

			// the next result shows the cool-down instead of the monster's offer
			s.Do("GameResultManager.OnReStart");
			result = Play(s, 0);
			Assert.True(result._coolTime.gameObject.activeSelf);
			Assert.False(result._adsButton.activeSelf);
			Assert.Matches("^4:[0-5][0-9]$", result._coolTime._timeText.text);

			// the app goes to the background: retention pushes are set; two minutes away count on the timer
			var pushes = SA_Singleton<AndroidNotificationManager>.Instance.Scheduled;
			// Seconds left before the pause, for example 4:58 gives 298.
			int left = AdsTimer.Instance.Minute * 60 + AdsTimer.Instance.Second;
			s.Do("pause");
			Assert.Equal(4, pushes.Count);
			// The resume reads LastPlayTime in DateTime.ToBinary form. Setting it 120 s back fakes
			// two minutes away.
			PlayerPrefs.SetString("LastPlayTime", DateTime.Now.AddSeconds(-120).ToBinary().ToString());
			s.Do("resume");
			Assert.Empty(pushes);
			int now = AdsTimer.Instance.Minute * 60 + AdsTimer.Instance.Second;
			// The lower bound leaves up to 2 s for frames run between reading and resuming.
			Assert.InRange(now, left - 122, left - 120);

			// away longer than what is left: the ad is offered again at once
			s.Do("pause");
			// Five minutes away is more than the under-5:00 left, so the cool-down ends on resume.
			PlayerPrefs.SetString("LastPlayTime", DateTime.Now.AddMinutes(-5).ToBinary().ToString());
			s.Do("resume");
			Assert.True(AdsTimer.Instance.AdsEnable);
			Assert.True(result._adsButton.activeSelf);
			Assert.False(result._coolTime.gameObject.activeSelf);
		}
	}

	[Fact]
	public void AFailedAdGivesNoCoinsAndStartsNoCoolDown()
	{
		using (Session s = Player(0, 0))
		{
			s.Do("TitleManager.OnGameStart");
			Play(s, 0);
			// ReportFailure is static, so it is reset in finally to keep a failed assert from
			// carrying it into other tests.
			AdSwitcherManager.ReportFailure = true;
			try { s.Do("GameResultManager.OnShowAds"); }
			finally { AdSwitcherManager.ReportFailure = false; }
			Assert.Equal("PopupError", TopPopup());
			Assert.Equal(0, DataManager.Instance._coin);
			Assert.True(AdsTimer.Instance.AdsEnable);
		}
	}

	[Fact]
	public void TheReviewPromptComesAtTheFifthPlayAndNotBefore()
	{
		using (Session s = Player(100, 0))
		{
			// Each play adds one to the count. From 3 the fourth play reaches 4 with no prompt,
			// and the fifth shows the review and resets the count to 0.
			PlayerPrefs.SetInt("PlayCountForReview", 3);
			s.Do("TitleManager.OnGameStart");
			Play(s, 1);
			Assert.Equal("", TopPopup());
			Assert.Equal(4, PlayerPrefs.GetInt("PlayCountForReview"));
			s.Do("GameResultManager.OnReStart");
			Play(s, 1);
			Assert.Equal("PopupReview", TopPopup());
			Assert.Equal(1, PlayerPrefs.GetInt("ShowReviewCount"));
			Assert.Equal(0, PlayerPrefs.GetInt("PlayCountForReview"));
			// later: asked again no sooner than a day on
			s.Do("PopupReview.OnConfirm1");
			Assert.Equal("", TopPopup());
			Assert.NotEqual("", PlayerPrefs.GetString("reviewRemindDate", ""));
		}
	}

	[Fact]
	public void TheCanSkipPromptComesAtEachNew25KillMark()
	{
		// A best of 25 and enough gold let the skip map offer the 25 grade. CanSkipOrder records
		// the mark already announced, so the same mark shows no second prompt.
		using (Session s = Player(25, 1000))
		{
			s.Do("TitleManager.OnGameStart");
			SkipAndDie(s);
			Assert.Equal("PopupCanSkip", TopPopup());
			Assert.Equal("You can now start from 25 kills!", PopupManager.Instance._canSkipPopUp._desc.text);
			Assert.Equal(1, PlayerPrefs.GetInt("CanSkipOrder"));
			s.Do("PopupCanSkip.OnCancel");

			// the same mark again: no prompt
			s.Do("GameResultManager.OnReStart");
			SkipAndDie(s);
			Assert.Equal("", TopPopup());
		}
	}

	[Fact]
	public void RestartOffersTheBlessingAndToTitleGoesBack()
	{
		using (Session s = Player(0, 0))
		{
			s.Do("TitleManager.OnGameStart");
			Play(s, 0);
			// The rate is raised only after the first game so the buff popup appears on restart.
			// It is lowered again so no gold popup opens at the next death.
			DataManager.Instance._gameSettings._adRatebuff = 100;
			s.Do("GameResultManager.OnReStart");
			Assert.Equal("PopupBuff", TopPopup());
			s.Do("PopupBuff.OnConfirm");
			Assert.True(PassiveManager.Instance.AdsBuffFlag);
			// Scene 2 is the game scene; the result screen must be hidden after the reload.
			s.Until(() => Engine.LoadedScene == 2 && !s.Find<GameResultManager>().gameObject.activeSelf, 10);
			DataManager.Instance._gameSettings._adRatebuff = 0;
			Play(s, 0);
			s.Do("GameResultManager.OnToTitle");
			s.Until(() => Engine.LoadedScene == 1, 10);
		}
	}
}
