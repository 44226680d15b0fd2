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
		cfe = cancel;
		cfc = callback; 
		cfd = callback2;
	}

	public override void OnConfirm()
	{
        cfc(null);
        cfe(null);
	}

	public override void OnCancel()
	{
        cfe(null);
	}

    public override void OnConfirm1()
    {
        cfd(null);
        cfe(null);
    }
}
