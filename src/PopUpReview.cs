/*
 * Asks the player to rate the game. The title and description come from the given keys, and the
 * two confirm buttons get like-it and later labels. Callbacks are kept in the base fields. None of
 * the handlers play a sound. Both confirm paths invoke their own handler and then the cancel
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupReview : PopupForm {

	public Text _title;		
	public Text _desc;

	public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{

	}

	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
		_title.text = LocalTextData.GetLocalText(strTitle,DataManager.Instance._languageKey);
		_desc.text = LocalTextData.GetLocalText(strDesc,DataManager.Instance._languageKey);
        _confirmBtnText.text = LocalTextData.GetLocalText("TEXT_RATE_LIKEIT",DataManager.Instance._languageKey);


        _confirm1BtnText.text = LocalTextData.GetLocalText("TEXT_RATE_LATER",DataManager.Instance._languageKey);
		cancelCallback = cancel;
		confirmCallback = callback; 
		confirm1Callback = callback2;
	}

	public override void OnConfirm()
	{
        confirmCallback(null);
        cancelCallback(null);
	}

	public override void OnCancel()
	{
        cancelCallback(null);
	}

    public override void OnConfirm1()
    {
        confirm1Callback(null);
        cancelCallback(null);
    }
}
