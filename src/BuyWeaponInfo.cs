/*
 * Unlock popup shown after buying a weapon or costume. Each ShowBuyWeaponInfo overload copies the
 * item's name and sprite, turns the matching unlock banner and image on and the other off, and
 * registers the popup with PopupManager. OnCloseBuyInfo removes the popup from that list, hides it
 * and clears both item references. OnShare reads those references to choose between the weapon and
 * costume share text.
 */
using System.Collections.Generic;
using MacaronSDK;
using UnityEngine;
using UnityEngine.UI;

public class BuyWeaponInfo : MonoBehaviour
{
    private WeaponItem _weaponItem;
    private CostumeItem _costumeItem;

    public ParticleSystem _particle;
    public ParticleSystem _particle1;

    public Image _image;
    public Text _weaponName;
    public Image _weaponImage;
    public Image _costumeImage;

    public GameObject _gunUnLock;
    public GameObject _costumeUnLock;

    public void ShowBuyWeaponInfo(WeaponItem data)
    {
        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);
        
        _weaponItem = data;
        _weaponName.text = _weaponItem._weaponName.text;
        // The item's _rgb values run from 0 to 255 and are scaled to 0 to 1 for Color, with alpha
        // fixed at 100/255.
        _image.color = new Color(data._data._rgb[0] / 255f, data._data._rgb[1] / 255f, data._data._rgb[2] / 255f, 100 / 255f);
        // Both particle systems get the same fixed dark tint in both overloads.
        _particle.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);
        _particle1.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);

        _costumeImage.gameObject.SetActive(false);

        _gunUnLock.SetActive(true);
        _costumeUnLock.SetActive(false);
        
        _weaponImage.gameObject.SetActive(true);        
        _weaponImage.sprite = _weaponItem._weaponSprite.sprite;

    }

    public void ShowBuyWeaponInfo(CostumeItem data)
    {
        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);

        _costumeItem = data;
        _weaponName.text = _costumeItem._costumeName.text;
        _particle.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);
        _particle1.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);

        _gunUnLock.SetActive(false);
        _costumeUnLock.SetActive(true);

        _costumeImage.gameObject.SetActive(true);

        _weaponImage.gameObject.SetActive(false);        
        _costumeImage.sprite = _costumeItem._costumeSprite.sprite;
    }

    public void OnCloseBuyInfo()
    {
        PopupManager.Instance._currentActivePopUp.Remove(this.gameObject);

        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        // Clearing both references means the next show sets the only item OnShare will find.
        _weaponItem = null;
        _costumeItem = null;
        this.gameObject.SetActive(false);
    }

    public void OnShare()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

        // The weapon is checked first; if neither item is set, nothing is shared.
        if (_weaponItem != null)
            NativeShareManager.Instance.ShareMedia("DevilEater", LocalTextData.GetLocalText("TEXT_SHARE_FACEBOOK_WEAPON_AOS", DataManager.Instance._languageKey));
        else if(_costumeItem != null)
            NativeShareManager.Instance.ShareMedia("DevilEater", LocalTextData.GetLocalText("TEXT_SHARE_FACEBOOK_COSTUME_AOS", DataManager.Instance._languageKey));
    }

    public void OnFacebookShare()
    {
    }
}
