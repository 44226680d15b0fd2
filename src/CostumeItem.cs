/*
 * Runs one costume card in the shop: SetItem fills the card from its CostumeData, and then the
 * _itemUnlock property picks the locked or unlocked view. A purchase goes from OnWeaponBuy to the
 * controller's confirmation popup and from there to CostumeBuy, which unlocks the item and calls
 * OnItemSelectToEquip. Equipping moves the selection marker and the passive skills from the
 * controller's current costume to this one. It also records the choice in PassiveManager and
 * DataManager.
 */
using MacaronSDK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CostumeItem : MonoBehaviour {

    public WeaponItemInfo _info;
    public UpgradeItemSprite _sprite;
    public ShopController _controller;
    public CostumeData _data;
    public CanvasGroup _deemd;
    public Transform _infoTransform;

    public Image _costumeSprite, _costumeBG;
    public Text _costumeName, _costumePrice,_WeaponPackageName;
    public GameObject _unlockInfo, _lockInfo, _packageInfo, _selectedSprite;
    public Image _paymantSprite;
    public List<Image> _skillSprite;
    public int _id;
    bool itemUnlock;

    /// <summary>
    /// A true value means locked. Both views are redrawn before the backing field changes, so they
    /// read the _id, _data and _sprite already set on the card.
    /// </summary>
    public bool _itemUnlock {

        get
        {
            return itemUnlock;
        }
        set
        {
            if (value) {
                SetLock();
            }
            else {
                SetUnlock();
            }
            itemUnlock = value;

        }
    }

    /// <summary>
    /// _sprite, _data and _id must be set before _itemUnlock is assigned, because SetLock and
    /// SetUnlock index the sprite arrays by _id and read _data._type.
    /// </summary>
    public void SetItem(ShopController controller,CostumeData data,bool isLocked,int ID) {
        _sprite = PassiveManager.Instance._sprite;
        _controller = controller;
        _data = data;
        _costumePrice.text = _data._unlockPrice.ToString();
        _costumeName.text = LocalTextData.GetLocalText(_data._name, DataManager.Instance._languageKey);
        _costumeName.color = new Color(_data._rgb[0], _data._rgb[1], _data._rgb[2]);
        _WeaponPackageName.text = LocalTextData.GetLocalText("TEXT_PKG_TITLE", DataManager.Instance._languageKey);

        if (_data._passive.Count == 0) {
            for (int i = 0; i < _skillSprite.Count; i++) {
                _skillSprite[i].gameObject.SetActive(false);
            }
        }
        else {
            // Shows one slot per passive and hides the slots left over. For example, three slots
            // and two passives show slots 0 and 1 with their skill icons and hide slot 2.
            for (int i = 0; i < _skillSprite.Count; i++) {
           
                if(i >= _data._passive.Count){
                    _skillSprite[i].gameObject.SetActive(false);
                    continue;
                }

                _skillSprite[i].gameObject.SetActive(true);
                // The icon comes from the passive's _index, not from its position in the list.
                _skillSprite[i].sprite = _sprite._skillOn[DataManager.Instance.GetPassiveData(_data._passive[i])._index];
            }
        }

        _id = ID;
        _itemUnlock = isLocked;
    }

    /// <summary>
    /// Changes only the background sprite and leaves the lock and unlock panels as they are.
    /// </summary>
    public void SetLock(bool isLocked) {
        _costumeBG.sprite = _sprite._weaponUnlockBG;
    }

    void SetLock(){
        _unlockInfo.SetActive(false);
        _lockInfo.SetActive(true);
        _costumeSprite.sprite = _sprite._costumeLock[_id];

        // A coin costume is dimmed to alpha 0.6 when the balance is below the price. For example,
        // price 500 with 300 coins gives 0.6, and with 500 coins it gives 1.
        if (_data._type == E.COSTUMETYPE.COIN) {
            // Keeps the current x position and moves the payment icon to y -3.6.
            _paymantSprite.gameObject.transform.localPosition = new Vector3(_paymantSprite.gameObject.transform.localPosition.x, -3.6f);
            if (DataManager.Instance._aCoin >= _data._unlockPrice) {
                _deemd.alpha = 1f;
            }
            else {
                _deemd.alpha = 0.6f;
            }
            _paymantSprite.sprite = _sprite._aCoinPurchase;
        }
        else if (_data._type == E.COSTUMETYPE.IAP) {
            _paymantSprite.sprite = _sprite._inAppPurchase;
        }
        else if(_data._type == E.COSTUMETYPE.PACKAGE){
            // A package costume hides the price panel and shows the package panel if one is
            // assigned.
            _lockInfo.SetActive(false);
            if(_packageInfo != null){
                _packageInfo.SetActive(true);
            }
        }

        _costumeBG.sprite = _sprite._costuneLockBG;
    }

    void SetUnlock() {
        _unlockInfo.SetActive(true);
        _lockInfo.SetActive(false);
        if(_packageInfo != null){
            _packageInfo.SetActive(false);
        }
        _costumeBG.sprite = _sprite._costuneUnlockBG;
        _costumeSprite.sprite = _sprite._costumeUnlock[_id];
    }

    /// <summary>
    /// Does nothing when this card is already the controller's current costume, so a second tap
    /// doesn't add the same passives twice. It needs _controller._currentCostume to be non-null.
    /// </summary>
    public void OnItemSelectToEquip() {
        SoundManager.Instance.PlaySFXSound("SFX_gunSelect");
        if (_controller._currentCostume != this) {
            _controller._currentCostume._selectedSprite.gameObject.SetActive(false);
            _controller._currentCostume._unlockInfo.SetActive(true);

            // The old costume's passives are removed before _currentCostume is reassigned, because
            // the loop reads them through that reference.
            for(int i = 0; i < _controller._currentCostume._data._passive.Count; i++){
                PassiveManager.Instance.DeletePassive(_controller._currentCostume._data._passive[i]);
            }
            _selectedSprite.gameObject.SetActive(true);

            _controller._currentCostume = this;

            for (int i = 0; i < _controller._currentCostume._data._passive.Count; i++) {
                PassiveManager.Instance.AddPassive(_controller._currentCostume._data._passive[i]);
            }

            PassiveManager.Instance.SetCostumeData(_id);

            DataManager.Instance.PlayerCostumeID = _id;
            _controller.CalculateAll();
        }
    }

    /// <summary>
    /// Sets the field to false first, so the value saved by SetCostumeData is the unlocked state.
    /// It then shows the purchase result and equips the item.
    /// </summary>
    public void UnLockThisItem() {
        _itemUnlock = false;
        DataManager.Instance.SetCostumeData(_id, _itemUnlock);
        _controller._showBuyInfo.gameObject.SetActive(true);
        _controller._showBuyInfo.ShowBuyWeaponInfo(this);
        OnItemSelectToEquip();
    }

    public void OnWeaponBuy() {
        
        // The coin balance is checked here, before the confirmation popup opens. CostumeBuy
        // subtracts the price without checking it again.
        if(DataManager.Instance._aCoin < _data._unlockPrice) {
            PopupManager.Instance.ActiveTostPopUp(LocalTextData.GetLocalText("TEXT_NOT_ENOUGH_COIN", DataManager.Instance._languageKey), Color.red, PopupManager.Instance._toastaCoin);
            SoundManager.Instance.PlaySFXSound("SFX_bt_unable");
            return;
        }
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _controller._remindPopUp.gameObject.SetActive(true);
        _controller._remindPopUp.ShowPopUp(this);
    }

    public void ShowInfo() {
        SoundManager.Instance.PlaySFXSound("SFX_quest_paper");
			_info.gameObject.SetActive (true);
        _info.ShowInfo(_costumeSprite.sprite, _costumeName.text, _data._desc, 0, _data._passive, _infoTransform, false);
    }

    public void CostumeBuy() {
        if (_data._type == E.COSTUMETYPE.IAP) {
            System.Action<IAPManager.PurchaseResult> callBack = (result) => {
                // Response 0 records a purchase event and unlocks the item. Response 7 unlocks it
                // without the event. Every other response, -1005 included, leaves the item locked.
                switch (result.result.response) {
                    case 0:
                        TrackingManager.TrackBuyCostume(_data._id);
                        UnLockThisItem();
                        // Setting _itemUnlock to false inside UnLockThisItem reactivates this
                        // panel through SetUnlock, so it is hidden again here.
                        _unlockInfo.SetActive(false);
                        break;
                    case 7:
                        UnLockThisItem();
                        _unlockInfo.SetActive(false);
                        break;
                    case -1005:
                        break;
                    default:
                        break;
                }
            };
            IAPManager.Purchase(_data._unlockIAPCode, callBack);
        }
        else if(_data._type == E.COSTUMETYPE.COIN){
            // The coin path runs the same steps as UnLockThisItem, but adds the deduction, the
            // event and a success sound.
            DataManager.Instance._aCoin -= _data._unlockPrice;
            TrackingManager.TrackBuyCostume(_data._id);
            _itemUnlock = false;
            SoundManager.Instance.PlaySFXSound("SFX_success");
            _controller._showBuyInfo.gameObject.SetActive(true);
            _controller._showBuyInfo.ShowBuyWeaponInfo(this);
            DataManager.Instance.SetCostumeData(_id, _itemUnlock);
            OnItemSelectToEquip();
            DataManager.Instance.CheckCoinUseable();
            // Runs after OnItemSelectToEquip, so the bought card ends with its unlock panel hidden
            // and its selection marker shown.
            _unlockInfo.SetActive(false);
        }
    }
}
