/*
 * Builds a skip offer whose description is a localized format string. Slot {0} is filled with 25
 * times the skip count stored in PlayerPrefs. Callbacks are stored in the base fields. Both
 * confirm paths invoke their handler and then the cancel handler, while cancel alone plays no
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupCanSkip : PopupForm {

	public Text _title;
	public Text _desc;

	public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{

	}

	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		_title.text = LocalTextData.GetLocalText(strTitle,DataManager.Instance._languageKey);
		// A missing key reads as 0, so the figure shown is then 0; a stored 3 shows 75.
		int skipCount = PlayerPrefs.GetInt("CanSkipOrder", 0);
		_desc.text = string.Format(LocalTextData.GetLocalText(strDesc,DataManager.Instance._languageKey), skipCount*25);
		// Only the cancel label is set here; the confirm labels keep whatever the prefab holds.
		_cancelBtnText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS",DataManager.Instance._languageKey);
		cancelCallback = cancel;
		confirmCallback = callback;
		confirm1Callback = callback2;
	}

	public override void OnConfirm()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		confirmCallback(null);
		cancelCallback(null);
	}

	public override void OnCancel()
	{
		cancelCallback(null);
	}

	public override void OnConfirm1()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		confirm1Callback(null);
		cancelCallback(null);
	}
}
