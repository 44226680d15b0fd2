/*
 * Presents a three-pack starter store screen. On enable it picks a title image by language.
 * InitPopup fills every pack's texts from fixed keys, ignoring the title and description it is
 * passed, stores the callbacks in the base fields and then marks sold-out packs. The sold-out
 * badges get a language-specific sprite, and their visibility comes from purchase flags in
 * PlayerPrefs. Buying goes through OnConfirm(int), which passes the chosen pack index to the
 * confirm handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using MacaronSDK;

public class PopupStarterPackOne : PopupForm {

	/// <summary>
	/// Title art for the two supported languages; the sold-out pair below follows the same split.
	/// </summary>
	public Sprite En_us;
	public Sprite Ko_kr;
    public Sprite EN_us_Soldout;
    public Sprite KO_kr_Soldout;
    public Image _TitleImage;
    public Text _StarterPackOneDesc;
    public Text _StarterPackItem1Desc;
    public Text _StarterPackItem2Desc;
    public Text _StarterPackWarningDesc;
    public Text _StarterPackDesc;
    public Text _Item2SkillDesc1;
    public Text _Item2SkillDesc2;
    public Text _Item2PriceText;
    public Text _Item3PriceText;
    public Text _StarterPackTwoDesc;
    public Text _StarterPackTwoItem1Desc;
    public Text _StarterPackTwoItem2Desc;
    public Text _StarterPackWarningDesc2;
    public Text _StarterPackItem2SkillDesc1;
    public Text _StarterPackItem2SkillDesc2;
    public Text _StarterPackThreeDesc;
    public Text _StarterPackThreeItem1Desc;
    public Text _StarterPackThreeItem2Desc;
    public Text _StarterPackWarningDesc3;
    /// <summary>
    /// Sold-out badges indexed by pack: 0 weapon, 1 wing, 2 blessing, matching the keys checked in
    /// SetSoldOut; at least three entries are required.
    /// </summary>
    public List<Image> _souldOut;
    void OnEnable()
    {
        // Only ko_KR and en_US are handled; any other language key leaves the title image as set
        // in the prefab.
        switch (DataManager.Instance._languageKey)
        {
            case "ko_KR":
                _TitleImage.sprite = Ko_kr;
                // Resizes the image to the new sprite so the two language versions can differ in
                // size.
                _TitleImage.SetNativeSize();
                break;
            case "en_US":
                _TitleImage.sprite = En_us;
                _TitleImage.SetNativeSize();
                break;
        }
    }

	public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{

	}

	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
        _StarterPackOneDesc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_TITLE",DataManager.Instance._languageKey);
        _StarterPackItem1Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_DESC1", DataManager.Instance._languageKey);
        _StarterPackItem2Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_DESC2",DataManager.Instance._languageKey);
        _confirmBtnText.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_PRICE", DataManager.Instance._languageKey);
        _StarterPackDesc.text = LocalTextData.GetLocalText("TEXT_PKG_DESC1",DataManager.Instance._languageKey);
        _StarterPackWarningDesc.text = LocalTextData.GetLocalText("TEXT_PKG_DESC2",DataManager.Instance._languageKey);
        _Item2SkillDesc1.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_SKILL_DESC1", DataManager.Instance._languageKey);
        _Item2SkillDesc2.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM1_SKILL_DESC2", DataManager.Instance._languageKey);
        _StarterPackTwoDesc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_TITLE", DataManager.Instance._languageKey);
        _StarterPackTwoItem1Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_DESC1", DataManager.Instance._languageKey);
        _StarterPackTwoItem2Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_DESC2", DataManager.Instance._languageKey);
        _StarterPackWarningDesc2.text = LocalTextData.GetLocalText("TEXT_PKG_DESC2", DataManager.Instance._languageKey);
        _StarterPackItem2SkillDesc1.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_SKILL_DESC1", DataManager.Instance._languageKey);
        _StarterPackItem2SkillDesc2.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_SKILL_DESC2", DataManager.Instance._languageKey);
        _StarterPackThreeDesc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM3_TITLE", DataManager.Instance._languageKey);
        _StarterPackThreeItem1Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM3_DESC1", DataManager.Instance._languageKey);
        _StarterPackThreeItem2Desc.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM3_DESC2", DataManager.Instance._languageKey);
        // All three packs use the same warning text key.
        _StarterPackWarningDesc3.text = LocalTextData.GetLocalText("TEXT_PKG_DESC2", DataManager.Instance._languageKey);
        _Item2PriceText.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM2_PRICE", DataManager.Instance._languageKey);
        _Item3PriceText.text = LocalTextData.GetLocalText("TEXT_PKG_ITEM3_PRICE", DataManager.Instance._languageKey);
        cancelCallback = cancel;
        confirmCallback = callback;
        confirm1Callback = callback2;
        for (int i = 0; i < _souldOut.Count; i++)
        {
            // The language switch is the same for every badge; an unhandled language leaves each
            // badge's existing sprite in place.
            switch (DataManager.Instance._languageKey)
            {
                case "ko_KR":
                    _souldOut[i].sprite = KO_kr_Soldout;
                    break;
                case "en_US":
                    _souldOut[i].sprite = EN_us_Soldout;
                    break;
            }
        }
        // Run last so the sold-out state reflects PlayerPrefs at the moment the popup is
        // initialized.
        SetSoldOut();
	}

	/// <summary>
	/// A new overload, not an override: the parameterless OnConfirm stays the empty base method, so
	/// only this path reaches confirmCallback, with the pack index boxed as the callback argument.
	/// </summary>
	public void OnConfirm(int index)
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		confirmCallback(index);

	}


	public override void OnCancel()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
		cancelCallback(null);
	}
    public override void OnConfirm1()
    {
        // No sound here, unlike the buy and cancel paths.
        confirm1Callback(null);
    }

    public void SetSoldOut()
    {
        // A missing key reads as 0, so the badge stays hidden; any nonzero value, not just 1,
        // shows it.
        if (PlayerPrefs.GetInt("package_wep") == 0)
        {
            _souldOut[0].gameObject.SetActive(false);
        }
        else
        {
            _souldOut[0].gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("package_wing") == 0)
        {
            _souldOut[1].gameObject.SetActive(false);
        }
        else
        {
            _souldOut[1].gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("package_bless") == 0)
        {
            _souldOut[2].gameObject.SetActive(false);
        }
        else
        {
            _souldOut[2].gameObject.SetActive(true);
        }
    }
}
