// 팝업, 이동 완료 등에 쓰는 콜백
public delegate void CallbackDelegate(object value);
