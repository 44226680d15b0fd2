using System.Collections.Generic;
using MacaronSDK;
using UnityEngine;
using UnityEngine.UI;

public class BuyWeaponInfo : MonoBehaviour
{
    private WeaponItem _data;
    private CostumeItem _cData;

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
        
        _data = data;
        _weaponName.text = _data._weaponName.text;
        _image.color = new Color(data._data._rgb[0] / 255f, data._data._rgb[1] / 255f, data._data._rgb[2] / 255f, 100 / 255f);
        _particle.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);
        _particle1.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);

        _costumeImage.gameObject.SetActive(false);

        _gunUnLock.SetActive(true);
        _costumeUnLock.SetActive(false);
        
        _weaponImage.gameObject.SetActive(true);        
        _weaponImage.sprite = _data._weaponSprite.sprite;

    }

    public void ShowBuyWeaponInfo(CostumeItem data)
    {
        PopupManager.Instance._currentActivePopUp.Add(this.gameObject);

        _cData = data;
        _weaponName.text = _cData._costumeName.text;
        _particle.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);
        _particle1.startColor = new Color(25 / 255f, 37 / 255f, 39 / 255f);

        _gunUnLock.SetActive(false);
        _costumeUnLock.SetActive(true);

        _costumeImage.gameObject.SetActive(true);

        _weaponImage.gameObject.SetActive(false);        
        _costumeImage.sprite = _cData._costumeSprite.sprite;
    }

    public void OnCloseBuyInfo()
    {
        PopupManager.Instance._currentActivePopUp.Remove(this.gameObject);

        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        _data = null;
        _cData = null;
        this.gameObject.SetActive(false);
    }

    public void OnShare()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

        if (_data != null)
            NativeShareManager.Instance.ShareMedia("DevilEater", LocalTextData.GetLocalText("TEXT_SHARE_FACEBOOK_WEAPON_AOS", DataManager.Instance._languageKey));
        else if(_cData != null)
            NativeShareManager.Instance.ShareMedia("DevilEater", LocalTextData.GetLocalText("TEXT_SHARE_FACEBOOK_COSTUME_AOS", DataManager.Instance._languageKey));
    }

    public void OnFacebookShare()
    {
    }
}
