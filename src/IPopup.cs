// PopupForm 이 구현하는 팝업 인터페이스 (PopupManager 가 키로 띄우고, 버튼이 확인/취소를 부른다)
public interface IPopup
{
	void InitPopup(int titleNum, int descNum, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null);
	void InitPopup(string strTitle, string strDesc, CallbackDelegate cancel, CallbackDelegate callback = null, CallbackDelegate callback2 = null);
	void OnConfirm();
	void OnCancel();
	void OnConfirm1();
}
