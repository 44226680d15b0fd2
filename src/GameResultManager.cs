/*
 * Drives the game-over screen. DisplayResult records the previous best, then starts ScoreUpdate,
 * which counts the score up and moves the player marker. Past 100 it runs MapMove and hands off to
 * ScoreUpdateOver, which scrolls a looping mini road instead. Both counters end in
 * AfterScoreUpdateDone, which leads to the best-score effect, the review prompt and the skip-stage
 * check. Other members handle the buttons: rewarded ads and coin doubling, restart with an
 * optional ad buff, title and sharing. AdsTimer and PopupManager delegates are hooked in OnEnable
 * and unhooked in OnDestroy or when leaving the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MacaronSDK;
using UnityEngine;
using UnityEngine.UI;

public class GameResultManager : MonoBehaviour
{
	public List<GameObject> _inGameButton;

	public Animator _ani;

	public Animator _everyAni;

	public Text _aniText;

	public GameObject _bestSign;

	public GameObject _nextBestSign;

	public GameObject _bestMarkImg;

	public GameObject _bestMarkAnim;

	public GameObject _adsButton;

	public RectTransform _playerObj;

	public Text _playerScoreText;

	public Animator _playerAnim;

	public ScoreResultManager _scoreText;

	public Text _bestText;

	public Text _coinText;

	public Text _userCoinText;

	public Text _userACoinText;

	public bool _userGotCoinFromAd;

	public Text _nextBestText;

	public AdsCoolTime _coolTime;

	public GameObject[] _miniRoad;

	public RectTransform _miniRoadMoveFirst;

	public Animation _bestSignKick;

	public Animation _adsMonster;

	public AdsMonster _adsMonsterScript;

	public Sprite[] _everyplayImage;

	public Image _everyplayButtonImage;

	public GameObject _tutorialShopNotice;

	public GameObject _tutorialWeaponNotice;

	public Animator _coinState;

	/// <summary>
	/// Best score as it was before this run; the count-up coroutines compare against it, so it must
	/// be read before DataManager's high score is raised.
	/// </summary>
	private int _bestScore;

	/// <summary>
	/// Set once the best-sign kick has played, so the effect fires only once per result screen.
	/// </summary>
	private bool _playBestScore;

	/// <summary>
	/// Coins earned this run; IncreaseCoinDouble adds it again and then doubles it for display.
	/// </summary>
	public int _LastCoin;

	private void OnEnable()
	{
		// Reset so ShowAdsButton can bring the ad button back on a fresh result screen.
		_userGotCoinFromAd = false;
		for (int i = 0; i < _inGameButton.Count; i++)
		{
			_inGameButton[i].SetActive(false);
		}
		AdsTimer.Instance.OnAdsEnableDelegate += ShowAdsButton;
		PopupManager.Instance._backKeyDefaultState = true;
		PopupManager.Instance.DefaultBackKeyDelegate += BackKeyDelegate;
		_adsButton.SetActive(AdsTimer.Instance.AdsEnable);
		// With an ad available the monster idles and shows its reward text; otherwise the cooldown
		// display is shown and driven each tick by AdsTimer.
		if (AdsTimer.Instance.AdsEnable)
		{
			_adsMonster.Play("Idle");
			_adsMonsterScript.DisplayRewardText();
			_coolTime.gameObject.SetActive(false);
		}
		else
		{
			_coolTime.gameObject.SetActive(true);
			AdsTimer.Instance.OnAdsTimerRunDelegate += _coolTime.TimerRun;
		}
		DataManager.Instance.CheckCoinUseable();
	}

	private void OnDestroy()
	{
		AdsTimer.Instance.OnAdsEnableDelegate -= ShowAdsButton;
		PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
		AdsTimer.Instance.OnAdsTimerRunDelegate -= _coolTime.TimerRun;
	}

	public void BackKeyDelegate(bool state)
	{
		PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
		OnToTitle();
	}

	public void ShowAdsButton(bool state)
	{
		// A visible button at this point means the ad was taken or is ending, so the cooldown hook
		// is dropped and the monster leaves; otherwise the button appears unless this screen
		// already paid an ad reward.
		if (_adsButton.activeInHierarchy)
		{
			AdsTimer.Instance.OnAdsTimerRunDelegate -= _coolTime.TimerRun;
			_adsMonster.Play("Bye");
			return;
		}
		_coolTime.gameObject.SetActive(false);
		if (!_userGotCoinFromAd)
		{
			_adsButton.SetActive(state);
			_adsMonster.Play("Start");
		}
	}

	public void DisplayResult(int score, int coin, bool coinAd = false)
	{
		_LastCoin = 0;
		_LastCoin = coin;
		// Both counters at zero means no review prompt has been shown and nothing has been played
		// yet, so the tutorial notices appear.
		int reviewCount = PlayerPrefs.GetInt("ShowReviewCount", 0);
		int playCount = PlayerPrefs.GetInt("PlayCountForReview", 0);
		if (reviewCount == 0 && playCount == 0)
		{
			_tutorialWeaponNotice.SetActive(true);
			_tutorialShopNotice.SetActive(true);
		}
		SoundManager.Instance.PlayBGMSoundOnce("BGM_gameover");
		_playBestScore = false;
		_bestScore = DataManager.Instance._highScore;
		if (DataManager.Instance._highScore < score)
		{
			DataManager.Instance._highScore = score;
		}
		_coinText.text = string.Format("{0}", coin);
		// Picks the coin badge animation from the two doubling sources: double state only, ad
		// only, or both. With neither, the badge is left as it is.
		if (DataManager.Instance._DoubleState && !coinAd)
		{
			_coinState.gameObject.SetActive(true);
			_coinState.SetTrigger("CoinDouble");
		}
		else if (!DataManager.Instance._DoubleState && coinAd)
		{
			_coinState.gameObject.SetActive(true);
			_coinState.SetTrigger("CoinAdDouble");
		}
		else if (DataManager.Instance._DoubleState && coinAd)
		{
			_coinState.gameObject.SetActive(true);
			_coinState.SetTrigger("CoinDoubleAd");
		}
		_bestText.text = string.Format("{0}", _bestScore);
		_scoreText.DisplayKillCount(0);
		// Started by name so it can be stopped by name; the count-up runs over frames while the
		// rest of this method sets up the signs.
		StartCoroutine("ScoreUpdate", score);
		// Beyond 100 the best sign would be off the first road, so the next-best sign shows the
		// value instead. Otherwise the sign moves 6.64 units per point, e.g. a best of 11 shifts
		// it 66.4 to the right.
		if (_bestScore > 100)
		{
			_bestSign.SetActive(false);
			_nextBestSign.SetActive(true);
			_nextBestText.text = string.Format("{0}", _bestScore);
		}
		else
		{
			_bestSign.SetActive(true);
			_nextBestSign.SetActive(false);
			_bestText.text = string.Format("{0}", _bestScore);
			RectTransform bestSignRect = _bestSign.GetComponent<RectTransform>();
			bestSignRect.localPosition = new Vector2(bestSignRect.localPosition.x + (_bestScore - 1) * 6.64f, bestSignRect.localPosition.y);
		}
		// Counts plays toward the review prompt; CheckReview resets this to zero when it shows the
		// prompt.
		PlayerPrefs.SetInt("PlayCountForReview", ++playCount);
		_everyplayButtonImage.gameObject.SetActive(Everyplay.IsRecordingSupported());
	}

	public void IncreaseCoinDouble()
	{
		// The earned coins are credited a second time and the shown amount doubles, e.g. 30 earned
		// adds 30 more and displays 60.
		DataManager.Instance._coin += _LastCoin;
		TrackingManager.TrackGoldGain(_LastCoin, TrackingManager.GoldGainType.Ad_double);
		_LastCoin *= 2;
		_coinText.text = string.Format("{0}", _LastCoin);
	}

	/// <summary>
	/// Over 0.5 seconds, slides the player marker to x 0 and the mini road to x -340, snapping to
	/// whole units each frame; ScoreUpdate waits on it before the over-100 phase.
	/// </summary>
	private IEnumerator MapMove()
	{
		float time = 0.5f;
		float startTime = Time.time;
		float playerPosX = 0f;
		float miniRoadPosX = 0f;
		float playerOringPosX = _playerObj.localPosition.x;
		float miniRoadOriPosX = _miniRoadMoveFirst.localPosition.x;
		while (true)
		{
			float p = (Time.time - startTime) / time;
			playerPosX = (int)Mathf.Lerp(playerOringPosX, 0f, p);
			miniRoadPosX = (int)Mathf.Lerp(miniRoadOriPosX, -340f, p);
			_playerObj.localPosition = new Vector2(playerPosX, _playerObj.localPosition.y);
			_miniRoadMoveFirst.localPosition = new Vector2(miniRoadPosX, _miniRoadMoveFirst.localPosition.y);
			if (p >= 1f)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator ScoreUpdate(int score)
	{
		// Duration grows with the score but is capped at 80 points, so the count takes at most 2
		// seconds (80 × 0.025).
		float time = Mathf.Min(score, 80) * 0.025f;
		float startTime = Time.time;
		int value = 0;
		int bestScore = _bestScore;
		float playerOringPosX = _playerObj.localPosition.x;
		bool isOver = false;
		while (true)
		{
			float p = (Time.time - startTime) / time;
			value = (int)Mathf.Lerp(0f, score, p);
			_playerScoreText.text = string.Format("{0}", value);
			_scoreText.DisplayKillCount(value);
			// On first passing 100 the mini road is shown and the map slides over, then
			// ScoreUpdateOver continues the count. This coroutine ends without calling
			// AfterScoreUpdateDone, which ScoreUpdateOver calls.
			if (value > 100 && !isOver)
			{
				for (int i = 0; i < _miniRoad.Length; i++)
				{
					_miniRoad[i].gameObject.SetActive(true);
				}
				isOver = true;
				yield return StartCoroutine("MapMove");
				StartCoroutine("ScoreUpdateOver", score);
				yield break;
			}
			if (!isOver)
			{
				_playerObj.localPosition = new Vector2(playerOringPosX + (value - 1) * 6.64f, _playerObj.localPosition.y);
			}
			// Kicks the best sign the first time the count passes the old best, but only while
			// that sign is visible.
			if (value > _bestScore && _bestSign.activeSelf && !_playBestScore)
			{
				SoundManager.Instance.PlaySFXSound("SFX_PlayerHit");
				_bestSignKick.Play();
				_playBestScore = true;
			}
			if (p >= 1f)
			{
				if (value > _bestScore)
				{
					DataManager.Instance._highScore = value;
				}
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		// Gets the best captured at the start, so a new record is detected even though
		// DataManager's high score has already been raised.
		AfterScoreUpdateDone(bestScore, score);
	}

	/// <summary>
	/// On a new record the best-mark animation plays and the review check waits for
	/// EventBestScoreAnimEnd; otherwise the review check runs now. The skip-stage check runs in
	/// both cases.
	/// </summary>
	private void AfterScoreUpdateDone(int bestScore, int score)
	{
		_playerAnim.SetTrigger("DeadCRPT");
		if (bestScore < score)
		{
			_bestMarkAnim.gameObject.SetActive(true);
			SoundManager.Instance.PlaySFXSound("SFX_groundshake");
		}
		else
		{
			CheckReview();
		}
		CheckCanSkip(score);
	}

	/// <summary>
	/// Unlocks skip steps of 25 points, capped by the stage-jump setting. E.g. score 73 gives 2;
	/// with a max of 50 the cap is also 2, so if the saved order is below 2 it becomes 2 and the
	/// CanSkip popup shows once.
	/// </summary>
	private void CheckCanSkip(int score)
	{
		if (score >= 25)
		{
			int value = score / 25;
			int maxOrder = DataManager.Instance._gameSettings._stageJumpMax / 25;
			value = Mathf.Min(value, maxOrder);
			int skipOrder = PlayerPrefs.GetInt("CanSkipOrder", 0);
			if (value > skipOrder)
			{
				PlayerPrefs.SetInt("CanSkipOrder", value);
				PopupManager.Instance.ActivePopup("CanSkip_0");
			}
		}
	}

	private IEnumerator ScoreUpdateOver(int score)
	{
		// Counts from 100 to the score over at most 2 seconds, since the extra points are capped
		// at 100 at 0.02 seconds each.
		float time = Mathf.Min(score - 100, 100) * 0.02f;
		float startTime = Time.time;
		int value = 0;
		int originBestScore = _bestScore;
		float miniRoadOriPosX = _miniRoadMoveFirst.localPosition.x;
		int halfStage = 50;
		int nowCycle = 0;
		int cutScore = 100;
		bool bestSignShow = false;
		while (true)
		{
			float p = (Time.time - startTime) / time;
			value = (int)Mathf.Lerp(100f, score, p);
			_playerScoreText.text = string.Format("{0}", value);
			_scoreText.DisplayKillCount(value);
			// The road moves left 6.64 units per point, measured from 100 plus 50 points for each
			// wrap already made.
			_miniRoadMoveFirst.localPosition = new Vector2(miniRoadOriPosX + (value - (cutScore + nowCycle * halfStage) - 1) * -6.64f, _miniRoadMoveFirst.localPosition.y);
			if (value > _bestScore && _bestSign.activeSelf && !_playBestScore)
			{
				SoundManager.Instance.PlaySFXSound("SFX_PlayerHit");
				_bestSignKick.Play();
				_playBestScore = true;
			}
			// Once the road passes -1195 it jumps right by 341 and the cycle count grows, so it
			// loops rather than running off screen.
			if (_miniRoadMoveFirst.localPosition.x < -1195f)
			{
				_miniRoadMoveFirst.localPosition = new Vector2(_miniRoadMoveFirst.localPosition.x + 341f, _miniRoadMoveFirst.localPosition.y);
				miniRoadOriPosX = _miniRoadMoveFirst.localPosition.x;
				nowCycle++;
			}
			if (!bestSignShow)
			{
				// The best sign appears once the old best is under 55 points ahead and is placed
				// 6.64 units per remaining point. It then follows the count until reached, when
				// the kick plays if it has not yet.
				if (_bestScore - value < 55)
				{
					bestSignShow = true;
					_bestSign.SetActive(true);
					_nextBestSign.SetActive(false);
					_bestText.text = string.Format("{0}", _bestScore);
					RectTransform bestSignRect = _bestSign.GetComponent<RectTransform>();
					bestSignRect.localPosition = new Vector2((_bestScore - value - 1) * 6.64f, bestSignRect.localPosition.y);
				}
			}
			else if (_bestScore - value - 1 <= 0)
			{
				if (!_playBestScore)
				{
					SoundManager.Instance.PlaySFXSound("SFX_PlayerHit");
					_bestSignKick.Play();
					_playBestScore = true;
				}
			}
			else
			{
				RectTransform bestSignRect = _bestSign.GetComponent<RectTransform>();
				bestSignRect.localPosition = new Vector2((_bestScore - value - 1) * 6.64f, bestSignRect.localPosition.y);
			}
			if (p >= 1f)
			{
				if (value > _bestScore)
				{
					DataManager.Instance._highScore = value;
				}
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		AfterScoreUpdateDone(originBestScore, score);
	}

	public void CheckReview()
	{
		int showReviewCount = PlayerPrefs.GetInt("ShowReviewCount", 0);
		// The prompt shows at most five times, needs at least five plays since it was last shown,
		// and is skipped once accepted.
		if (showReviewCount >= 5)
		{
			return;
		}
		int playCount = PlayerPrefs.GetInt("PlayCountForReview", 0);
		if (playCount < 5)
		{
			return;
		}
		string remindDate = PlayerPrefs.GetString("reviewRemindDate", string.Empty);
		bool canShow = true;
		DateTime dateTime;
		// A saved "later" time within 86400 seconds (one day), before or after now, blocks the
		// prompt. A missing or unparsable date does not block it.
		if (DateTime.TryParse(remindDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
		{
			TimeSpan timeSpan = DateTime.Now - dateTime;
			int seconds = (int)timeSpan.TotalSeconds;
			float elapsed = Mathf.Abs(seconds);
			if (elapsed < 86400f)
			{
				canShow = false;
			}
		}
		if (PlayerPrefs.GetInt("reviewDone", 0) != 0 || !canShow)
		{
			return;
		}
		CallbackDelegate onAccept = delegate
		{
			PlayerPrefs.SetInt("reviewDone", 1);
			Application.OpenURL("http://review.example/app");
			StartCoroutine("StartThanksPopup");
		};
		CallbackDelegate onLater = delegate
		{
			PlayerPrefs.SetInt("reviewDone", 0);
			PlayerPrefs.SetString("reviewRemindDate", DateTime.Now.ToString(CultureInfo.InvariantCulture));
		};
		// The show count and the play count change before the popup opens, so declining still uses
		// up one of the five showings.
		PlayerPrefs.SetInt("ShowReviewCount", ++showReviewCount);
		PlayerPrefs.SetInt("PlayCountForReview", 0);
		PopupManager.Instance.ActivePopup("Review_0", onAccept, onLater);
	}

	private IEnumerator StartThanksPopup()
	{
		// Waits half a second after the review link opens before showing the thanks popup.
		yield return new WaitForSeconds(0.5f);
		CallbackDelegate onConfirm = delegate
		{
			SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		};
		PopupManager.Instance.ActivePopup("Error_3", onConfirm);
	}

	/// <summary>
	/// Called when the best-mark animation ends; swaps it for the static mark and runs the review
	/// check held back by AfterScoreUpdateDone.
	/// </summary>
	public void EventBestScoreAnimEnd()
	{
		_bestMarkAnim.SetActive(false);
		_bestMarkImg.SetActive(true);
		CheckReview();
	}

	private void Update()
	{
		// Runs every frame, so the record button state and coin texts follow changes made
		// elsewhere.
		if (!EveryplayManager.Instance.IsRecording())
		{
			_everyAni.SetTrigger("ButtonOff");
		}
		else
		{
			_everyAni.SetTrigger("ButtonOn");
		}
		_userCoinText.text = DataManager.Instance._coin.ToString();
		_userACoinText.text = DataManager.Instance._aCoin.ToString();
	}

	public void OnToTitle()
	{
		if (EveryplayManager.Instance.IsRecording())
		{
			EveryplayManager.Instance.StopRecording();
		}
		PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		// Time scale is reset so the title scene does not keep a paused or changed game speed.
		Time.timeScale = 1f;
		Application.LoadLevel(1);
	}

	public void OnShowLeaderboard()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
	}

	public void OnReStart()
	{
		// Range gives 0 to 99, so the buff offer shows with a chance equal to _adRatebuff percent;
		// e.g. 30 shows it for draws 0 to 29.
		int randomValue = UnityEngine.Random.Range(0, 100);
		if (DataManager.Instance._gameSettings._adRatebuff > randomValue)
		{
			// Accepting the buff plays an ad. Completion sets the buff flag and reloads scene 2;
			// failure shows an error popup whose every button restarts without the buff.
			CallbackDelegate onComplete = delegate
			{
				PopupManager.Instance.SetActiveFalse();
				Action completeAction = delegate
				{
					PassiveManager.Instance.AdsBuffFlag = true;
					PopupManager.Instance.SetActiveFalse();
					SoundManager.Instance.PlaySFXSound("SFX_game_start");
					Time.timeScale = 1f;
					if (EveryplayManager.Instance.IsRecording())
					{
						EveryplayManager.Instance.StopRecording();
					}
					AchievemantManager.Instance.CheckDailyAchieve(E.ACHIEVEMANT.ADVIEW, 1);
					Debug.Log("GameResultManager - OnRestart() - CompleteAction");
					Application.LoadLevelAsync(2);
				};
				Action failedAction = delegate
				{
					CallbackDelegate restartGame = delegate
					{
						PopupManager.Instance.SetActiveFalse();
						SoundManager.Instance.PlaySFXSound("SFX_game_start");
						Time.timeScale = 1f;
						if (EveryplayManager.Instance.IsRecording())
						{
							EveryplayManager.Instance.StopRecording();
						}
						Debug.Log("GameResultManager - OnRestart() - FaieldAction");
						Application.LoadLevelAsync(2);
					};
					PopupManager.Instance.ActivePopup("Error_0", restartGame, restartGame, restartGame);
				};
				AdSwitcherManager.Show(completeAction, failedAction);
			};
			CallbackDelegate onCancel = delegate
			{
				PopupManager.Instance.SetActiveFalse();
				SoundManager.Instance.PlaySFXSound("SFX_game_start");
				Time.timeScale = 1f;
				if (EveryplayManager.Instance.IsRecording())
				{
					EveryplayManager.Instance.StopRecording();
				}
				Application.LoadLevelAsync(2);
				Debug.Log("GameResultManager - OnRestart() - OnCancel()");
			};
			if (EveryplayManager.Instance.IsRecording())
			{
				EveryplayManager.Instance.StopRecording();
			}
			PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
			PopupManager.Instance.ActivePopup("Buff_0", onComplete, onCancel, onCancel);
			// While the buff popup is open, the back key starts the game directly through
			// StartGameDelegate.
			PopupManager.Instance.ExistBackKeyDelegate += StartGameDelegate;
			return;
		}
		PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
		if (EveryplayManager.Instance.IsRecording())
		{
			EveryplayManager.Instance.StopRecording();
		}
		SoundManager.Instance.PlaySFXSound("SFX_game_start");
		Time.timeScale = 1f;
		Debug.Log("GameResultManager - OnRestart()");
		Application.LoadLevelAsync(2);
	}

	public void StartGameDelegate()
	{
		if (EveryplayManager.Instance.IsRecording())
		{
			EveryplayManager.Instance.StopRecording();
		}
		PopupManager.Instance.ExistBackKeyDelegate -= StartGameDelegate;
		Time.timeScale = 1f;
		Debug.Log("StartGameDelegate");
		Application.LoadLevelAsync(2);
	}

	public void OnShowUpgrade()
	{
	}

	public void OnShowWeapon()
	{
	}

	public void OnShowAds()
	{
		if (EveryplayManager.Instance.IsRecording())
		{
			EveryplayManager.Instance.StopRecording();
		}
		// Ad completion blocks a second reward on this screen, credits the upgrade-based reward
		// and restarts the ad cooldown; failure only shows an error popup.
		Action completeAction = delegate
		{
			_userGotCoinFromAd = true;
			int reward = UserGetCoinAdsReward();
			DataManager.Instance._coin += reward;
			TrackingManager.TrackGoldGain(reward, TrackingManager.GoldGainType.Ad_devil);
			SoundManager.Instance.PlaySFXSound("SFX_sell");
			AchievemantManager.Instance.CheckDailyAchieve(E.ACHIEVEMANT.ADVIEW, 1);
			PopupManager.Instance.ActiveTostPopUp(string.Format(LocalTextData.GetLocalText("TEXT_GET_GOLD", DataManager.Instance._languageKey), UserGetCoinAdsReward()));
			AdsTimer.Instance.SetTimer();
			AdsTimer.Instance.StartTimer();
		};
		Action failedAction = delegate
		{
			CallbackDelegate closePopup = delegate
			{
				PopupManager.Instance.SetActiveFalse();
			};
			PopupManager.Instance.ActivePopup("Error_0", closePopup, closePopup, closePopup);
		};
		AdSwitcherManager.Show(completeAction, failedAction);
	}

	/// <summary>
	/// Adds the upgrade prices at indexes 0 up to each of the attack, speed and defense levels,
	/// then returns ceil(√total × 1.2) × 10. E.g. prices 10, 20 with levels 1, 0, 0 give 30 + 10 +
	/// 10 = 50 and a reward of 90.
	/// </summary>
	public int UserGetCoinAdsReward()
	{
		SoundManager.Instance.PlaySFXSound("SFX_sell");
		int totalPrice = 0;
		int reward = 0;
		for (int i = 0; i < DataManager.Instance._upgradePrice[0]._data.Count; i++)
		{
			if (i <= DataManager.Instance.PlayerAtkLv)
			{
				totalPrice += DataManager.Instance._upgradePrice[0]._data[i];
			}
			if (i <= DataManager.Instance.PlayerSpeedLv)
			{
				totalPrice += DataManager.Instance._upgradePrice[0]._data[i];
			}
			if (i <= DataManager.Instance.PlayerDefLv)
			{
				totalPrice += DataManager.Instance._upgradePrice[0]._data[i];
			}
		}
		reward = (int)Mathf.Ceil(Mathf.Sqrt(totalPrice) * 12f / 10f) * 10;
		return reward;
	}

	public void OnEveryplay()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		// While recording, the button uploads the clip with the current score; otherwise it opens
		// the recording view.
		if (EveryplayManager.Instance.IsRecording())
		{
			EveryplayManager.Instance.UploadEveryplay("Score", GameManager.Instance.GameScore);
		}
		else
		{
			EveryplayManager.Instance.OpenEveryPlay();
		}
	}

	public void OnShared()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		string desc = string.Format(LocalTextData.GetLocalText("TEXT_SHARE_FACEBOOK_IOS", DataManager.Instance._languageKey), GameManager.Instance.GameScore);
		NativeShareManager.Instance.ShareMedia("DevilEater", desc);
	}
}
