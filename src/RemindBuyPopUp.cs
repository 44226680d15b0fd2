/*
 * Drives a shared buy-confirmation popup for either a weapon or a costume. Each ShowPopUp overload
 * copies the item's displayed sprites and texts, turns on the matching panel and stores that item
 * while clearing the other reference. It also registers the popup with PopupManager. OnBuy and
 * OnCancel remove that registration. Because only one reference is non-null, OnBuy forwards the
 * purchase to exactly one item.
 */
using MacaronSDK;
using UnityEngine;
using UnityEngine.UI;

public class RemindBuyPopUp : MonoBehaviour {

    public WeaponItem _data;
    public CostumeItem _cdata;
    public Image _weaponPurchaseSpirte, _weaponSprite, _costumeSprite, _weaponBGCirlce;
    public Text _weaponName, _weaponPrice;
    public Text _remindText, _remindTitle;
    public Text _yesButtonText, _noButtonText;

    public GameObject _weaponBuy, _costumeBuy;

    public void ShowPopUp(WeaponItem data) {
        // The weapon's colour components are scaled from 0–255 into Unity's 0–1 range, and alpha
        // is fixed at 70/255, about 0.27. For example, rgb 255,128,0 becomes (1, 0.5, 0, 0.27).
        _weaponBGCirlce.color = new Color(data._data._rgb[0] / 255f, data._data._rgb[1] / 255f, data._data._rgb[2] / 255f, 70 / 255f);
        _remindTitle.text = LocalTextData.GetLocalText("TEXT_BUY_CONFIRM_TITLE", DataManager.Instance._languageKey);
        _remindText.text = LocalTextData.GetLocalText("TEXT_BUY_CONFIRM_DESC", DataManager.Instance._languageKey);
        _yesButtonText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
        _noButtonText.text = LocalTextData.GetLocalText("TEXT_CANCEL_CAPS", DataManager.Instance._languageKey);

        _weaponBuy.SetActive(true);
        _costumeBuy.SetActive(false);

        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);
        _cdata = null;
        _data = data;
        _weaponPurchaseSpirte.sprite = _data._paymantSprite.sprite;
        _weaponSprite.sprite = _data._weaponSprite.sprite;
        _weaponName.text = _data._weaponName.text;
        _weaponPrice.text = _data._weaponPrice.text;
    }

    public void ShowPopUp(CostumeItem data) {
        _remindTitle.text = LocalTextData.GetLocalText("TEXT_COSTUME_BUY_CONFIRM_TITLE", DataManager.Instance._languageKey);
        _remindText.text = LocalTextData.GetLocalText("TEXT_BUY_CONFIRM_DESC", DataManager.Instance._languageKey);
        _yesButtonText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
        _noButtonText.text = LocalTextData.GetLocalText("TEXT_CANCEL_CAPS", DataManager.Instance._languageKey);

        _weaponBuy.SetActive(false);
        _costumeBuy.SetActive(true);

        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);
        // The costume view reuses the weapon name, price and payment fields, filled from the
        // costume card's own UI.
        _cdata = data;
        _data = null;
        _weaponPurchaseSpirte.sprite = _cdata._paymantSprite.sprite;
        _costumeSprite.sprite = _cdata._costumeSprite.sprite;
        _weaponName.text = _cdata._costumeName.text;
        _weaponPrice.text = _cdata._costumePrice.text;
    }

    /// <summary>
    /// The popup is deregistered and hidden before the item's buy method finishes. For IAP
    /// costumes, that buy method only starts the purchase and unlocks the item later through its
    /// callback.
    /// </summary>
    public void OnBuy() {
        PopupManager.Instance._currentActivePopUp.Remove(this.gameObject);
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        if (_data != null) {
            _data.WeaponBuy();
        }
        if (_cdata != null) {
            _cdata.CostumeBuy();
        }
        this.gameObject.SetActive(false);
    }

    public void OnCancel() {
        PopupManager.Instance._currentActivePopUp.Remove(this.gameObject);
        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        // Clearing both references means a later OnBuy can't buy an item from an earlier display.
        _data = null;
        _cdata = null;
        this.gameObject.SetActive(false);
    }
}
