/*
 * Drives the title scene through a Session and checks what the title shows and where each button
 * leads: scene loads, the blessing offer, saved options, purchase restore, social, recording and
 * share services, cloud save and the quit notifications. Each test opens its own Session and acts
 * through s.Do with a "Component.Method" name or "Escape". It then reads the results from the
 * manager singletons and from call logs such as Engine, PopupMessage and the service managers.
 * Those logs and counts outlive a single test, so several tests note a count first and compare
 * only the entries after it with Skip. Random.InitState with a seed from Seed fixes the blessing
 * roll.
 */
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using MacaronSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Scene 1, the title: what it shows and its buttons, through TitleManager as the scene builds it.
public class TitleTests
{
	/// <summary>
	/// Gathers the text of every Text object in the scene, so a test can tell whether a popup such
	/// as "Quit Game" or "Angel's Blessing" is on screen.
	/// </summary>
	static List<string> Shown() { return Object.FindObjectsOfType<Text>().Select(t => t.text).ToList(); }

	/// <summary>
	/// The blessing counts as offered exactly while its popup's GameObject is active.
	/// </summary>
	static bool BuffOffered { get { return PopupManager.Instance._buffPopUp.gameObject.activeSelf; } }

	[Fact]
	public void TitleShowsBestScoreCoinsAndBadgesFromTheSave()
	{
		using (Session s = new Session())
		{
			// The values go into the save before Restart, so the rebuilt title must read them
			// rather than keep what it showed before.
			DataManager.Instance._highScore = 42;
			DataManager.Instance._coin = 500;
			DataManager.Instance._aCoin = 300;
			s.Restart();
			TitleManager title = s.Find<TitleManager>();
			Assert.Equal("BEST : 42", title._bestScore.text);
			Assert.Equal("500", title._coinText.text);
			Assert.Equal("300", title._aCoinText.text);
			Assert.True(title._showNotiCostume.activeSelf);     // 300 a코인: 코인 코스튬을 살 수 있다
			Assert.True(title._SHOWNotiStats.activeSelf);       // 500 코인: 첫 업그레이드
			Assert.Equal("BGM_Title", SoundManager.Instance._BGM_Source.clip.name);
			s.Frames(40);                                       // 검은 화면이 0.5초에 걸쳐 걷힌다
			Assert.False(title._bgBlack.gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void StartGameBeforeTheTutorialLoadsTheGameWithoutAnOffer()
	{
		using (Session s = new Session())
		{
			// A fresh session has no Tutorial flag set, so the start goes straight to scene 2 and
			// no roll can bring up the offer.
			s.Do("TitleManager.OnGameStart");
			Assert.Equal(2, Engine.LoadedScene);
			Assert.False(BuffOffered);
		}
	}

	/// The blessing offer: only once the tutorial is done, and only when the roll Random.Range(0, 100) is under adRate_buff.
	[Fact]
	public void BlessingIsOfferedOnlyAfterTheTutorialAndAtTheSettingsRate()
	{
		using (Session s = new Session())
		{
			// The rate is pinned at 30, so a hit seed's first roll falls in 0 to 29 and a miss
			// seed's first roll falls in 30 to 99.
			int rate = DataManager.Instance._gameSettings._adRatebuff;
			Assert.Equal(30, rate);
			int hit = Seed(roll => roll < rate), miss = Seed(roll => roll >= rate);
			TitleManager title = s.Find<TitleManager>();

			// The same hit seed is used before and after the Tutorial flag is set, so only the
			// flag changes the outcome.
			Random.InitState(hit);
			title.OnGameStart();                       // 튜토리얼 전: 굴림이 맞아도 안 띄운다
			Assert.False(BuffOffered);

			PlayerPrefs.SetInt("Tutorial", 1);
			Random.InitState(hit);
			title.OnGameStart();
			Assert.True(BuffOffered);
			// Hides the offer again, so the next start begins with the popup closed.
			PopupManager.Instance.SetActiveFalse(false);

			Random.InitState(miss);
			title.OnGameStart();
			Assert.False(BuffOffered);
			// The scene load is checked only after one frame has run.
			s.Frames(1);
			Assert.Equal(2, Engine.LoadedScene);
		}
	}

	/// <summary>
	/// Returns the smallest seed, counting up from 0, whose first Random.Range(0, 100) roll passes
	/// wanted. The loop has no bound, so a test whose test can never pass would never end. The
	/// search leaves the generator advanced, so callers must call Random.InitState with the result
	/// before the roll they want.
	/// </summary>
	static int Seed(System.Func<int, bool> wanted)
	{
		for (int seed = 0; ; seed++)
		{
			Random.InitState(seed);
			if (wanted(Random.Range(0, 100))) return seed;
		}
	}

	[Fact]
	public void AcceptingTheBlessingWatchesAnAdAndStartsBlessed()
	{
		using (Session s = new Session())
		{
			PlayerPrefs.SetInt("Tutorial", 1);
			// The ad count is read first because the list outlives the test; the confirm must add
			// exactly one entry.
			int ads = AdSwitcherManager.Shown.Count;
			// Seeds a roll under the rate, so the blessing popup appears once the start button is
			// pressed.
			Random.InitState(Seed(roll => roll < DataManager.Instance._gameSettings._adRatebuff));
			s.Do("TitleManager.OnGameStart");
			Assert.Contains("Angel's Blessing", Shown());
			s.Do("PopupBuff.OnConfirm");
			Assert.Equal(ads + 1, AdSwitcherManager.Shown.Count);
			Assert.True(PassiveManager.Instance.AdsBuffFlag);
			Assert.Equal(2, Engine.LoadedScene);
		}
	}

	[Fact]
	public void OptionsSaveTheVolumesAndBgmStaysOffAfterARestart()
	{
		using (Session s = new Session())
		{
			s.Do("TitleManager.OnOptionOpen");
			s.Do("OptionController.OnBGMButton");
			Assert.Equal(0f, SoundManager.Instance._BGM_Source.volume);
			s.Do("OptionController.OnSFXButton");
			s.Do("TitleManager.OnOptionClose");
			Assert.False(s.Find<OptionController>().gameObject.activeSelf);
			// 닫힌 옵션 창은 백키 목록에서도 빠진다: 백키가 바로 종료 팝업을 띄운다
			s.Do("Escape");
			Assert.Contains("Quit Game", Shown());

			// After the restart the zero volumes can only come from the save, and they must reach
			// both audio sources and the BGM slider.
			s.Restart();
			Assert.Equal(0f, DataManager.Instance.BGMVolume);
			Assert.Equal(0f, DataManager.Instance.SFXVolume);
			Assert.Equal(0f, SoundManager.Instance._BGM_Source.volume);
			Assert.Equal(0f, SoundManager.Instance._SFX_Source.volume);
			Assert.Equal(0f, s.Find<OptionController>().BGMSlider.value);
		}
	}

	[Fact]
	public void OptionLinksOpenTheirPagesAndTutorialReplayStartsTheGame()
	{
		using (Session s = new Session())
		{
			// Counts are taken first, so only the links opened here are compared. The more-games
			// button is expected to add no URL and only one SDK call.
			int urls = Application.OpenedURLs.Count, more = Chartboost.Calls.Count;
			s.Do("TitleManager.OnOptionOpen");
			s.Do("OptionController.OnFansiteOpen");
			s.Do("OptionController.OnEulaButton");
			s.Do("OptionController.OnMoreGamesOpen");
			Assert.Equal(new[] { "https://fansite.example/game", "https://eula.example/terms" }, Application.OpenedURLs.Skip(urls));
			Assert.Equal("showMoreApps(Default)", Chartboost.Calls.Skip(more).Single());
			s.Do("OptionController.OnTutorialReplay");
			Assert.True(DataManager.Instance._replayTutorial);
			Assert.Equal(2, Engine.LoadedScene);
		}
	}

	[Fact]
	public void RestoreGrantsNothingUnboughtAndTheWeaponThatWasBought()
	{
		using (Session s = new Session())
		{
			// The product and the purchase go into the shared inventory and are cleared in
			// finally, so later tests find it empty even when an assert fails.
			AndroidInventory inventory = SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory;
			inventory.products.Add(new GoogleProductTemplate { SKU = "wep_le_3", title = "Legend 3" });
			try
			{
				int index = DataManager.Instance._inAppWeaponData["wep_le_3"].index;
				s.Do("OptionController.OnRestorePurchase");
				// A product that is listed but not bought yields a restore popup with an empty
				// list and grants no coins.
				Assert.Equal("ShowPopup(Restore Purchases, , Ok)", PopupMessage.Calls.Last());
				Assert.True(DataManager.Instance.GetItemData(index));       // 아직 잠김
				Assert.Equal(0, DataManager.Instance._coin);

				inventory.purchases.Add(new GooglePurchaseTemplate { SKU = "wep_le_3" });
				s.Do("OptionController.OnRestorePurchase");
				Assert.Equal("ShowPopup(Restore Purchases, Legend 3\n, Ok)", PopupMessage.Calls.Last());
				// Once the purchase is present, the item reads false, which the earlier check
				// treats as unlocked. The popup lists the title followed by a newline.
				Assert.False(DataManager.Instance.GetItemData(index));
			}
			finally
			{
				inventory.products.Clear();
				inventory.purchases.Clear();
			}
		}
	}

	[Fact]
	public void AchievementsLeaderboardFoldMenusEveryplayShareAndOffersReachTheirServices()
	{
		using (Session s = new Session())
		{
			TitleManager title = s.Find<TitleManager>();
			// All four service logs outlive the test, so each count is noted before any button is
			// pressed.
			int social = SocialManager.Calls.Count, every = EveryplayManager.Calls.Count, share = NativeShareManager.Calls.Count, tapjoy = TapjoyManager.Calls.Count;
			s.Do("TitleManager.OnAchieveOpen");
			Assert.True(title._achievemantControllerObject.activeSelf);
			s.Do("TitleManager.OnAchieveClose");
			Assert.False(title._achievemantControllerObject.activeSelf);
			s.Do("TitleManager.OnAchievenemtOpen");
			s.Do("TitleManager.OnLeaderboardOpen");
			// The achievement and leaderboard buttons each log one call, in that order.
			Assert.Equal(new[] { "OpenAchievements", "OpenLeaderBoard" }, SocialManager.Calls.Skip(social));

			s.Do("TitleManager.OnSocialFold");
			s.Do("TitleManager.OnEveryplayFold");
			// The first press of each fold button fires Down. The back key later fires Up on both
			// instead of asking to quit.
			Assert.Equal("Down", title._socialFold.TriggerHistory.Last());
			Assert.Equal("Down", title._everyplayFold.TriggerHistory.Last());
			s.Do("TitleManager.EveryplayStart");
			s.Do("TitleManager.EveryplayStop");
			s.Do("TitleManager.EveryplayOpen");
			Assert.Same(title._everyIcon[1], title._everyImage.sprite);       // 녹화 켜짐 아이콘
			// Starting a recording adds nothing to this log; only the stop and open calls appear,
			// in order.
			Assert.Equal(new[] { "StopRecording", "OpenEveryPlay" }, EveryplayManager.Calls.Skip(every));
			s.Do("Escape");                                   // 백키는 펼친 메뉴를 접는다
			Assert.Equal("Up", title._socialFold.TriggerHistory.Last());
			Assert.Equal("Up", title._everyplayFold.TriggerHistory.Last());
			Assert.DoesNotContain("Quit Game", Shown());

			s.Do("TitleManager.OnShare");
			s.Do("TitleManager.OnOfferwall");
			Assert.Equal("ShareMedia(DEVLIL EATER, DEVIL EATER)", NativeShareManager.Calls.Skip(share).Single());
			Assert.Equal("ShowOffers", TapjoyManager.Calls.Skip(tapjoy).Last());
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void CloudSaveThenLoadBringsTheSavedTablesBackAndReloadsTheTitle()
	{
		using (Session s = new Session())
		{
			int ui = CloudSaveService.ShowUICount;
			s.Do("TitleManager.CloudShow");
			Assert.Equal(ui + 1, CloudSaveService.ShowUICount);

			DataManager.Instance._coin = 777;
			DataManager.Instance._aCoin = 55;
			// Each cloud action asks first, and PopUpExit.OnConfirm confirms it. A message popup
			// then reports the result, and PopupError.OnConfirm dismisses it.
			s.Do("TitleManager.CloudSave");
			s.Do("PopUpExit.OnConfirm");
			Assert.Contains("Save Complete", Shown());
			s.Do("PopupError.OnConfirm");
			// The coins are changed after the save, so the load must bring back 777 and 55 from
			// the cloud tables.
			DataManager.Instance._coin = 5;
			DataManager.Instance._aCoin = 1;

			TitleManager before = s.Find<TitleManager>();
			s.Do("TitleManager.CloudLoad");
			s.Do("PopUpExit.OnConfirm");
			Assert.Equal(777, DataManager.Instance._coin);
			Assert.Equal(55, DataManager.Instance._aCoin);
			Assert.False(Preloader.IsShowing);
			s.Do("PopupError.OnConfirm");
			// Dismissing the load result reloads scene 1. After one frame a new TitleManager shows
			// the restored coins.
			s.Frames(1);
			Assert.Equal(1, Engine.LoadedScene);
			Assert.NotSame(before, s.Find<TitleManager>());
			Assert.Equal("777", s.Find<TitleManager>()._coinText.text);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void MinimapOpensAndTheBackKeyClosesItThenAsksToQuit()
	{
		using (Session s = new Session())
		{
			TitleManager title = s.Find<TitleManager>();
			s.Do("TitleManager.OnMinimapOpen");
			Assert.True(title._miniMap.gameObject.activeSelf);
			// No best score was set, so the minimap shows BEST 0.
			Assert.Equal("BEST 0", title._miniMap._currentScoreBestText.text);
			// The first back press closes only the minimap; the second one reaches the quit popup.
			s.Do("Escape");
			Assert.False(title._miniMap.gameObject.activeSelf);
			Assert.DoesNotContain("Quit Game", Shown());
			s.Do("Escape");
			Assert.Contains("Quit Game", Shown());
		}
	}

	[Fact]
	public void CreditsHideTheTitleAndTheBackKeyBringsItBack()
	{
		using (Session s = new Session())
		{
			TitleManager title = s.Find<TitleManager>();
			s.Do("TitleManager.EventCreditOn");
			Assert.True(title._creditCanvas.gameObject.activeSelf);
			Assert.Equal(0f, title._uiCanvasGroup.alpha);
			s.Do("Escape");
			Assert.False(title._creditCanvas.gameObject.activeSelf);
			Assert.Equal(1f, title._uiCanvasGroup.alpha);
			Assert.Equal(1, PlayerPrefs.GetInt("DailyCREDITProgress"));   // 일일 업적 "크레딧 보기"
			Assert.DoesNotContain("Quit Game", Shown());
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void BackKeyThenConfirmSchedulesTheFourRetentionNotificationsAndQuits()
	{
		using (Session s = new Session())
		{
			// Scheduled lives on the notification singleton, and a fresh session starts it empty.
			List<(string title, string message, int seconds)> scheduled = SA_Singleton<AndroidNotificationManager>.Instance.Scheduled;
			Assert.Empty(scheduled);
			s.Do("Escape");
			s.Do("PopUpExit.OnConfirm");
			Assert.True(Engine.QuitRequested);
			// The delays are 2, 7, 15 and 30 days, expressed in seconds and scheduled in that
			// order.
			Assert.Equal(new[] { 172800, 604800, 1296000, 2592000 }, scheduled.Select(n => n.seconds));
			Assert.All(scheduled, n => Assert.Equal("DEVIL EATER", n.title));
			// Each message must be translated text rather than a raw TEXT_ key.
			Assert.DoesNotContain(scheduled, n => n.message.StartsWith("TEXT_"));
		}
	}
}
