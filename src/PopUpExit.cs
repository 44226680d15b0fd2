/*
 * Presents an exit confirmation with a localized title, description and cancel/confirm labels,
 * keeping callbacks in its own fields. Confirm paths play the click sound and invoke only their
 * own handler. Cancel runs the cancel handler and then clears the popup manager's back-key default
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopUpExit : PopupForm
{
    public Text _title;
	public Text _desc;

	protected CallbackDelegate _callback;
	protected CallbackDelegate _callback2;

    protected CallbackDelegate _cancel;

    public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
    {
       
    }

	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
    {
        _title.text = LocalTextData.GetLocalText(strTitle, DataManager.Instance._languageKey);
        _desc.text = LocalTextData.GetLocalText(strDesc, DataManager.Instance._languageKey);
        _cancelBtnText.text = LocalTextData.GetLocalText("TEXT_CANCEL_CAPS", DataManager.Instance._languageKey);
        _confirmBtnText.text = LocalTextData.GetLocalText("TEXT_CONFIRM_CAPS", DataManager.Instance._languageKey);
        this._cancel = cancel;
        this._callback = callback;
        _callback2 = callback2;
    }
 
    public override void OnConfirm()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _callback(null);
    }

	public override void OnCancel()
	{
		_cancel(null);
        // Cleared after the cancel handler, so the handler still sees the flag's earlier value.
        PopupManager.Instance._backKeyDefaultState = false;
	}

    public override void OnConfirm1()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        _callback2(null);
    }
}
