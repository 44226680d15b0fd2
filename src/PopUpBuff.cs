/*
 * Shows a blessing/buff choice with a localized title and a description. The description is the
 * given key's text followed on a new line by a fixed stat-up line. Callbacks go into the base
 * PopupForm fields. The cancel button plays the cancel sound. The second confirm runs its own
 * handler and then the cancel handler, in that order.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupBuff : PopupForm {

	public Text _title;		
	public Text _desc;

	public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{

	}

	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		_title.text = LocalTextData.GetLocalText(strTitle,DataManager.Instance._languageKey);
        // Example: with a description key resolving to "Holy light", the text becomes "Holy
        // light", a newline, then the localized stat-up line.
        _desc.text = LocalTextData.GetLocalText(strDesc,DataManager.Instance._languageKey)+"\n"+LocalTextData.GetLocalText("TEXT_BLESSING_STAT_UP",DataManager.Instance._languageKey);


        _confirmBtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_OK_BT",DataManager.Instance._languageKey);

        _confirm1BtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_OK_BT",DataManager.Instance._languageKey);
        _cancelBtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_CANCEL_BT",DataManager.Instance._languageKey);
		cancelCallback = cancel;
		confirmCallback = callback; 
		confirm1Callback = callback2;
	}
		
	public override void OnConfirm()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		confirmCallback(null);
	}
		
	public override void OnCancel()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        cancelCallback(null);
	}

    public override void OnConfirm1()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        confirm1Callback(null);
        // The cancel handler runs after the second action, so whatever it does follows that
        // choice.
        cancelCallback(null);
    }
}
