/*
 * Runs one stat upgrade panel, picked by the GameObject's name: attack, attack speed or defence.
 * Start reads the saved level and price through CheckName and the three passive unlock levels and
 * names through CheckPassive. SetRotate then places the normal and passive boxes evenly on a wheel
 * and turns the _bullet pointer to the current level. OnBuy spends coins, advances the level
 * through CheckName and animates the pointer one slot with Rotate, swapping box sprites as they
 * are passed. At unlock levels ShowNewSkill flips _newSkill every half second, so the increase
 * label blinks with a highlighted new-skill label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class UpgradeStats : MonoBehaviour
{
	/// <summary>
	/// When true, each purchase also raises the saved level in DataManager. When false, only the
	/// local _Index advances.
	/// </summary>
	public bool _Save;
	public UpgradeController _upgradeController;
	public List<RectTransform> _normalBox;
	public List<RectTransform> _passiveBox;
	/// <summary>
	/// Passive names in unlock order, filled by CheckPassive. Entries 0 to 2 feed GetPassiveData
	/// and the three unlock icons.
	/// </summary>
	public List<string> _unlockPassive;
	public Text _showPrice;
	/// <summary>
	/// Running angle in degrees that SetRotate adds xSpace to after placing each box.
	/// </summary>
	private float _currentSpace;
	/// <summary>
	/// Target angle of the pointer: xSpace for each level reached.
	/// </summary>
	private float _indexSpace;
	private int _totalIndex;
	private int _normalIndex;
	private int _passiveIndex;
	/// <summary>
	/// Counts of normal and passive boxes already passed. They choose which box Rotate changes next
	/// and which passive OnBuy adds at the end.
	/// </summary>
	private int _normalToIndex;
	private int _passiveToIndex;

	public int _Index;
	/// <summary>
	/// Levels at which the first, second and third passive unlock. They are also the wheel slots
	/// that hold passive boxes.
	/// </summary>
	private int first;
	private int second;
	private int third;
	public int price;

	public Image _FirstSkillUnlock;
	public Image _SecondSkillUnlock;
	public Image _ThirdSkillUnlock;

	public GameObject _bullet;
	private float xSpace = 35;
	private float xStart = -310;

	public float _showCurrentUpgradeStat;

	public GameObject _isUpgrade;
	public GameObject _UpgradeDone;
	public bool upgradeDone;

	public Text showIncText;
	public Text showIncrease;
	PassiveData tempData;

    StringBuilder _string;

    IEnumerator Start()
	{
		_unlockPassive = new List<string>();
        _string = new StringBuilder();

		// Must come after _string is created, because it formats the increase label. It also loads
		// _Index and price from the saved level.
		CheckName(true);

		CheckPassive();

		// Replaces the third unlock level read just above with 14, so SetRotate and OnBuy's
		// CheckName use slot 14 for the third passive.
		third = 14;
		// SetRotate has no yield before its yield break, so it runs to the end here. The next line
		// relies on that, since it uses the xSpace SetRotate has just recomputed.
		StartCoroutine(SetRotate());
		// For example, 12 normal and 3 passive boxes give xSpace 24, and at level 5 the pointer
		// starts at 120 degrees.
		_indexSpace += xSpace * _Index;
		Vector3 setEulerAngle = new Vector3(0f, 0f, _indexSpace);
		_bullet.transform.localRotation = Quaternion.Euler(setEulerAngle);
		// At level 15 or higher the buy part is swapped for the done part and the price label is
		// left unset.
		if(_Index >= 15)
		{
			_isUpgrade.SetActive(false);
			_UpgradeDone.SetActive(true);
			_upgradeController.CalculateAll();
			yield break;
		}
		_upgradeController.CalculateAll();
		_showPrice.text = price.ToString();
		yield break;
	}

	/// <summary>
	/// Runs before Start on the first activation and again on every re-enable. It reloads the
	/// unlock levels and _Index from saved data.
	/// </summary>
	void OnEnable()
	{
		SetSpecialWeapon();
		// The iterator is made once and reused, so a restart continues the same loop and does not
		// build a new one.
		if(_newSkillRutine == null)
		{
			_newSkillRutine = ShowNewSkill();
		}
		// Blinks only while the level sits on an unlock slot: first, second or 14.
		if(_Index == first || _Index == second || _Index == 14)
		{
			StopCoroutine(_newSkillRutine);
			StartCoroutine(_newSkillRutine);
		}
		else
		{
			StopCoroutine(_newSkillRutine);
		}
	}

	IEnumerator SetRotate()
	{
		_normalIndex = 0;
		_passiveIndex = 0;
		_totalIndex = _normalBox.Count + _passiveBox.Count;
		xSpace = 360f / _totalIndex;
		int i = 0;
		// For example, with first 4, second 9 and third 14 on 15 slots, slots 4, 9 and 14 take the
		// passive boxes in order and the rest take normal boxes in order. Slots below _Index count
		// as already passed and show their unlock icons.
		while(i < _totalIndex)
		{
			if(i == first)
			{
				if(_Index>i)
				{
					_passiveToIndex++;
                    tempData = GetPassiveData(0);
                    _FirstSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite(tempData._icon);
				}
				_passiveBox[_passiveIndex++].rotation = Quaternion.Euler(0f, 0f, -_currentSpace);
				_currentSpace +=xSpace;
			}
			else if(i == second)
			{
				if(_Index >i)
				{
                    tempData = GetPassiveData(1);
					_passiveToIndex++;
                    _SecondSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite(tempData._icon);
				}
				_passiveBox[_passiveIndex++].rotation = Quaternion.Euler(0f, 0f, -_currentSpace);
				_currentSpace +=xSpace;
			}
			else if(i == third)
			{
				if(_Index > i)
				{
                    tempData = GetPassiveData(2);
					_passiveToIndex++;
                    _ThirdSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite(tempData._icon);
				}
				_passiveBox[_passiveIndex++].rotation = Quaternion.Euler(0f, 0f, -_currentSpace);
				_currentSpace +=xSpace;
			}
			else
			{
				if(_Index > i) _normalToIndex++;
				_normalBox[_normalIndex++].rotation = Quaternion.Euler(0f, 0f, -_currentSpace);
				_currentSpace +=xSpace;
			}
			i++;
		}
		yield break;
	}

	IEnumerator Rotate(Vector3 moveTo)
	{
		// _Index has already been advanced by CheckName, so one past an unlock level means this
		// purchase just crossed a passive box. _passiveToIndex picks which icon to set.
		if(_Index == first + 1 || _Index == second + 1 || _Index == third + 1)
		{
			if(_passiveToIndex == 0)
			{
                tempData = GetPassiveData(0);
                _FirstSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite(tempData._icon);
			}
			if(_passiveToIndex == 1)
			{
                tempData = GetPassiveData(1);
                _SecondSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite(tempData._icon);
			}
			if(_passiveToIndex == 2)
			{
                tempData = GetPassiveData(2);
				_ThirdSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite(tempData._icon);
			}
			_passiveToIndex++;
		}
		else
		{
			// Otherwise the next unpassed normal box takes the upgraded sprite.
			_normalBox[_normalToIndex++].gameObject.GetComponent<Image>().sprite = _upgradeController._sprite._onUpgrade;
		}
		float timeSinceStarted = 0f;
		while(true)
		{
			timeSinceStarted += Time.deltaTime;
			// The start of each Lerp is the pointer's current angle, so each frame closes a
			// fraction timeSinceStarted of the remaining gap, which Lerp clamps to 0 to 1.
			_bullet.transform.localRotation = Quaternion.Euler(Vector3.Lerp(_bullet.transform.localRotation.eulerAngles, moveTo, timeSinceStarted));
			// Stops after 0.3 seconds of elapsed time, wherever the pointer is then.
			if(timeSinceStarted >= 0.3f)
			{
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public void OnBuy()
	{
		// The check uses price as the last CheckName call left it. CheckName below then reloads
		// price for the current level before the deduction.
		if(DataManager.Instance._coin < price)
		{
			return;
		}
		// Once upgradeDone is set, CheckName is skipped, so the level and price stay fixed.
		if(!upgradeDone)
		{
			CheckName(false);
		}
		DataManager.Instance._coin -= price;
		AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.UPGRADECOUNT, 1);
		// _Index here is the level after the increment in CheckName.
		if(_Index <= 14)
		{
			_indexSpace += xSpace;
			Vector3 RotTo = new Vector3(0f, 0f, _indexSpace);
			StartCoroutine(Rotate(RotTo));
			// Same unlock-slot test as in OnEnable. This relies on OnEnable having created
			// _newSkillRutine.
			if(_Index == first || _Index == second || _Index == 14)
			{
				StopCoroutine(_newSkillRutine);
				StartCoroutine(_newSkillRutine);
			}
			else
			{
				StopCoroutine(_newSkillRutine);
				// Setting the property to false also rewrites the label to the plain increase
				// text.
				_newSkill = false;
			}
		}
		else
		{
            // Reached when the level has gone past 14: the third icon is shown and the panel
            // switches to done.
            tempData = GetPassiveData(2);
            _ThirdSkillUnlock.sprite = _upgradeController._sprite.GetIconSprite(tempData._icon);
			if(!upgradeDone)
			{
				// The upgradeDone guard means this component adds the passive once. The entry
				// added is the _unlockPassive item at _passiveToIndex.
				PassiveManager.Instance.AddPassive(_unlockPassive[_passiveToIndex]);
			}
			_isUpgrade.SetActive(false);
			_UpgradeDone.SetActive(true);
			upgradeDone = true;
			StopCoroutine(_newSkillRutine);
			_newSkill = false;
		}
	}

	public void OnStatsView()
	{
		_upgradeController._showStatsInfo.gameObject.SetActive(true);
        // Passes the passive names, how many are unlocked and this panel's position, so the info
        // view can show them beside it.
        _upgradeController._showStatsInfo.ShowStatsInfo(_unlockPassive, _passiveToIndex, gameObject.transform.localPosition);
	}

    /// <summary>
    /// The index must be 0 to 2 and CheckPassive must have filled the list first, or the List
    /// indexer throws.
    /// </summary>
    PassiveData GetPassiveData(int index)
	{
		return DataManager.Instance.GetPassiveData(_unlockPassive[index]);
	}

	public void CheckPassive()
	{
		// string.Compare here is case- and culture-sensitive. A name matching none of the three
		// leaves first, second and third at their current values and the list empty.
		if(string.Compare(this.name, "UpgradeAtk") == 0)
		{
			first = DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._skillUnlock[0]._unlockLevel;
			second = DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._skillUnlock[1]._unlockLevel;
			third = DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._skillUnlock[2]._unlockLevel;
			_unlockPassive.Add(DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._skillUnlock[0]._passive);
			_unlockPassive.Add(DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._skillUnlock[1]._passive);
			_unlockPassive.Add(DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._skillUnlock[2]._passive);

			_string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText("TEXT_STAT_ATK", DataManager.Instance._languageKey), DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._increaseAmount);
            showIncText.text = _string.ToString();
            // Setting Length to 0 empties the shared builder so the next label starts blank.
            _string.Length = 0;
		}

		if(string.Compare(this.name, "UpgradeSpd") == 0)
		{
			first = DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._skillUnlock[0]._unlockLevel;
			second = DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._skillUnlock[1]._unlockLevel;
			third = DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._skillUnlock[2]._unlockLevel;
			_unlockPassive.Add(DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._skillUnlock[0]._passive);
			_unlockPassive.Add(DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._skillUnlock[1]._passive);
			_unlockPassive.Add(DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._skillUnlock[2]._passive);

            _string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText("TEXT_STAT_SPD", DataManager.Instance._languageKey), DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._increaseAmount);
            showIncText.text = _string.ToString();
            _string.Length = 0;
		}

		if(string.Compare(this.name, "UpgradeGrd") == 0)
		{
			first = DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._skillUnlock[0]._unlockLevel;
			second = DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._skillUnlock[1]._unlockLevel;
			third = DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._skillUnlock[2]._unlockLevel;
			_unlockPassive.Add(DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._skillUnlock[0]._passive);
			_unlockPassive.Add(DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._skillUnlock[1]._passive);
			_unlockPassive.Add(DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._skillUnlock[2]._passive);

			_string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText("TEXT_STAT_DEF", DataManager.Instance._languageKey), DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._increaseAmount);
            showIncText.text = _string.ToString();
            _string.Length = 0;
		}
	}

	/// <summary>
	/// Does the same unlock-level lookups as CheckPassive, without the list or label, and sets
	/// _Index from the saved level. Here third comes from data, not from the 14 set in Start.
	/// </summary>
	void SetSpecialWeapon()
	{
		if(string.Compare(this.name, "UpgradeAtk") == 0)
		{
			first = DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._skillUnlock[0]._unlockLevel;
			second = DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._skillUnlock[1]._unlockLevel;
			third = DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._skillUnlock[2]._unlockLevel;
			_Index = DataManager.Instance.PlayerAtkLv;
		}

		if(string.Compare(this.name, "UpgradeSpd") == 0)
		{
			first = DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._skillUnlock[0]._unlockLevel;
			second = DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._skillUnlock[1]._unlockLevel;
			third = DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._skillUnlock[2]._unlockLevel;
			_Index = DataManager.Instance.PlayerSpeedLv;
		}

		if(string.Compare(this.name, "UpgradeGrd") == 0)
		{
			first = DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._skillUnlock[0]._unlockLevel;
			second = DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._skillUnlock[1]._unlockLevel;
			third = DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._skillUnlock[2]._unlockLevel;
			_Index = DataManager.Instance.PlayerDefLv;
		}
	}

	/// <summary>
	/// With start true it loads the level, price and total bonus. With start false it does one
	/// purchase step. It returns true only when the name matched a stat.
	/// </summary>
	public bool CheckName(bool start)
	{
		if(string.Compare(this.name, "UpgradeAtk") == 0)
		{
			if(!start)
			{
				if(_Save) DataManager.Instance.PlayerAtkLv++;
				// For example, at level 3, price becomes the level-3 price, the label shows the
				// level-4 price and _Index becomes 4. At _Index == third, say 14, the label keeps
				// the level-14 price and _Index still becomes 15.
				if(_Index != third)
				{
					price =DataManager.Instance._upgradePrice[(int)E.Upgrade.Attack]._data[_Index];
					_showPrice.text = DataManager.Instance._upgradePrice[(int)E.Upgrade.Attack]._data[++_Index].ToString();
				}
				else
				{
					price =DataManager.Instance._upgradePrice[(int)E.Upgrade.Attack]._data[_Index];
					_showPrice.text = DataManager.Instance._upgradePrice[(int)E.Upgrade.Attack]._data[_Index++].ToString();
				}
				// Adds one step's bonus to the running total, which is never reset.
				_showCurrentUpgradeStat += DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._increaseAmount;
				_upgradeController.CalculateAll();
			}
			else
			{
				_Index = DataManager.Instance.PlayerAtkLv;
				price =DataManager.Instance._upgradePrice[(int)E.Upgrade.Attack]._data[_Index];
				// For example, at level 4 with an increase of 2 the total grows by 8, on top of
				// any value set in the Inspector.
				_showCurrentUpgradeStat += _Index * DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._increaseAmount;
			}
			
			_string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText("TEXT_STAT_ATK", DataManager.Instance._languageKey), _showCurrentUpgradeStat);
            showIncrease.text = _string.ToString();
            _string.Length = 0;
            return true;
		}

		if(string.Compare(this.name, "UpgradeSpd") == 0)
		{
			if(!start)
			{
				if(_Save) DataManager.Instance.PlayerSpeedLv++;
				if(_Index != third)
				{
					price =DataManager.Instance._upgradePrice[(int)E.Upgrade.AttackSpeed]._data[_Index];
					_showPrice.text = DataManager.Instance._upgradePrice[(int)E.Upgrade.AttackSpeed]._data[++_Index].ToString();
				}
				else
				{
					price =DataManager.Instance._upgradePrice[(int)E.Upgrade.AttackSpeed]._data[_Index];
					_showPrice.text = DataManager.Instance._upgradePrice[(int)E.Upgrade.AttackSpeed]._data[_Index++].ToString();
				}
				_showCurrentUpgradeStat += DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._increaseAmount;
				_upgradeController.CalculateAll();
			}
			else
			{
				_Index = DataManager.Instance.PlayerSpeedLv;
				price =DataManager.Instance._upgradePrice[(int)E.Upgrade.AttackSpeed]._data[_Index];
				_showCurrentUpgradeStat += _Index * DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._increaseAmount;
			}

			_string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText("TEXT_STAT_SPD", DataManager.Instance._languageKey), _showCurrentUpgradeStat);
            showIncrease.text = _string.ToString();
            _string.Length = 0;
            return true;
		}

		if(string.Compare(this.name, "UpgradeGrd") == 0)
		{
			if(!start)
			{
				if(_Save) DataManager.Instance.PlayerDefLv++;
				if(_Index != third)
				{
					price =DataManager.Instance._upgradePrice[(int)E.Upgrade.Defence]._data[_Index];
					_showPrice.text = DataManager.Instance._upgradePrice[(int)E.Upgrade.Defence]._data[++_Index].ToString();
				}
				else
				{
					price =DataManager.Instance._upgradePrice[(int)E.Upgrade.Defence]._data[_Index];
					_showPrice.text = DataManager.Instance._upgradePrice[(int)E.Upgrade.Defence]._data[_Index++].ToString();
				}
				_showCurrentUpgradeStat += DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._increaseAmount;
				_upgradeController.CalculateAll();
			}
			else
			{
				_Index = DataManager.Instance.PlayerDefLv;
				price =DataManager.Instance._upgradePrice[(int)E.Upgrade.Defence]._data[_Index];
				_showCurrentUpgradeStat += _Index * DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._increaseAmount;
			}

			_string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText("TEXT_STAT_DEF", DataManager.Instance._languageKey), _showCurrentUpgradeStat);
            showIncrease.text = _string.ToString();
            _string.Length = 0;
            return true;
		}
		// No stat matched, so nothing was loaded.
		return false;
	}

	/// <summary>
	/// The setter rewrites showIncText each time it runs, so every toggle of the blink shows at
	/// once.
	/// </summary>
	private bool _newSkill
	{
		get
		{
			return newSkill;
		}

		set
		{
			// False brings back the stat name with its per-level increase.
			if(!value)
			{
				if(string.Compare(this.name, "UpgradeAtk") == 0)
				{
					_string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText("TEXT_STAT_ATK", DataManager.Instance._languageKey), DataManager.Instance._upgradeData[(int)E.Upgrade.Attack]._data._increaseAmount);
				}
				else if(string.Compare(this.name, "UpgradeSpd") == 0)
				{
					_string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText("TEXT_STAT_SPD", DataManager.Instance._languageKey), DataManager.Instance._upgradeData[(int)E.Upgrade.AttackSpeed]._data._increaseAmount);
				}
				else if(string.Compare(this.name, "UpgradeGrd") == 0)
				{
					_string.AppendFormat("{0} +{1}", LocalTextData.GetLocalText("TEXT_STAT_DEF", DataManager.Instance._languageKey), DataManager.Instance._upgradeData[(int)E.Upgrade.Defence]._data._increaseAmount);
				}
                showIncText.text = _string.ToString();
                _string.Length = 0;
                newSkill = value;
			}
			else
			{
		        // True shows the localized new-skill text in yellow through Unity rich text.
		        _string.AppendFormat("<color=yellow>{0}</color>", LocalTextData.GetLocalText("TEXT_NEW_SKILL", DataManager.Instance._languageKey));
		        showIncText.text = _string.ToString();
		        _string.Length = 0;
		        newSkill = value;
			}
		}
	}

	bool newSkill;
	IEnumerator _newSkillRutine;
	/// <summary>
	/// Alternates _newSkill every 0.5 seconds for as long as it runs. Its first toggle comes after
	/// the first wait, by which time Start has created _string.
	/// </summary>
	IEnumerator ShowNewSkill()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(_newSkill)
			{
				_newSkill = false;
			}
			else
			{
				_newSkill = true;
			}
		}
	}
}
