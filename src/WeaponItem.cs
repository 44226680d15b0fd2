/*
 * Shows one weapon card in the shop and runs its unlock, purchase and equip flow. SetItem copies a
 * WeaponData record into fields and UI, then sets _itemUnlock, whose setter switches between the
 * locked and unlocked views. Buying goes through OnWeaponBuy, then to the controller's remind
 * popup, while WeaponBuy handles the coin and in-app paths. A successful unlock ends in
 * OnItemSelectToEquip, which moves the controller's _currentWeapon to this card and swaps passives
 * with the PassiveManager.
 */
using System.Collections.Generic;
using System.Text;
using MacaronSDK;
using UnityEngine;
using UnityEngine.UI;

public class WeaponItem : MonoBehaviour
{
	public WeaponItemInfo _info;

	public UpgradeItemSprite _sprite;

	public ShopController _controller;

	public CanvasGroup _deemd;

	public Transform _infoTransform;

	public WeaponData _data;

	public Image _weaponBG;

	public Image _weaponSprite;

	public Image _paymantSprite;

	public Button _buyButton;

	public Text _weaponName;

	public Text _weaponDmg;

	public Text _WeaponPackageName;

	public Text _weaponPrice;

	public List<Image> _skillSprite;

	public GameObject _unlockInfo;

	public GameObject _lockInfo;

	public GameObject _packageInfo;

	public GameObject _selectedSprite;

	public int _id;

	public string _name;

	public string _desc;

	public float _damage;

	public E.UNLOCKTYPE _type;

	public int _unlockGoldPrice;

	public string _unlockIAPCode;

	public string _unlockid;

	public List<string> _passive;

	private bool itemUnlock;

	public StringBuilder _string = new StringBuilder();

	/// <summary>
	/// True shows the locked view and false the unlocked view, despite the name. The view is
	/// updated before the flag is stored.
	/// </summary>
	public bool _itemUnlock
	{
		get
		{
			return this.itemUnlock;
		}
		set
		{
			if (value)
			{
				SetLock();
			}
			else
			{
				SetUnlock();
			}
			this.itemUnlock = value;
		}
	}

	public void SetItem(ShopController controller, WeaponData data, bool isLocked, int ID)
	{
		_sprite = PassiveManager.Instance._sprite;
		_controller = controller;
		_data = data;
		_weaponSprite.sprite = _sprite.GetGunSprite(_data._assetName);
		_name = LocalTextData.GetLocalText(data._name, DataManager.Instance._languageKey);
		_desc = data._desc;
		_damage = data._damage;
		_type = data._type;
		_unlockGoldPrice = data._unlockGoldPrice;
		_unlockIAPCode = data._unlockIAPCode;
		_unlockid = data._unlockid;
		_passive = data._passive;
		_weaponName.text = _name;
		_weaponDmg.text = $"{_damage.ToString()} DMG";
		_weaponPrice.text = _unlockGoldPrice.ToString();
		if (_passive.Count == 0)
		{
			for (int i = 0; i < _skillSprite.Count; i++)
			{
				_skillSprite[i].gameObject.SetActive(value: false);
			}
		}
		else
		{
			// Each skill slot gets the icon of the passive at the same position. Slots beyond the
			// weapon's passive count are hidden, and passives beyond the slot count are not shown.
			for (int j = 0; j < _skillSprite.Count; j++)
			{
				if (j >= _passive.Count)
				{
					_skillSprite[j].gameObject.SetActive(value: false);
					continue;
				}
				_skillSprite[j].gameObject.SetActive(value: true);
				PassiveData passiveData = DataManager.Instance.GetPassiveData(_passive[j]);
				_skillSprite[j].sprite = _sprite._skillOn[passiveData._index];
			}
		}
		_id = ID;
		_itemUnlock = isLocked;
	}

	public void SetLock(bool isLocked)
	{
		_sprite = PassiveManager.Instance._sprite;
		_itemUnlock = isLocked;
	}

	private void SetLock()
	{
		_unlockInfo.SetActive(value: false);
		_lockInfo.SetActive(value: true);
		// For coin unlocks the card is dimmed to 0.6 when the balance is below the price. For IAP
		// unlocks the price text shows _unlockid. Package weapons swap the lock panel for the
		// package panel when one exists.
		if (_type == E.UNLOCKTYPE.COIN)
		{
			_paymantSprite.gameObject.transform.localPosition = new Vector3(_paymantSprite.gameObject.transform.localPosition.x, -3.6f);
			if (DataManager.Instance._coin >= _unlockGoldPrice)
			{
				_deemd.alpha = 1f;
			}
			else
			{
				_deemd.alpha = 0.6f;
			}
			_paymantSprite.sprite = _sprite._coinPurchase;
			_paymantSprite.SetNativeSize();
		}
		else if (_type == E.UNLOCKTYPE.IAP)
		{
			_paymantSprite.sprite = _sprite._inAppPurchase;
			_paymantSprite.SetNativeSize();
			_paymantSprite.gameObject.transform.localPosition = new Vector3(_paymantSprite.gameObject.transform.localPosition.x, -3.6f);
			_weaponPrice.text = _unlockid;
		}
		else if (_type == E.UNLOCKTYPE.PACKAGE)
		{
			_lockInfo.SetActive(value: false);
			if (_packageInfo != null)
			{
				_packageInfo.SetActive(value: true);
				_WeaponPackageName.text = LocalTextData.GetLocalText("TEXT_PKG_TITLE", DataManager.Instance._languageKey);
			}
		}
		_weaponBG.sprite = _sprite._weaponLockBG;
	}

	private void SetUnlock()
	{
		_unlockInfo.SetActive(value: true);
		_lockInfo.SetActive(value: false);
		if (_packageInfo != null)
		{
			_packageInfo.SetActive(value: false);
		}
		_weaponBG.sprite = _sprite._weaponUnlockBG;
	}

	public void OnItemSelectToEquip()
	{
		SoundManager.Instance.PlaySFXSound("SFX_gunSelect");
		// This expects the controller to already hold a current weapon. Reselecting that same
		// weapon does nothing.
		if (_controller._currentWeapon != this)
		{
			_controller._currentWeapon._selectedSprite.gameObject.SetActive(value: false);
			_controller._currentWeapon._unlockInfo.SetActive(value: true);
			// Both passive loops read through _controller._currentWeapon. The old weapon's
			// passives are therefore removed before the field is reassigned, and the new weapon's
			// passives are added after.
			for (int i = 0; i < _controller._currentWeapon._passive.Count; i++)
			{
				PassiveManager.Instance.DeletePassive(_controller._currentWeapon._passive[i]);
			}
			_selectedSprite.gameObject.SetActive(value: true);
			_controller._currentWeapon = this;
			for (int j = 0; j < _controller._currentWeapon._passive.Count; j++)
			{
				PassiveManager.Instance.AddPassive(_controller._currentWeapon._passive[j]);
			}
			PassiveManager.Instance.SetWeaponData(_controller._currentWeapon._damage);
			DataManager.Instance.PlayerEquipID = _id;
			_controller._playerAni.SetTrigger("Equip");
			_controller.CalculateAll();
		}
	}

	public void UnLockThisItem()
	{
		SoundManager.Instance.PlaySFXSound("SFX_success");
		AnalyticsManager.WeaponBuy(_data._name);
		// The flag is cleared before SetItemData so that the saved value is the unlocked state.
		_itemUnlock = false;
		DataManager.Instance.SetItemData(_id, _itemUnlock);
		AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GUNUNLOCK, 1);
		_controller._showBuyInfo.gameObject.SetActive(value: true);
		_controller._showBuyInfo.ShowBuyWeaponInfo(this);
		OnItemSelectToEquip();
	}

	public void WeaponBuy()
	{
		if (_type == E.UNLOCKTYPE.IAP)
		{
			// Debug builds unlock without a store purchase.
			if (Debug.isDebugBuild)
			{
				UnLockThisItem();
				return;
			}
			System.Action<IAPManager.PurchaseResult> callback = delegate(IAPManager.PurchaseResult result)
			{
				switch (result.result.response)
				{
				// A new purchase is tracked before it unlocks. An already-owned purchase unlocks
				// without tracking. Cancellations and any other result leave the card locked.
				case IAPResponse.SUCCESS:
					TrackingManager.TrackBuyWeapon(_data._id);
					UnLockThisItem();
					_unlockInfo.SetActive(value: false);
					break;
				case IAPResponse.ALREADY_PURCHASED:
					UnLockThisItem();
					_unlockInfo.SetActive(value: false);
					break;
				case IAPResponse.USER_CANCELED:
					break;
				default:
					break;
				}
			};
			IAPManager.Purchase(_unlockIAPCode, callback);
		}
		else if (_type == E.UNLOCKTYPE.COIN)
		{
			// The price is subtracted here without a balance check; OnWeaponBuy compares the
			// balance before it opens the remind popup. Package weapons match neither branch, so
			// they are not changed here.
			DataManager.Instance._coin -= _unlockGoldPrice;
			TrackingManager.TrackGoldUse(_unlockGoldPrice, TrackingManager.GoldUseType.Buy_weapon);
			TrackingManager.TrackBuyWeapon(_data._id);
			AnalyticsManager.WeaponBuy(_data._name);
			_itemUnlock = false;
			SoundManager.Instance.PlaySFXSound("SFX_success");
			_controller._showBuyInfo.gameObject.SetActive(value: true);
			_controller._showBuyInfo.ShowBuyWeaponInfo(this);
			DataManager.Instance.SetItemData(_id, _itemUnlock);
			AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GUNUNLOCK, 1);
			OnItemSelectToEquip();
			DataManager.Instance.CheckCoinUseable();
			_unlockInfo.SetActive(value: false);
		}
	}

	public void OnWeaponBuy()
	{
		// The balance is compared with _unlockGoldPrice whatever the unlock type.
		if (DataManager.Instance._coin < _unlockGoldPrice)
		{
			PopupManager.Instance.ActiveTostPopUp(LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_GOLD", DataManager.Instance._languageKey), Color.red, _controller._sprite._toastNoti[0]);
			SoundManager.Instance.PlaySFXSound("SFX_bt_unable");
		}
		else
		{
			SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
			_controller._remindPopUp.gameObject.SetActive(value: true);
			_controller._remindPopUp.ShowPopUp(this);
		}
	}

	public void OnWeaponShowInfo()
	{
		SoundManager.Instance.PlaySFXSound("SFX_quest_paper");
		_info.gameObject.SetActive(value: true);
		_info.ShowInfo(_sprite.GetGunSprite(_data._assetName), _name, _desc, _damage, _passive, _infoTransform, isCurrentWeapon: false);
	}

	/// <summary>
	/// This overload places the panel at a given transform in its current-weapon layout. The other
	/// overload places it at the card.
	/// </summary>
	public void OnWeaponShowInfo(Transform position)
	{
		_info.gameObject.SetActive(value: true);
		_info.ShowInfo(_sprite.GetGunSprite(_data._assetName), _name, _desc, _damage, _passive, position, isCurrentWeapon: true);
	}
}
