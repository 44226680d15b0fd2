using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

// 팝업, 토스트, 안드로이드 백키 처리. (부트 씬 0, 씬이 바뀌어도 남는다. 팝업들은 이 밑에 꺼진 채로 있다)
public class PopupManager : MonoBehaviour
{
	private static PopupManager _instance = null;
	public static PopupManager Instance { get { return _instance; } }

	#region Delegate, Event
	public delegate void OnDefaultBackKey(bool state);
	public event OnDefaultBackKey DefaultBackKeyDelegate;    // 열린 팝업이 없을 때

	public delegate void OnBackKey();
	public event OnBackKey ExistBackKeyDelegate;            // 열린 팝업이 있을 때 (맨 위 팝업을 닫은 뒤)
	public event OnBackKey CreditBackKeyDelegate;           // 크레딧 화면 (열린 팝업이 없을 때)
	#endregion

	public PopupBuff _buffPopUp;
	public PopupGold _goldPopUp;
	public PopupError _errorPopUp;
	public PopUpExit _exitPopUp;
	public PopupReview _reviewPopUp;
	public PopupCanSkip _canSkipPopUp;
	public PopupStarterPackOne _angelShopPopUp;
	public PopUpAngelConfirm _angelShopConfirmPopup;
	public PopUpExit _exitAngelShopPopUp;

	public GameObject _toastPopUp;
	public Text _toastText;
	public Image _toastIcon;
	public Sprite _toastaCoin;
	private const float ToastTime = 1.5f;      // 토스트가 보이는 시간 (실제 시간, 초)
	private Coroutine _toastRoutine;

	// 열려 있는 팝업과 창 (맨 뒤가 맨 위). 백키는 맨 위를 닫는다.
	public List<GameObject> _currentActivePopUp = new List<GameObject>();

	public bool _backKeyDefaultState;                 // DefaultBackKeyDelegate 로 넘기는 값
	public bool _existBackKeySkipActiveFalseState;    // true 면 백키가 맨 위 팝업을 닫지 않고 ExistBackKeyDelegate 만 부른다

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (_instance != this)
		{
			Destroy(gameObject);
		}
	}

	// 안드로이드 백키 (에디터/PC 에서는 Escape)
	void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
			return;

		if (_currentActivePopUp.Count > 0)
		{
			if (!_existBackKeySkipActiveFalseState)
				SetActiveFalse(_backKeyDefaultState);
			if (ExistBackKeyDelegate != null)
				ExistBackKeyDelegate();
		}
		else
		{
			if (DefaultBackKeyDelegate != null)
				DefaultBackKeyDelegate(_backKeyDefaultState);
			if (CreditBackKeyDelegate != null)
				CreditBackKeyDelegate();
		}
	}

	// key 는 "팝업이름_번호" (예: "Exit_1"). 이름으로 팝업을 고르고,
	// 제목/설명 텍스트 키는 "TEXT_POPUP_" + key 대문자 + "_TITLE" / "_DESC" (예: TEXT_POPUP_EXIT_1_TITLE).
	// callback 은 확인 버튼, callback2 는 두 번째 확인 버튼, cancel 은 취소 버튼.
	// 팝업은 취소를 늘 부르므로 취소는 감싸서 넘긴다: 호출한 쪽의 cancel(있으면)을 부르고,
	// 그래도 이 팝업이 맨 위에 남아 있으면 닫는다. (스스로 닫았거나 위에 다른 팝업을 띄웠으면 그대로 둔다)
	public void ActivePopup(string key, CallbackDelegate callback = null, CallbackDelegate callback2 = null, CallbackDelegate cancel = null)
	{
		PopupForm popup = GetPopup(key.Split('_')[0]);
		GameObject popupObject = popup.gameObject;

		CallbackDelegate close = delegate(object value)
		{
			if (cancel != null)
				cancel(value);
			if (_currentActivePopUp.Count > 0 && _currentActivePopUp[_currentActivePopUp.Count - 1] == popupObject)
				SetActiveFalse(_backKeyDefaultState);
		};

		_currentActivePopUp.Remove(popupObject);
		_currentActivePopUp.Add(popupObject);
		popupObject.SetActive(true);

		string textKey = "TEXT_POPUP_" + key.ToUpper();
		popup.InitPopup(textKey + "_TITLE", textKey + "_DESC", close, callback, callback2);
	}

	PopupForm GetPopup(string name)
	{
		switch (name)
		{
			case "Buff": return _buffPopUp;
			case "Gold": return _goldPopUp;
			case "Error": return _errorPopUp;
			case "Exit": return _exitPopUp;
			case "Review": return _reviewPopUp;
			case "CanSkip": return _canSkipPopUp;
			case "AngelShop": return _angelShopPopUp;
			case "OKINAPP": return _angelShopConfirmPopup;
			case "AngelQuit": return _exitAngelShopPopUp;
		}
		return null;
	}

	// 맨 위 팝업(창)을 닫는다. backKeyDefaultState 는 닫은 뒤 DefaultBackKeyDelegate 로 넘길 값.
	public void SetActiveFalse(bool backKeyDefaultState = false)
	{
		_backKeyDefaultState = backKeyDefaultState;
		if (_currentActivePopUp.Count == 0)
			return;

		GameObject top = _currentActivePopUp[_currentActivePopUp.Count - 1];
		_currentActivePopUp.RemoveAt(_currentActivePopUp.Count - 1);
		top.SetActive(false);
	}

	// 잠깐 보이고 사라지는 알림
	public void ActiveTostPopUp(string text, Sprite sprite = null)
	{
		ActiveTostPopUp(text, Color.white, sprite);
	}

	public void ActiveTostPopUp(string text, Color color, Sprite sprite)
	{
		_toastText.text = text;
		_toastText.color = color;
		_toastIcon.sprite = sprite;
		_toastIcon.gameObject.SetActive(sprite != null);
		_toastPopUp.SetActive(true);

		if (_toastRoutine != null)
			StopCoroutine(_toastRoutine);
		_toastRoutine = StartCoroutine(HideToast());
	}

	IEnumerator HideToast()
	{
		yield return StartCoroutine(UtilFuncs.WaitForRealSeconds(ToastTime));
		_toastPopUp.SetActive(false);
		_toastRoutine = null;
	}
}
