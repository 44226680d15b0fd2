using UnityEngine;
using System.Collections.Generic;

// 장착한 무기와 코스튬의 패시브, 무기 데미지와 총 그림을 들고 있는다. (부트 씬 0, 씬이 바뀌어도 남는다)
public class PassiveManager : MonoBehaviour
{
	private static PassiveManager _instance;
	public static PassiveManager Instance
	{
		get { return _instance; }
	}

	public UpgradeItemSprite _sprite;
	public Material _gunMaterial;
	public Material _gunInGameMaterial;

	public float _weaponDamage;
	public int _weaponHitEffectNum;

	//켜져 있는 패시브 ID
	private List<string> _passiveList = new List<string>();
	/// <summary>
	/// A value of -1 means no costume passive is in _passiveList.
	/// </summary>
	private int _costumeID = -1;
	private bool _adsBuffFlag;

	//광고 보상 버프: 다음 한 판에만 쓰인다. (읽으면 꺼진다)
	public bool AdsBuffFlag
	{
		// Reading gives the flag once and turns it off, so a second read returns false.
		get
		{
			bool flag = _adsBuffFlag;
			_adsBuffFlag = false;
			return flag;
		}
		set { _adsBuffFlag = value; }
	}

	void Awake()
	{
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

	//데이터 로딩 후 장착 무기와 코스튬의 패시브를 켠다.
	public void SetPassiveData()
	{
		// Clearing keeps repeated calls from stacking the same passives.
		_passiveList.Clear();
		_costumeID = -1;

		// PlayerEquipID must be a valid key of _weaponData.
		WeaponData weapon = DataManager.Instance._weaponData[DataManager.Instance.PlayerEquipID];
		for (int i = 0; i < weapon._passive.Count; i++)
		{
			AddPassive(weapon._passive[i]);
		}
		SetWeaponData(weapon._damage);
		_weaponHitEffectNum = weapon._hitEffect;

		SetCostumeData(DataManager.Instance.PlayerCostumeID);
	}

	public void SetWeaponData(float dmg)
	{
		_weaponDamage = dmg;
	}

	//이전 코스튬 패시브를 끄고 새 코스튬 패시브를 켠다. (무기와 같은 패시브도 코스튬 몫을 따로 넣는다)
	//상점의 코스튬은 패시브를 직접 바꾸고 새 ID 를 저장하기 전에 부른다: 그때는 ID 만 바꾼다.
	public void SetCostumeData(int costumeId)
	{
		// A costume not yet saved as the player's only updates the ID; the passives stay as they
		// are.
		if (costumeId != DataManager.Instance.PlayerCostumeID)
		{
			_costumeID = costumeId;
			return;
		}
		// Old costume passives are removed before the new ones are added, one entry each, so a
		// weapon copy of the same ID stays.
		if (_costumeID >= 0)
		{
			List<string> oldPassive = DataManager.Instance._costumeData[_costumeID]._passive;
			for (int i = 0; i < oldPassive.Count; i++)
			{
				DeletePassive(oldPassive[i]);
			}
		}

		_costumeID = costumeId;
		List<string> passive = DataManager.Instance._costumeData[costumeId]._passive;
		for (int i = 0; i < passive.Count; i++)
		{
			AddPassive(passive[i]);
		}
	}

	public void AddPassive(string id)
	{
		_passiveList.Add(id);
	}

	public void DeletePassive(string id)
	{
		// Only the first matching entry goes; an ID that isn't in the list leaves it unchanged.
		_passiveList.Remove(id);
	}

	//켜져 있는 패시브와 업그레이드 레벨로 열린 패시브의 합. 패시브의 _type 이 더할 PassiveEffect 필드 이름이다.
	public PassiveEffect GetPassiveData()
	{
		PassiveEffect effect = new PassiveEffect();

		//업그레이드 칸처럼 레벨이 _unlockLevel 을 넘으면 열린다. (공격, 속도, 방어 순서)
		List<string> passive = new List<string>(_passiveList);
		int[] level = { DataManager.Instance.PlayerAtkLv, DataManager.Instance.PlayerSpeedLv, DataManager.Instance.PlayerDefLv };
		for (int i = 0; i < level.Length; i++)
		{
			// Rows 0, 1 and 2 of _upgradeData must match the attack, speed and defence order of
			// level.
			foreach (Passive unlock in DataManager.Instance._upgradeData[i]._data._skillUnlock)
			{
				// The test is strict: an _unlockLevel of 3 first opens at level 4.
				if (level[i] > unlock._unlockLevel)
					passive.Add(unlock._passive);
			}
		}

		for (int i = 0; i < passive.Count; i++)
		{
			PassiveData data = DataManager.Instance.GetPassiveData(passive[i]);
			// A duplicate ID adds its amount twice, and an unknown _type adds nothing.
			switch (data._type)
			{
				case "totalDmgUp":
					effect._totalDmgUp += data._amount;
					break;
				case "critUp":
					effect._critUp += data._amount;
					break;
				case "caDmgUp":
					effect._caDmgUp += data._amount;
					break;
				case "speedUp":
					effect._speedUp += data._amount;
					break;
				case "fastSkillMotion":
					effect._fastSkillMotion += data._amount;
					break;
				case "spdUpAfterJguard":
					effect._spdUpAfterJguard += data._amount;
					break;
				case "jguardTimeIncrease":
					effect._jguardTimeIncrease += data._amount;
					break;
				case "totalDefUp":
					effect._totalDefUp += data._amount;
					break;
				case "totalSkillDmgUp":
					effect._totalSkillDmgUp += data._amount;
					break;
				case "reloadHitDecrease":
					// The cast truncates, so an amount of 1.9 adds 1.
					effect._reloadHitDecrease += (int)data._amount;
					break;
				case "shieldUp":
					effect._shieldUp += (int)data._amount;
					break;
			}
		}

		return effect;
	}
}
