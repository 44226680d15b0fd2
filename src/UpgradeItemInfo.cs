/*
 * Drives one weapon entry in the upgrade list. SetItem fills its labels and picks locked or
 * unlocked visuals. OnItemBuyItem spends coins from DataManager to unlock it, and
 * OnItemSelectToEquip makes it the controller's current weapon. Equipping swaps passives in
 * PassiveManager and refreshes the shared info panel, skill icons and totals through
 * UpgradeController. The controller's _currentItem is shared by every entry and must already point
 * to an item before another entry is selected, because the previous item is read before it is
 * replaced. OnItemViewWeaponData hands this entry to the weapon popup, which reads its public
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeItemInfo : MonoBehaviour {

	public UpgradeController _upgradeController;
	public Image _itemBG;
	
	public Image _itemSelected;
	public Image _itemImage;
	public Image _itemPaymant;
	public Image _itemCanBuy;
	public Image _itemlockSkillOne;
	
	public Text _itemNameText;
	public Text _itemPriceText;
	public Text _itemDmgText;

	public Text _itemUnNameText;
	public Text _itemUnDmgText;
	
	public string _itemName;
	public string _itemDesc;
	public int _itemDamage;
	public int _itemPrice;
	public List<string> _itemPassive;
	
	public GameObject _showButton;
	public GameObject _showInfo;
		
	[SerializeField]
	private bool _islocked = true;	
	/// <summary>
	/// Index into DataManager._weaponData and the saved item state. Only the WeaponData overload of
	/// SetItem assigns it.
	/// </summary>
	private int _id;

	private PassiveData tempPassive;

	/// <summary>
	/// Localizes the name and description with the current language key. ID should be the weapon's
	/// index in DataManager._weaponData, because equipping and the sprite lookup read that list by
	/// it.
	/// </summary>
	public void SetItem (WeaponData data, bool isLocked, int ID)
	{
		name = LocalTextData.GetLocalText (data._name, DataManager.Instance._languageKey);
		
		_itemName = LocalTextData.GetLocalText (data._name, DataManager.Instance._languageKey);
		_itemDesc = LocalTextData.GetLocalText (data._desc, DataManager.Instance._languageKey);
		// A fractional damage such as 12.9 is cut to 12 by the cast.
		_itemDamage = (int) data._damage;
		_itemPrice = data._unlockGoldPrice;
		
		_itemNameText.text = _itemName;
		_itemPriceText.text = _itemPrice + "";
		_itemDmgText.text = _itemDamage + " DMG";
		
		_itemUnNameText.text = _itemName;
		_itemUnDmgText.text = _itemDamage + " DMG";

		_itemSelected.sprite = _upgradeController._sprite._selectSprite;
		
		_islocked = isLocked;
		_itemPassive = data._passive;
		_id = ID;
		
		// Locked entries show the buy button. The can't-afford marker appears only when coins are
		// below the price: 90 coins against a price of 100 shows it, and exactly 100 hides it.
		if (_islocked) {
            _itemBG.sprite = _upgradeController._sprite._weaponLockBG;
			
			_showButton.SetActive(true);
            if (DataManager.Instance._coin >= _itemPrice) {
				_itemCanBuy.gameObject.SetActive(false);
			} else {
				_itemCanBuy.gameObject.SetActive(true);
			}
			_showInfo.SetActive(false);
		} else {
            _itemBG.sprite = _upgradeController._sprite._weaponUnlockBG;
			
			_showButton.SetActive(false);
			_showInfo.SetActive(true);
			_itemCanBuy.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sets only the name, damage, price and lock state. The damage label has no DMG suffix here,
	/// and the passive list and _id keep whatever they held before.
	/// </summary>
	public void SetItem (string name, int damage, int price, bool islocked) {
		this.name = name;
        
        _itemName = name;
		_itemDamage = damage;
		_itemPrice = price;
		
		_itemNameText.text = _itemName;
		_itemPriceText.text = _itemPrice + "";
		_itemDmgText.text = _itemDamage + "";
		
		_islocked = islocked;
		
		if (_islocked) {
            _itemBG.sprite = _upgradeController._sprite._weaponLockBG;

            _showButton.SetActive(true);
            if (DataManager.Instance._coin >= _itemPrice) {
				_itemCanBuy.gameObject.SetActive(false);
			} else {
				_itemCanBuy.gameObject.SetActive(true);
			}
			_showInfo.SetActive(false);
		} else {
            _itemBG.sprite = _upgradeController._sprite._weaponUnlockBG;
			
			_showButton.SetActive(false);
			_showInfo.SetActive(true);
			_itemCanBuy.gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Returns without change when coins fall short. Otherwise it deducts the price, saves the
	/// unlocked state under _id and reports one GUNUNLOCK before switching to unlocked visuals.
	/// </summary>
	public void OnItemBuyItem () {
        if(DataManager.Instance._coin < _itemPrice) {
			return;
		}
		
        DataManager.Instance._coin -= _itemPrice;
		_islocked = false;
        DataManager.Instance.SetItemData(_id, _islocked);
		
		AchievemantManager.Instance.CheckArchievemant(E.ACHIEVEMANT.GUNUNLOCK, 1);
		
		_itemBG.sprite = _upgradeController._sprite._weaponUnlockBG;
		
		_showButton.SetActive(false);
		_showInfo.SetActive(true);
        
	}
	
	/// <summary>
	/// Locked entries and the entry that is already current are ignored.
	/// </summary>
	public void OnItemSelectToEquip () {
		if (_islocked) {
			return;
		}
		
		if (_upgradeController._currentItem != this) {
			// The outgoing item is deselected and its image reset. Its passives are removed from
			// PassiveManager before this item's passives are added.
			_upgradeController._currentItem._itemSelected.gameObject.SetActive(false);
			_upgradeController._currentItem.SetWeaponOnSprite();
			
			for (int i = 0; i < _upgradeController._currentItem._itemPassive.Count; ++i) {
				PassiveManager.Instance.DeletePassive(_upgradeController._currentItem._itemPassive[i]);
			}

			//새로운게 선택됨
			_itemSelected.gameObject.SetActive(true);

			// This must happen before the panel update below, because those lines read
			// _currentItem.
			_upgradeController._currentItem = this;
			//업그레이드 조합 정보
			_upgradeController._showInfoDmg.text = _upgradeController._currentItem._itemDamage + " DMG";
			_upgradeController._showInfoName.text = _upgradeController._currentItem._itemName;
			_upgradeController._showInfoSprite.sprite = _upgradeController._currentItem._itemImage.sprite;
            
            for (int i = 0; i < _upgradeController._currentItem._itemPassive.Count; ++i) {
                PassiveManager.Instance.AddPassive(_upgradeController._currentItem._itemPassive[i]);
			}

            // Passes weapon damage to PassiveManager. The hit effect number is read from
            // DataManager by this entry's _id.
            PassiveManager.Instance.SetWeaponData(_upgradeController._currentItem._itemDamage);
            PassiveManager.Instance._weaponHitEffectNum = DataManager.Instance._weaponData[_upgradeController._currentItem._id]._hitEffect;

            SetSkillIcon();
            
            // CalculateAll runs only after the passives and weapon damage are set. The equipped ID
            // is saved last.
            _upgradeController.CalculateAll();

            DataManager.Instance.PlayerEquipID = _id;
        }
	}
	
	public void OnItemViewWeaponData () {
		_upgradeController._showWeaponInfo.ShowWeaponData(this);
	}

    /// <summary>
    /// Looks up the weapon sprite by the asset name stored in DataManager._weaponData[_id].
    /// </summary>
    public void SetWeaponOnSprite () {
        _itemImage.sprite = _upgradeController._sprite.GetGunSprite(DataManager.Instance._weaponData[_id]._assetName);
	}
    
    /// <summary>
    /// Turns on one shared skill slot per passive, up to two, each showing the icon from that
    /// passive's data. With more than two passives, both slots are left as they were.
    /// </summary>
    public void SetSkillIcon() {
        switch (_itemPassive.Count) {
        case 0:
                _upgradeController._showInfoSkillOne.gameObject.SetActive(false);
                _upgradeController._showInfoSkillTwo.gameObject.SetActive(false);
                break;
                
            case 1:
                _upgradeController._showInfoSkillOne.gameObject.SetActive(true);
                
                tempPassive = DataManager.Instance.GetPassiveData(_itemPassive[0]);
                _upgradeController._showInfoSkillOne.sprite = _upgradeController._sprite.GetIconSprite(tempPassive._icon);

                _upgradeController._showInfoSkillTwo.gameObject.SetActive(false);
            break;

        case 2:
                _upgradeController._showInfoSkillOne.gameObject.SetActive(true);

                tempPassive = DataManager.Instance.GetPassiveData(_itemPassive[0]);
                _upgradeController._showInfoSkillOne.sprite = _upgradeController._sprite.GetIconSprite(tempPassive._icon);

                _upgradeController._showInfoSkillTwo.gameObject.SetActive(true);

                tempPassive = DataManager.Instance.GetPassiveData(_itemPassive[1]);
                _upgradeController._showInfoSkillTwo.sprite = _upgradeController._sprite.GetIconSprite(tempPassive._icon);
            break;

        default:
            break;
        }

    }

}
