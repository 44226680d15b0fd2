/*
 * Offers to double the coins earned. The title comes from the given key, but the description
 * always uses a fixed key. The amount shown is read live from GameManager when the popup is
 * initialized. Callbacks live in this class's own fields. Confirm invokes only its handler, the
 * second confirm invokes its handler and then cancel, and cancel plays the cancel sound first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PopupGold : PopupForm {

	public Text _title;		
    public Text _desc;		
    public Text _descCoin;		
	protected CallbackDelegate _callback;
   
	protected CallbackDelegate _cancel;
	protected CallbackDelegate _callback2;

	public override void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{

	}

	public override void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null)
	{
        _title.text = LocalTextData.GetLocalText(strTitle,DataManager.Instance._languageKey);
        _desc.text = LocalTextData.GetLocalText("TEXT_COINDOUBLE_DESC",DataManager.Instance._languageKey);
        // Example: with 150 current coins this shows "(150 X2)"; the value is captured once here
        // and not refreshed afterwards.
        _descCoin.text = string.Format("({0} X2)", GameManager.Instance._currentCoin);
        _confirmBtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_OK_BT",DataManager.Instance._languageKey);
       
        _confirm1BtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_OK_BT",DataManager.Instance._languageKey);
        _cancelBtnText.text = LocalTextData.GetLocalText("TEXT_ENCOUNTER_CANCEL_BT",DataManager.Instance._languageKey);
		
        _cancel = cancel;
		_callback = callback;
		_callback2 = callback2;
        
	}

	public override void OnConfirm()
	{
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
        // Unlike the second confirm, this does not follow up with the cancel handler.
        _callback(null);
		

	}


	public override void OnCancel()
	{
        SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
        _cancel(null);
	}
    public override void OnConfirm1()
    {
        SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		_callback2(null);
		_cancel(null);
    }
}
