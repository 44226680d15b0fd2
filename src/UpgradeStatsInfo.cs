/*
 * Shows one upgradeable stat in the shop. It draws a row of step markers with a progress bar,
 * shows the increase text and the price, and handles buying. OnEnable reads the three skill unlock
 * levels and lays out the markers through SetCurrent, then sizes the bar. OnBuy spends coins,
 * raises the stored level through the index setter and starts SetProgress. SetProgress animates
 * the bar and then reruns SetCurrent, so that newly bought markers play their upgrade animation.
 * _xSpace is the running x coordinate that SetCurrent writes and each marker reads while it is
 * being placed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeStatsInfo : MonoBehaviour
{
	public ShopController _controller;

	public List<UpgradeStatsItem> _stats;

	public RectTransform _progres;

	public E.STATSTYPE _type;

	public Coroutine _rutine;

	/// <summary>
	/// These hold the levels at which the three skill markers sit in the row; OnEnable reads them
	/// from upgrade data.
	/// </summary>
	private int first;

	private int second;

	private int third;

	public float _xSpace;

	public Text _showIncText;

	public Text _showPriceText;

	public Button _buyButton;

	public GameObject _upgradeMax;

	public CanvasGroup _buyButtonDeemd;

	public bool _max;

	public bool isUpgrade;

	private float space = 25f;

	private float skillSpace = 32.5f;

	private StringBuilder _string = new StringBuilder();

	private Vector2 progress
	{
		get
		{
			return _progres.sizeDelta;
		}
		set
		{
			_progres.sizeDelta = value;
		}
	}

	/// <summary>
	/// The getter returns the saved level for _type, or 0 for any other type. The setter ignores
	/// the assigned value: each assignment raises that level by one, triggers the player animation
	/// and reports the upgrade. So index++ adds exactly one level.
	/// </summary>
	private int index
	{
		get
		{
			switch (_type)
			{
			case E.STATSTYPE.ATK:
				return DataManager.Instance.PlayerAtkLv;
			case E.STATSTYPE.DEF:
				return DataManager.Instance.PlayerDefLv;
			case E.STATSTYPE.SPD:
				return DataManager.Instance.PlayerSpeedLv;
			default:
				return 0;
			}
		}
		set
		{
			switch (_type)
			{
			case E.STATSTYPE.ATK:
				DataManager.Instance.PlayerAtkLv++;
				_controller._playerAni.SetTrigger("ATK");
				break;
			case E.STATSTYPE.DEF:
				DataManager.Instance.PlayerDefLv++;
				_controller._playerAni.SetTrigger("DEF");
				break;
			case E.STATSTYPE.SPD:
				DataManager.Instance.PlayerSpeedLv++;
				_controller._playerAni.SetTrigger("SPD");
				break;
			}
			AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.UPGRADECOUNT, 1);
			AnalyticsManager.UpgradeStats(_type);
		}
	}

	/// <summary>
	/// The price depends on the stat type and the current level, so it changes after every
	/// purchase.
	/// </summary>
	private int price => DataManager.Instance._upgradePrice[(int)_type]._data[index];

	private void OnEnable()
	{
		_xSpace = 0f;
		first = DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[0]._unlockLevel;
		second = DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[1]._unlockLevel;
		third = DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[2]._unlockLevel;
		// StartCoroutine runs SetCurrent's loop before the first yield, so _xSpace is complete
		// before the lines below use it. isUpgrade is still false for this first layout, so no
		// marker plays its upgrade animation.
		_rutine = StartCoroutine(SetCurrent(OnEnable: true));
		SetStats();
		SetPrice();
		float xOffset = 0f;
		// At levels 0 and 1 the bar keeps its width. Otherwise it ends at the marker two steps
		// below the level. When the level is two past the first or second skill level, it is
		// widened by _xSpace/17.
		if (index != 0 && index != 1)
		{
			if (index == first + 2 || index == second + 2)
			{
				xOffset = _xSpace / 17f;
			}
			progress = new Vector2(_stats[index - 2].gameObject.transform.localPosition.x + xOffset, progress.y);
		}
		isUpgrade = true;
	}

	public void OnBuy()
	{
		if (DataManager.Instance._coin >= price)
		{
			DataManager.Instance._coin -= price;
			TrackingManager.TrackGoldUse(price, TrackingManager.GoldUseType.Upgrade);
			// Spends the coins before raising the level, because price is read from the current
			// level.
			index++;
			_controller.CalculateAll();
			SetPrice();
			SoundManager.Instance.PlaySFXSound("SFX_sell");
			StartCoroutine(SetProgress());
		}
		else
		{
			SoundManager.Instance.PlaySFXSound("SFX_bt_unable");
			PopupManager.Instance.ActiveTostPopUp(LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey), null);
		}
	}

	public void SetPrice()
	{
		// Level 15 and above count as maxed: the button is disabled, the max marker is shown, and
		// the price text is left unchanged.
		if (index >= 15)
		{
			_buyButton.interactable = false;
			_upgradeMax.SetActive(true);
			return;
		}
		_showPriceText.text = price.ToString();
		if (DataManager.Instance._coin >= price)
		{
			_buyButtonDeemd.alpha = 1f;
		}
		else
		{
			_buyButtonDeemd.alpha = 0.6f;
		}
	}

	private void SetStats()
	{
		string localText = LocalTextData.GetLocalText($"TEXT_STAT_{GetString()}", DataManager.Instance._languageKey);
		_string.AppendFormat("{0} +{1}", localText, DataManager.Instance._upgradeData[(int)_type]._data._increaseAmount);
		_showIncText.text = _string.ToString();
		// Clearing the shared builder keeps later calls from appending to old text.
		_string.Length = 0;
	}

	private IEnumerator SetCurrent(bool OnEnable)
	{
		_xSpace = 0f;
		for (int i = 0; i < _stats.Count; i++)
		{
			// Markers below the current level count as bought. SetItem receives this as its lock
			// flag.
			bool bought = ((i >= index) ? false : true);
			if (i == first)
			{
				// A skill marker adds 12.5 + 32.5 before it is placed and 32.5 - 12.5 after, so it
				// takes 65 units of width against 25 for a normal step. With first at 3, normal
				// markers sit at 25, 50 and 75, the skill marker at 120, and the next normal
				// marker at 165.
				_xSpace += space / 2f;
				_xSpace += skillSpace;
				_stats[i].SetItem(this, E.UPGRADETYPE.SKILL, _type, bought, i, DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[0]._passive, isUpgrade, OnEnable);
				_xSpace += skillSpace;
				_xSpace -= space / 2f;
				continue;
			}
			if (i == second)
			{
				_xSpace += space / 2f;
				_xSpace += skillSpace;
				_stats[i].SetItem(this, E.UPGRADETYPE.SKILL, _type, bought, i, DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[1]._passive, isUpgrade, OnEnable);
				_xSpace += skillSpace;
				_xSpace -= space / 2f;
				continue;
			}
			if (i == third)
			{
				_xSpace += space / 2f;
				_xSpace += skillSpace;
				_stats[i].SetItem(this, E.UPGRADETYPE.SKILL, _type, bought, i, DataManager.Instance._upgradeData[(int)_type]._data._skillUnlock[2]._passive, isUpgrade, OnEnable);
				_xSpace += skillSpace;
				_xSpace -= space / 2f;
				continue;
			}
			_xSpace += space;
			_stats[i].SetItem(this, E.UPGRADETYPE.NORMAL, _type, bought, i, "null", isUpgrade, OnEnable);
		}
		yield return null;
		// This runs one frame after the layout.
		if (index >= 15)
		{
			_buyButton.interactable = false;
		}
	}

	private IEnumerator SetProgress()
	{
		float timeSinceStarted = 0f;
		float moveTo = 0f;
		PopupManager.Instance._toastText.color = new Color(_showIncText.color.r, _showIncText.color.b, _showIncText.color.g);
		PopupManager.Instance.ActiveTostPopUp(_showIncText.text, _showIncText.color, _controller._sprite._toastNoti[(int)(_type + 1)]);
		_controller._upgradeParticle[(int)_type].Play();
		DataManager.Instance.CheckCoinUseable();
		if (index != 0 && index != 1)
		{
			// Levels 0 and 1 leave the target at 0. A skill marker target is pushed 20 units
			// further.
			moveTo = _stats[index - 2].gameObject.transform.localPosition.x;
			if (_stats[index - 2]._type == E.UPGRADETYPE.SKILL)
			{
				moveTo += 20f;
			}
		}
		while (true)
		{
			// Each pass moves the bar 1.5% further toward the target than the pass before, so it
			// eases in. The loop ends once the bar is within 0.1 of the target or past it.
			timeSinceStarted += 0.015f;
			yield return new WaitForSeconds(0.001f);
			float newX = Mathf.Lerp(progress.x, moveTo, timeSinceStarted);
			progress = new Vector2(newX, progress.y);
			if (Mathf.Approximately(newX, moveTo) || newX >= moveTo - 0.1f)
			{
				// The enable-time layout coroutine is stopped before the markers are redrawn with
				// OnEnable false, which lets newly bought ones animate.
				StopCoroutine(_rutine);
				_rutine = StartCoroutine(SetCurrent(OnEnable: false));
				SetStats();
				break;
			}
		}
	}

	private string GetString()
	{
		switch (_type)
		{
		case E.STATSTYPE.SPD:
			return "SPD";
		case E.STATSTYPE.DEF:
			return "DEF";
		case E.STATSTYPE.ATK:
			return "ATK";
		default:
			return string.Empty;
		}
	}
}
